/*
 * Builds the stage-select screen from the save data: buttons in groups of ten under Content, a
 * lock message after each group whose successor is not yet released, and a content height for the
 * scroll view. It then fades in, starts the top BGM and logs the screen. Tapping a released stage
 * stores its number in StageManager.StageNoNext and opens the SelectPopup on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectScene : MonoBehaviour
{
    public GameObject Content;

	private static readonly float _OffsetX = 24;
	private static readonly float _OffsetY = 48;
	private static readonly float _BoxW = 144f;

	private static readonly float _BoxH = 144f;
	private static readonly float _HeaderOffset = 90f;

	private SelectPopup _Popup = null;

	void Awake()
	{
		// Starts fully black so the fade-in in Start has something to fade from.
		if (!Singleton<FadeManager>.Instance.IsFade())
		{
			// 全画面暗転
			Singleton<FadeManager>.Instance.BlackOut(0f, null);
		}
	}


    // Use this for initialization
    void Start()
    {
        var stagePrefab = Resources.Load("Prefab/UI/StageSelectButton") as GameObject;
        var stages = Singleton<SaveManager>.Instance.Stage;

        // ボタンをリストビューで中央表示するのは難しい。
        // ボタンだけレイアウト指定し、その他を外側にもつしかない。
        // スプリクとから生成するコストを考えるとプレハブを作成した方が良い。
        // →グループに分けて、プレハブ化してみた。
		{
            var pos = Vector3.zero;

            var group = (GameObject)null;
			// Deferred action run just before each new group is created and once after the loop,
			// so a lock message lands after the buttons of the group it belongs to.
			var func = (System.Action)Utility.Nothing;

			for (int i = 0; i < Define.MAX_STAGE; ++i)
			{
				var stage_no = i + 1;
				if (i % 10 == 0)
				{
					// At this point group still refers to the previous group, so a pending lock
					// message is appended there.
					func();

					var gpPref = Resources.Load<GameObject>(Define.PATH_SELECT_GROUP);
					group = GameObject.Instantiate(gpPref);
					group.transform.SetParent(Content.transform, false);
					group.name = "Group" + (i / 10).ToString();
				}

				// Worked example: at i = 10 (stage 11) with stage 11 unreleased, a lock message is
				// queued; it runs at i = 20 inside Group1 and loads the path formatted with 11 /
				// 10 = 1; Group0 never gets one.
				if (i % 10 == 0 && i != 0 && !stages[stage_no].IsReleased) {
					func = () => {

						var lockPref = Resources.Load<GameObject>(string.Format(Define.PATH_SELECT_LOCK_MSG
                            , stage_no / 10));
						var lockObj = GameObject.Instantiate (lockPref);
						lockObj.transform.SetParent (group.transform, false);
						// Resets itself after running so the same message is never added twice.
						func = Utility.Nothing;
					};
				}

				var obj = GameObject.Instantiate<GameObject>(stagePrefab, Vector3.zero, Quaternion.identity);
				obj.transform.SetParent(group.transform, false);

				var rect = obj.GetComponent<RectTransform>();

				var score = obj.GetComponent<SelectScore>();
				// Set right after Instantiate, before SelectScore.Start runs and reads it.
				score.No = stage_no;

                Transform tt = null;
                // Cleared stages show the open child, others the close child, and the label and
                // listener go on whichever one is shown.
                if (stages[stage_no].IsClear)
				{
					tt = obj.transform.FindChild("open");
                    tt.gameObject.SetActive(true);
				}
				else
				{
					tt = obj.transform.FindChild("close");
                    tt.gameObject.SetActive(true);
				}

				// Unreleased stages get no listener or label, so their buttons do nothing;
				// stage_no is declared inside the loop, so each listener keeps its own number.
				if (stages[stage_no].IsReleased)
				{
                    var button = tt.GetComponent<Button>();
                    button.onClick.AddListener(() =>
                    {
                        OnTouchStage(stage_no);
                    });

					var text = tt.FindChild("Text").GetComponent<Text>();
					text.text = string.Format(Define.STAGE_SELECT_NO, stage_no);
                }
			}

			func();

			// コンテンツサイズの設定
            var layout = Content.GetComponent<VerticalLayoutGroup>();
            // Each group row is 482 units tall; with 7 groups and spacing 20, rows add 3374 plus
            // 120 plus padding.
            int rows = (Define.MAX_STAGE / 10);
            var height =
				layout.padding.top + layout.padding.bottom
                + rows * 482f
                + ((rows - 1) * layout.spacing);
			// Only the height changes; the width is kept from the existing sizeDelta.
			var rc = Content.GetComponent<RectTransform>();
			rc.sizeDelta = new Vector2(rc.sizeDelta.x, height);
		}

        _Popup = this.GetComponent<SelectPopup>();

        // Fades in only when the screen is faded out, and the banner appears after the fade
        // completes.
        if (Singleton<FadeManager>.Instance.GetFade() == FadeManager.Fade.FadeOut)
        {
            Singleton<FadeManager>.Instance.BlackIn(0.5f, () =>
			{
				AdBanner.Show();
			});
        }

        Singleton<SoundManager>.Instance.PlayBgm(SoundManager.Bgm.Top, 0.5f);

        // Analytics calls are skipped when no tracker instance exists.
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.StartSession();
            GoogleAnalyticsV4.instance.LogScreen("Select");
            GoogleAnalyticsV4.instance.StopSession();
        }
	}

	// Update is called once per frame
	void Update()
	{
	}

    private void OnTouchStage(int index)
    {
        // Static field that SelectPopup reads to build its message and that the game scene can
        // read after loading.
        StageManager.StageNoNext = index;

        _Popup.OnOpen();
    }

    public void OnReturn()
    {
		AdBanner.Hide ();

        Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
        {
            SceneManager.LoadScene("top");
        });

        Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
    }

    public void OnReview()
    {
        Plugins.ShowReviewPage(Define.APP_ID);

        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Review", "Button", string.Empty, 0);
        }
    }
}
