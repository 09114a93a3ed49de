/*
 * Checks what the share buttons hand over after a clear, from the hint and from a screenshot. It
 * also covers the two ways to reach the hint image: watching the video shows it without saving the
 * flag, while sharing and returning to the app saves it. The screenshot is followed from the
 * written file through the popup to the gallery copy. Thumbnail is stage 4's thumbnail path.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Shares, the hint and the screenshot.</summary>
public class ShareTests
{
	static string Thumbnail { get { return string.Format(Define.PATH_STAGE_THUMBNAIL, 4); } }

	[Fact]
	public void SharesCarryTheStageMessageOrTheImagePath()
	{
		var player = Game.Start();
		player.ToStage(4);
		player.Put(Define.Panel.TurnRight, 2, 2);
		player.RunToClear();

		// Each clear share appends the stage thumbnail path, and the Instagram comment's line
		// breaks appear as spaces in the logged share.
		Assert.Contains("android.intent.extra.TEXT, " + string.Format(Define.SHARE_TWITTER_COMMENT, "のステージ4クリア！"), player.Play("click Canvas/Clear/Buttons/Twitter"));
		Assert.Contains("[share] LINE: " + Define.SHARE_LINE_COMMENT + " " + Thumbnail, player.Play("click Canvas/Clear/Buttons/Line"));
		Assert.Contains("[share] Instagram: " + Define.SHARE_INSTAGRAM_COMMENT.Replace("\n", " ") + " " + Thumbnail, player.Play("click Canvas/Clear/Buttons/Instagram"));

		player.Play("click Canvas/Clear/Buttons/Close", "click Canvas/HintButton");
		Assert.Contains(string.Format(Define.SHARE_TWITTER_COMMENT, "のステージ4に挑戦中！"), player.Play("click Hint/UI/Video/Share/Twitter"));
		// Returning focus after that share shows the hint image, which is closed before the
		// screenshot.
		player.Play("focus", "click Hint/UI/Image/Close");

		player.Play("click Canvas/ScreenShotButton", "wait 0.5");
		Assert.Contains(string.Format(Define.SHARE_TWITTER_COMMENT, "のステージSTAGE4"), player.Play("click ScreenShot/Popup/Twitter"));
		Assert.Contains(" " + Define.PATH_FILE_SCREENSHOT, player.Play("click ScreenShot/Popup/Instagram"));
	}

	[Fact]
	public void TheHintVideoPlaysThenTheHintImageShows()
	{
		var player = Game.Start();
		player.ToStage(4);
		var bgm = GameObject.Find("SoundManager/bgm").GetComponents<AudioSource>()[(int)SoundManager.Bgm.Game];

		var output = player.Play("click Canvas/HintButton");
		Assert.True(Game.Shown("Hint/UI/Video"));
		Assert.Equal(Define.HINT_MESSAGE_SHARE, GameObject.Find("Hint/UI/Video/TextMessage").GetComponent<Text>().text);
		Assert.Contains("[ad] show AdMob rectangle", output);

		output = player.Play("click Hint/UI/Video/Watch");
		Assert.Contains("[ad] Adstir video 1 starts", output);
		// The game music pauses for the video and resumes once the hint image shows.
		Assert.False(bgm.isPlaying);
		Assert.False(Game.Shown("Hint/UI/Image"));
		player.Play("wait 3.5");
		Assert.True(Game.Shown("Hint/UI/Image"));
		Assert.NotNull(GameObject.Find("Hint/UI/Image/Picture").GetComponent<Image>().sprite);
		Assert.True(bgm.isPlaying);
		// Watching the video shows the hint this time but does not save it.
		Assert.False(SaveManager.Instance.Stage[4].IsHint);
	}

	[Fact]
	public void AShareThenTheReturnToTheAppShowsTheHintAndSavesItsFlag()
	{
		var player = Game.Start();
		player.ToStage(4);

		player.Play("click Canvas/HintButton", "click Hint/UI/Video/Share/Line");
		Assert.False(Game.Shown("Hint/UI/Image"));
		// Nothing shows until the app regains focus, so the share alone sets nothing.
		player.Play("focus");
		Assert.True(Game.Shown("Hint/UI/Image"));
		Assert.False(Game.Shown("Hint/UI/Video"));
		SaveManager.Instance.Load();
		Assert.True(SaveManager.Instance.Stage[4].IsHint);

		player.Play("click Hint/UI/Image/Close", "click Canvas/HintButton");
		// With the hint saved, the popup shows the plain hint message and disables every share
		// button.
		Assert.Equal(Define.HINT_MESSAGE, GameObject.Find("Hint/UI/Video/TextMessage").GetComponent<Text>().text);
		foreach (var share in new[] { "Twitter", "Line", "Instagram" }) Assert.False(GameObject.Find("Hint/UI/Video/Share/" + share).GetComponent<Button>().interactable);
	}

	[Fact]
	public void TheScreenshotIsSavedShownAndHandedToThePhone()
	{
		var player = Game.Start();
		player.ToStage(4);

		player.Play("click Canvas/ScreenShotButton", "wait 0.5");
		// The first four bytes must match the PNG signature, which shows the capture was encoded
		// and written.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Define.PATH_FILE_SCREENSHOT).Take(4));
		Assert.True(Game.Shown("ScreenShot/Popup"));
		Assert.NotNull(GameObject.Find("ScreenShot/Popup/SS").GetComponent<Image>().sprite);

		var save = Path.Combine(Application.persistentDataPath, "save.png");
		Assert.Contains("[gallery] saved " + save, player.Play("click ScreenShot/Popup/Save", "wait 0.2"));
		// The gallery copy matches the screenshot file byte for byte.
		Assert.Equal(File.ReadAllBytes(Define.PATH_FILE_SCREENSHOT), File.ReadAllBytes(save));
		player.Play("click ScreenShot/Popup/Close");
		Assert.False(Game.Shown("ScreenShot/Popup"));
	}
}
