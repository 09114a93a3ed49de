/*
 * Hint popup that unlocks a stage hint either by watching a video ad or by sharing the stage to an
 * outside app. Start caches the Hint and Share components on the same object, registers this
 * object with the ad manager and requests an ad. OnWatch hides the popup and shows the ad at once
 * if it is loaded. Otherwise it requests a load, and WaitLoadVideo waits up to three seconds,
 * sharing the _IsLoadWait flag with the CB_ load callbacks. Each share handler sets _IsOpenShare,
 * and when the app regains focus OnCompleteShare opens the hint and saves the stage's hint flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// ヒント動画表示（シェア機能付き）
/// </summary>
public class HintVideo : PopupBase
{
    /// <summary>
    /// シェアボタンオブジェクト
    /// </summary>
    public GameObject ButtonShare;

    /// <summary>
    /// メッセージ
    /// </summary>
    public Text TextMessage;

    /// <summary>
    /// ビデオボタン
    /// </summary>
    public Button ButtonVideo;

    /// <summary>
    /// ヒントスクリプト
    /// </summary>
    private Hint _Hint;

    /// <summary>
    /// シェアスクリプト
    /// </summary>
    private Share _Share;

    /// <summary>
    /// ビデオの読込を待つフラグ
    /// </summary>
    private bool _IsLoadWait;

    /// <summary>
    /// シェアを開いたかのフラグ
    /// </summary>
    private bool _IsOpenShare;

    /// <summary>
    /// ビデオの読込待ちコルーチン
    /// </summary>
    private Coroutine _WaitLoadCoroutine;

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Start()
    {
        // Both lookups are on this same object: OnCompleteShare, the wait coroutine and the CB_
        // methods use _Hint, and the share handlers use _Share.
        _Hint = GetComponent<Hint>();
        _Share = GetComponent<Share>();

        // 広告リクエスト
        AdstirManager.Instance.Obj = gameObject;
        // Loading at startup lets OnWatch show the ad immediately when IsLoad is already true.
        AdstirManager.Instance.Load();
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// 終了時処理
    /// </summary>
    public void OnDestroy()
    {
        // The ad manager may already be gone during teardown, so it is tested before its Obj
        // reference is cleared.
        if (AdstirManager.Instance)
        {
            AdstirManager.Instance.Obj = null;
        }
    }

    /// <summary>
    /// ポップアップ表示
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();

        ButtonVideo.interactable = true;

        // The saved hint flag of the current stage picks the message; when it is set, every child
        // button under ButtonShare is also made non-interactable.
        if (SaveManager.Instance.Stage[StageManager.Instance.StageNo].IsHint)
        {
            // 見た動画メッセージ
            TextMessage.text = Define.HINT_MESSAGE;

            // シェアボタンを押せなくする
            for (int i = 0; i < ButtonShare.transform.childCount; i++)
            {
                ButtonShare.transform.GetChild(i).GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            // まだ見てない場合
            TextMessage.text = Define.HINT_MESSAGE_SHARE;
        }

        // 広告表示
        AdRectangle.Show();

        SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
    }

    /// <summary>
    /// ポップアップ閉じる
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();

        AdRectangle.Hide();

        SoundManager.Instance.PlaySe(SoundManager.Se.Cancel);
    }

    /// <summary>
    /// 動画を見る
    /// </summary>
    public void OnWatch()
    {
        // The popup is hidden before the ad starts, and while it is hidden OnApplicationFocus and
        // OnCompleteShare return early.
        UI.SetActive(false);
        AdRectangle.Hide();

        // Disabled so that repeated taps cannot start a second show or load; OnOpen enables it
        // again.
        ButtonVideo.interactable = false;

        // 広告表示
        if (AdstirManager.Instance.IsLoad)
        {
            AdstirManager.Instance.Show();
        }
        else
        {
            // With no ad ready, a load is requested and _IsLoadWait tells CB_Load to show the ad
            // when it arrives.
            AdstirManager.Instance.Load();
            _IsLoadWait = true;
            // 広告を読み込める時間
            _WaitLoadCoroutine = StartCoroutine(WaitLoadVideo());
        }

        SoundManager.Instance.PlaySe(SoundManager.Se.Decide);

        // ログ
        if (GoogleAnalyticsV4.instance != null)
        {
            // Logs an analytics event with category Hint, Stage followed by the stage number
            // (Stage3 for stage 3) and Video.
            GoogleAnalyticsV4.instance.LogEvent("Hint", string.Format("Stage{0}", StageManager.Instance.StageNo), "Video", 0);
        }
    }

    /// <summary>
    /// ツイッターで教える
    /// </summary>
    public void OnTwitter()
    {
        // 状態をオンに（アプリケーションフォーカスが戻ったとき）
        _IsOpenShare = true;

        // ツイッター用メッセージ
        string tweetText = string.Format(Define.SHARE_TWITTER_COMMENT, string.Format(Define.SHARE_MESSAGE_HINT, StageManager.Instance.StageNo));

        // Points the share at the thumbnail path formatted with the current stage number before
        // the share opens.
        SetThumbnailPath();

        // Twitter共有
        _Share.Twitter(tweetText);

        // ログ
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Hint", string.Format("Stage{0}", StageManager.Instance.StageNo), "Twitter", 0);
        }
    }

    /// <summary>
    /// LINEで教える
    /// </summary>
    public void OnLine()
    {
        // 状態をオンに（アプリケーションフォーカスが戻ったとき）
        _IsOpenShare = true;

        SetThumbnailPath();

        // LINE共有
        _Share.Line();

        // ログ
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Hint", string.Format("Stage{0}", StageManager.Instance.StageNo), "Line", 0);
        }
    }

    /// <summary>
    /// Instagramで教える
    /// </summary>
    public void OnInstagram()
    {
        // 状態をオンに（フォーカスが戻ったとき）
        _IsOpenShare = true;

        SetThumbnailPath();

        // Instagram共有
        _Share.Instagram();

        // ログ
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Hint", string.Format("Stage{0}", StageManager.Instance.StageNo), "Instagram", 0);
        }
    }

    /// <summary>
    /// サムネイルのパスを設定
    /// </summary>
    private void SetThumbnailPath()
    {
        // スクショ画像のパスを設定
        _Share.Path = string.Format(Define.PATH_STAGE_THUMBNAIL, StageManager.Instance.StageNo);
    }

    /// <summary>
    /// シェア完了処理
    /// </summary>
    /// <param name="activityType">シェア先</param>
    private void OnCompleteShare(string activityType)
    {
        // Acts only while the popup is visible, so a focus change after the popup closed, or while
        // the ad has hidden it, grants nothing.
        if (!UI.activeSelf)
        {
            return;
        }

        _IsOpenShare = false;

        // ポップアップ閉じる
        UI.SetActive(false);

        _Hint.OnOpen();

        AdRectangle.Hide();

        // ヒント見たフラグをオン
        SaveManager.Instance.Stage[StageManager.Instance.StageNo].IsHint = true;
        // Persisting IsHint makes the next OnOpen show the already-seen message and disable the
        // share buttons.
        SaveManager.Instance.Save();
    }

    /// <summary>
    /// アプリケーションフォーカス処理
    /// </summary>
    /// <param name="focus">フォーカス取得したかのフラグ</param>
    public void OnApplicationFocus(bool focus)
    {
        if (!UI.activeSelf)
        {
            return;
        }

        // Regaining focus after a share was opened is treated as a finished share and is passed on
        // with an empty activity type.
        if (_IsOpenShare && focus)
        {
            OnCompleteShare(string.Empty);
        }

        if (focus && _IsOpenShare)
        {
            _IsOpenShare = false;
        }
    }

    /// <summary>
    /// ビデオの取得待ち
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitLoadVideo()
    {
        // タイマー
        float timer = 0;

        // Loops until CB_Load or CB_FailToLoad clears _IsLoadWait or three seconds pass; CB_Load
        // also stops this coroutine, so after a successful load the final call is not reached.
        while (_IsLoadWait)
        {
            yield return new WaitForEndOfFrame();

            // タイマー加算
            timer += Time.deltaTime;
            // Frame times are summed, so at 30 fps about 90 frames pass before the timeout.
            if (timer >= 3.0f)
            {
                // タイムアウトしたら抜ける（遅れて届いた読込では動画を出さない）
                _IsLoadWait = false;
                break;
            }
        }

        // Reached on a failed load or a timeout, so the hint still opens even though no ad played.
        _Hint.OnOpen();
    }

    /// <summary>
    /// 広告再生前
    /// </summary>
    private void CB_Start()
    {
        // Background music is paused while the ad plays and resumed in CB_Close.
        SoundManager.Instance.PauseBgm();
    }

    /// <summary>
    /// 取得完了
    /// </summary>
    private void CB_Load()
    {
        // Acts only while a load is awaited; after the timeout a late load leaves the ad unshown.
        if (_IsLoadWait)
        {
            _IsLoadWait = false;
            if (_WaitLoadCoroutine != null)
            {
                StopCoroutine(_WaitLoadCoroutine);
                _WaitLoadCoroutine = null;
            }
            AdstirManager.Instance.Show();
        }
    }

    /// <summary>
    /// 取得に失敗
    /// </summary>
    private void CB_FailToLoad()
    {
        // Clearing the flag lets WaitLoadVideo leave its loop on the next frame and open the hint.
        if (_IsLoadWait)
        {
            _IsLoadWait = false;
        }
    }

    /// <summary>
    /// 動画再生終了
    /// </summary>
    private void CB_Complete()
    {
        _Hint.OnOpen();
    }

    /// <summary>
    /// 動画キャンセル
    /// </summary>
    private void CB_Cancel()
    {
        OnClose();
    }

    /// <summary>
    /// 動画閉じた
    /// </summary>
    private void CB_Close()
    {
        // This popup is closed only when the hint popup is not showing; the music paused in
        // CB_Start is resumed in either case.
        if (!_Hint.UI.activeSelf)
        {
            OnClose();
        }

        SoundManager.Instance.ResumeBgm();
    }
}
