/*
 * Confirmation popup for the stage stored in StageManager.StageNoNext; it shows a rectangle ad
 * while open, and OnYes fades to black and loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectPopup : PopupBase {

    public Text TextMessage = null;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public override void OnOpen()
    {
        TextMessage.text = string.Format(Define.STAGE_SELECT_CONFIRM, StageManager.StageNoNext);

        base.OnOpen();

		AdRectangle.Show ();

        Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
    }

    public override void OnClose()
    {
        base.OnClose();

        AdRectangle.Hide();

        Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
    }

    public void OnYes()
    {
        // Continues only while FadeManager.IsTransition is true; otherwise the tap is ignored.
        if (!Singleton<FadeManager>.Instance.IsTransition)
        {
            return;
        }

        AdBanner.Hide ();
		AdRectangle.Hide ();
        // Ads are hidden first, and the scene loads only after the 0.2 second fade finishes.
        Singleton<FadeManager>.Instance.BlackOut(0.2f, () =>
        {
            SceneManager.LoadScene("game");
        });

        Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
    }
}
