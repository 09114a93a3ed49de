using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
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
		for (int i = 1; i <= 11; i++) Assert.Equal(i <= 10, SaveManager.Instance.Stage[i].IsReleased);
		var screen = player.Play("screen");
		Assert.Contains("scene: top", screen);
		Assert.Contains("bgm: Top", screen);
		Assert.Equal(SoundManager.Bgm.Top, SoundManager.Instance.PlayingBgm);
	}
}
