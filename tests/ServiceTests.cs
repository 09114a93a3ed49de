/*
 * Checks the byte layout of the save file and that it reads back, that a push payload is passed to
 * the phone's push helper, and when each ad is shown or held back during a stage, a hint video and
 * a clear.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The save file, push notifications and ads.</summary>
public class ServiceTests
{
	[Fact]
	public void SaveDataSitsAtItsFixedOffsetsAndReadsBack()
	{
		Game.Start();
		var save = SaveManager.Instance;
		save.Config.IsReview = true;
		save.Stage[3].IsClear = true;
		save.Stage[127].IsHint = true;
		save.Save();

		var bytes = File.ReadAllBytes(Define.SAVE_FILE);
		// The file is a 256-byte header followed by 16-byte records indexed by stage number, and
		// it ends three bytes into record 127. Stage 3's bytes 1,1,0, stage 10's 0,1,0 and stage
		// 127's 0,0,1 place the clear, released and hint flags in that order.
		Assert.Equal(256 + 127 * 16 + 3, bytes.Length);
		Assert.Equal(new byte[] { 1, 0, 1 }, bytes.Take(3));
		Assert.Equal(1L, BitConverter.ToInt64(bytes, 3));
		Assert.Equal(new byte[] { 1, 1, 0 }, bytes.Skip(256 + 3 * 16).Take(3));
		Assert.Equal(new byte[] { 0, 1, 0 }, bytes.Skip(256 + 10 * 16).Take(3));
		Assert.Equal(new byte[] { 0, 0, 0 }, bytes.Skip(256 + 11 * 16).Take(3));
		Assert.Equal(new byte[] { 0, 0, 1 }, bytes.Skip(256 + 127 * 16).Take(3));

		// Clearing the flag in memory first proves that Load reads it back from the file.
		save.Stage[3].IsClear = false;
		save.Load();
		Assert.True(save.Config.IsReview);
		Assert.True(save.Stage[3].IsClear);
		Assert.True(save.Stage[127].IsHint);
		Assert.False(save.Stage[11].IsReleased);
	}

	[Fact]
	public void APushHandsItsPayloadToThePhonesPushHelper()
	{
		var player = Game.Start();
		Assert.Contains("[java] com.parse.ParsePushUnityHelper.handleParsePushNotificationReceived(com.unity3d.player.UnityPlayer.currentActivity, hello)",
			player.Play("push hello"));
	}

	[Fact]
	public void AdsShowAtTheirMomentsAndNoInterstitialWhileAVideoPlays()
	{
		var player = Game.Start();
		var output = player.ToStage(4);
		Assert.Contains("[ad] show ADG rectangle", output);
		Assert.Contains("[ad] hide ADG rectangle", output);
		Assert.Equal(2, output.Split("[ad] show AdMob banner").Length - 1);
		Assert.Contains("[ad] show nend banner", output);

		output = player.Play("click Canvas/HintButton", "click Hint/UI/Video/Watch", "click Canvas/Start", "click Canvas/Stop");
		Assert.Contains("[ad] Adstir video", output);
		// No interstitial is shown while the reward video plays; one appears on the first stop
		// after the video ends and the hint is closed.
		Assert.DoesNotContain("interstitial", output);
		player.Play("wait 3.5", "click Hint/UI/Image/Close");
		Assert.Contains("[ad] show AdMob interstitial", player.Play("click Canvas/Start", "click Canvas/Stop"));

		player.Put(Define.Panel.TurnRight, 2, 2);
		output = player.RunToClear() + player.Play("wait 1");
		Assert.Contains("[ad] show AdMob rectangle YOUR_ADMOB_RECTANGLE_ID at Custom", output);
		Assert.Contains("[ad] show nend interstitial", output);
	}
}
