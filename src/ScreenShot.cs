/*
 * Screenshot popup: opening hides the ads, captures the whole screen after rendering, writes it as
 * a PNG, shows a cropped preview in SS, then opens the popup and shows the ads again. The share
 * buttons pass that PNG path to the Share component on the same object, and OnSave copies it for
 * the native save plugin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class ScreenShot : PopupBase
{
    public Image SS=null;

    // Use this for initialization
    void Start()
    {
        // The share buttons use this component, so Share must sit on the same GameObject.
        _Share = GetComponent<Share>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private Share _Share = null;
    /// <summary>
    /// The stage number is formatted into the share message, which is then wrapped in the tweet
    /// comment format.
    /// </summary>
    public void OnTwitter()
    {
        var text = string.Format(Define.SHARE_TWITTER_COMMENT, string.Format(Define.SHARE_MESSAGE_SS, Singleton<StageManager>.Instance.StageNo));
        _Share.Path = Define.PATH_FILE_SCREENSHOT;
        _Share.Twitter(text);
    }

    public void OnLine()
    {
        _Share.Path = Define.PATH_FILE_SCREENSHOT;
        _Share.Line();
    }

    public void OnInstagram()
    {
        _Share.Path = Define.PATH_FILE_SCREENSHOT;
        _Share.Instagram();
    }

    public void OnSave()
    {
        StartCoroutine(SavePictureRoutine());
    }

    IEnumerator SavePictureRoutine()
    {
        string path = Utility.GetPath("save.png");
        // Copies to save.png, overwriting any earlier copy, so the plugin gets its own file rather
        // than the screenshot file itself.
        File.Copy(Define.PATH_FILE_SCREENSHOT, path, true);
        yield return new WaitForEndOfFrame();

        Plugins.SaveImage(path);
    }

    public override void OnOpen()
    {
        // base.OnOpen is not called here; StartScreenShot calls it once the capture is ready.
        StartCoroutine(StartScreenShot());

        Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
    }

    public override void OnClose()
    {
        base.OnClose();

        Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
    }

    public IEnumerator StartScreenShot()
    {
		AdBanner.Hide ();
        AdHalfBanner.Hide();

        // ReadPixels must run after the frame has rendered, and waiting also lets the hidden ads
        // leave the capture.
        yield return new WaitForEndOfFrame();

        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        {
            // The file keeps the full screen, while the preview sprite below drops a strip of
            // Utility.ScalingHeight(170) pixels at the bottom.
            File.WriteAllBytes(Define.PATH_FILE_SCREENSHOT, tex.EncodeToPNG());
            int offset = Utility.ScalingHeight(170);
            Sprite s = Sprite.Create(tex, new Rect(0, offset, Screen.width, Screen.height - offset), new Vector2(0.5f, 0.5f));
            SS.sprite = s;

			base.OnOpen ();
        }

		AdBanner.Show ();
        AdHalfBanner.Show();
    }
}
