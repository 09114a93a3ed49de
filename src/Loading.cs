/*
 * Loading screen shown before play. OnStart fades to black, shows the loading UI and fills the bar
 * over two seconds, after which the Play button unlocks. OnPlay then hands control to the game.
 * The _Update delegate switches between UpdateLoading and Utility.Nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ロード処理
/// </summary>
public class Loading : MonoBehaviour
{
    /// <summary>
    /// ２秒ロード
    /// </summary>
    private static readonly float _LoadingSec = 2.0f;

    /// <summary>
    /// ロードに使うUI
    /// </summary>
    public GameObject UI;

    /// <summary>
    /// ロード中のバー
    /// </summary>
    public Slider Bar;

    /// <summary>
    /// プレイボタン
    /// </summary>
    public Button Play;

    /// <summary>
    /// ヒント
    /// </summary>
    public Text _Tips;

    /// <summary>
    /// 更新処理
    /// </summary>
    private System.Action _Update;

    /// <summary>
    /// タイマー
    /// </summary>
    private float _Timer;

    /// <summary>
    /// 広告を表示するかのフラグ
    /// </summary>
    private bool _IsShowAd;

    /// <summary>
    /// 開始処理
    /// </summary>
    void Start ()
    {
        _Update = Utility.Nothing;
        Play.interactable = false;
        _IsShowAd = false;

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to
        // Length-1 can be picked.
        _Tips.text = Define.TIPS[UnityEngine.Random.Range(0, Define.TIPS.Length)];
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update ()
    {
        _Update();
	}

    /// <summary>
    /// ロード開始
    /// </summary>
    public void OnStart()
    {
        // While stage 1 has not been cleared, playing it skips the loading wait and starts at
        // once.
        if (StageManager.Instance.StageNo == 1 && SaveManager.Instance.Stage[1].IsClear == false)
        {
            OnPlay();
        }
        else
        {
            _Update = UpdateLoading;
            _Timer = 0;

            // 黒フェードで暗転
            FadeManager.Instance.BlackIn(0.0f, () =>
            {
                // ゲームUI表示
                UI.SetActive(true);

                // 共通の四角バナー広告を表示
                AdRectangleADG.Show(AdRectangleADG.AdType.Common);

                if (_IsShowAd)
                {
                    // 広告表示
                    AdGame.Show();
                }
            });
        }
    }

    /// <summary>
    /// プレイ時処理
    /// </summary>
    public void OnPlay()
    {
        _Update = Utility.Nothing;
        // Stops the per-frame loading update and flags the game as loaded before the black fade is
        // removed.
        GameManager.Instance.IsLoaded = true;

        // 黒フェードをやめる
        FadeManager.Instance.BlackOut(0.0f, () =>
        {
            // ロード用UIを非表示
            UI.SetActive(false);
        });

        AdRectangleADG.Hide();

        if (_IsShowAd)
        {
            AdGame.Hide();
        }

        SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
    }

    /// <summary>
    /// ロード更新
    /// </summary>
    private void UpdateLoading()
    {
        _Timer += Time.deltaTime;
        // The bar fills linearly; for example, 1.0 s gives 0.5 and 2.0 s gives 1.0.
        Bar.value = _Timer / _LoadingSec;
        if (_Timer >= _LoadingSec)
        {
            // Play stays locked until two seconds have passed, and the per-frame update stops
            // then.
            Play.interactable = true;
            _Update = Utility.Nothing;
        }
    }
}
