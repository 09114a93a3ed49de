/*
 * Sharing helpers: Path names the image to share and defaults to the screenshot file. Each share
 * logs analytics first; Twitter sends text through an Android intent, while Line and Instagram
 * pass Path to native plugins. When Path is empty, Instagram first copies a bundled share.png to
 * persistent storage and shares that copy.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Share : MonoBehaviour {

	public string Path
	{
		get;
		set;
	}

	// Use this for initialization
	void Start () {
		Path = Define.PATH_FILE_SCREENSHOT;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnDestroy()
	{
	}

    public void OpenMenu()
    {
		// Returns early when FadeManager.IsTransition is false; otherwise the method has nothing
		// more to do.
		if (!Singleton<FadeManager>.Instance.IsTransition)
		{
			return;
		}
    }

    public void CloseMenu()
	{
	}

    public void Twitter(string comment = "")
    {
        SendAnalytics("Twitter");

        // An empty comment falls back to the default tweet text.
        if (comment.Length == 0)
        {
            comment = Define.SHARE_TWITTER_COMMENT;
        }

        // Builds a send intent for the Twitter app carrying only plain text, so Path is not
        // attached; any exception from the Java bridge is caught and CloseMenu still runs.
        try
        {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaObject obj_Intent = new AndroidJavaObject("android.content.Intent");
                AndroidJavaObject obj_Intent_setPackage = obj_Intent.Call<AndroidJavaObject>("setPackage", "com.twitter.android");
                AndroidJavaObject obj_Intent_setAction = obj_Intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
                AndroidJavaObject obj_Intent_putExtra = obj_Intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", comment);
                AndroidJavaObject obj_Intent_setType = obj_Intent.Call<AndroidJavaObject>("setType", "text/plain");

                obj_Activity.Call("startActivity", obj_Intent);

                obj_Intent.Dispose();
                obj_Activity.Dispose();
           
        }
        catch (System.Exception)
        {
        }

        CloseMenu();
    }

    public void Line()
    {
        SendAnalytics("Line");

        Plugins.ShareLine(Define.SHARE_LINE_COMMENT, Path);

        CloseMenu();
    }

    public void Instagram()
    {
        SendAnalytics("Instagram");

        // With no path set, the bundled image is copied out first and shared by the coroutine.
        if (Path == null || Path.Length <= 0)
        {
            StartCoroutine(CreateIconFile());
        }
        else
        {
            Plugins.ShareInstagram(Define.SHARE_INSTAGRAM_COMMENT, Path);

            CloseMenu();
        }
    }

    IEnumerator CreateIconFile()
    {
        string org = Application.streamingAssetsPath + "/share.png";
        // The file is read through WWW rather than File, and the bytes are written to
        // persistentDataPath so the plugin gets a normal file path.
        WWW www = new WWW(org);
        yield return www;

        // Path is overwritten here, so later shares use the copied file directly.
        Path = Application.persistentDataPath + "/share.png";
        File.WriteAllBytes(Path, www.bytes);

        while (!File.Exists(Path))
        {
            yield return new WaitForEndOfFrame();
        }

        Plugins.ShareInstagram(Define.SHARE_INSTAGRAM_COMMENT, Path);

        yield return new WaitForEndOfFrame();

        CloseMenu();
    }

    private void SendAnalytics(string share)
    {
        if (GoogleAnalyticsV4.instance != null)
        {
            // Logs both a social action and an event whose action is the service name.
            GoogleAnalyticsV4.instance.LogSocial(share, "open");
            GoogleAnalyticsV4.instance.LogEvent("Share", share, string.Empty, 0);
        }
    }
}
