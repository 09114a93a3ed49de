/*
 * Covers launch and the title scene. It checks what startup sets up, where a tap on the title
 * leads, the buttons that release every stage and open the review dialog, and the sound toggle,
 * whose state is saved and read back with Load.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, the title and its buttons.</summary>
public class TitleTests
{
	[Fact]
	public void StartingTheAppShowsTheTitleWithStagesOneToTenOpen()
	{
		var player = Game.Start(out var output);

		Assert.Equal(30, Application.targetFrameRate);
		Assert.Contains("Partytrack started", output);
		Assert.Contains("IGAW application started", output);
		Assert.True(Directory.Exists(Define.DIC_THUMBNAIL));
		Assert.True(File.Exists(Define.SAVE_FILE));
		// Only stages 1 to 10 start released, and stage 11 checks the boundary.
		for (int i = 1; i <= 11; i++) Assert.Equal(i <= 10, SaveManager.Instance.Stage[i].IsReleased);
		var screen = player.Play("screen");
		Assert.Contains("scene: top", screen);
		Assert.Contains("bgm: Top", screen);
	}

	[Fact]
	public void TapOnTheTitleOpensStageOneUntilItIsClearedThenTheSelect()
	{
		var player = Game.Start();
		// With stage 1 uncleared, the tap goes to stage 1 with the tutorial on; once stage 1 is
		// cleared, the same tap opens the select.
		player.Play("tap", "wait 1");
		Assert.Equal("game", Engine.SceneName);
		Assert.Equal(1, StageManager.Instance.StageNo);
		Assert.True(TutorialManager.Instance.IsTutorial);

		player = Game.Start();
		SaveManager.Instance.Stage[1].IsClear = true;
		player.Play("tap", "wait 1");
		Assert.Equal("select", Engine.SceneName);
	}

	[Fact]
	public void TitleExtrasReleaseEveryStageAndShowTheReviewDialog()
	{
		var player = Game.Start();
		player.Play("click Canvas/AllStage");
		// Load reads the file, so the release-all must have been saved and not only set in memory.
		SaveManager.Instance.Load();
		Assert.All(Enumerable.Range(1, Define.MAX_STAGE), i => Assert.True(SaveManager.Instance.Stage[i].IsReleased));

		Assert.Contains("[dialog] review: " + Define.TEXT_REVIEW.Replace("\n", " "), player.Play("click Canvas/Review"));
	}

	[Fact]
	public void SoundSettingFlipsSavesSwapsTheButtonsAndSilences()
	{
		var player = Game.Start();
		var bgm = GameObject.Find("SoundManager/bgm").GetComponents<AudioSource>()[(int)SoundManager.Bgm.Top];
		var se = GameObject.Find("SoundManager/se").GetComponents<AudioSource>();

		// The tap on the button is also a tap on the title, which starts the game with its sound.
		player.Play("click Canvas/Setting/SoundOn");
		Assert.False(SaveManager.Instance.Config.IsSound);
		Assert.True(Game.Shown("Canvas/Setting/SoundOff"));
		Assert.False(Game.Shown("Canvas/Setting/SoundOn"));
		// Turning sound off mutes the title music and keeps silent the start sound that the tap
		// would play.
		Assert.Equal(0, bgm.volume);
		Assert.False(se[(int)SoundManager.Se.Start].isPlaying);
		SaveManager.Instance.Load();
		Assert.False(SaveManager.Instance.Config.IsSound);

		// Stopping every effect first means a playing Decide sound can only come from the SoundOff
		// click.
		foreach (var s in se) s.Stop();
		player.Play("click Canvas/Setting/SoundOff");
		Assert.True(SaveManager.Instance.Config.IsSound);
		Assert.True(Game.Shown("Canvas/Setting/SoundOn"));
		Assert.True(bgm.volume > 0);
		Assert.True(se[(int)SoundManager.Se.Decide].isPlaying);
	}
}
