/*
 * Checks the play rules through a scripted player: stage release by clear counts, panel stock, the
 * tutorial's input gates and fades. Each test starts a fresh game with Game.Start. It drives the
 * game with Play commands or direct SaveManager calls. It then asserts on the logged output, where
 * dialogs appear tagged "[dialog]", and on the manager singletons.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules play rests on: stage release, panel counts, the tutorial's gates, fades.</summary>
public class RuleTests
{
	[Fact]
	public void SevenClearsOfTenReleaseTheNextTenWithTheirGroupsAlerts()
	{
		var player = Game.Start();
		var save = SaveManager.Instance;
		save.Stage[1].IsClear = true;
		player.Play("tap", "wait 1.5");

		var output = Game.Output(() => { for (int i = 2; i <= 6; i++) save.ClearStage(i); });
		Assert.False(save.Stage[11].IsReleased);
		Assert.DoesNotContain("[dialog]", output);
		// This is the seventh clear among stages 1 to 10, stage 1 included: six clears released
		// nothing, and seven release exactly 11 to 20 along with both dialogs.
		output = Game.Output(() => save.ClearStage(7));
		Assert.All(Enumerable.Range(11, 10), i => Assert.True(save.Stage[i].IsReleased));
		Assert.False(save.Stage[21].IsReleased);
		Assert.Contains("[dialog] review:", output);
		Assert.Contains("[dialog] STAGE11～20が解放されました。", output);
		player.Play("alert 0");
		// Each threshold shows its dialogs once, so an eighth clear in the same group adds none.
		Assert.DoesNotContain("[dialog]", Game.Output(() => save.ClearStage(8)));

		// The second group first suggests a share and waits for its answer.
		output = Game.Output(() => { for (int i = 11; i <= 17; i++) save.ClearStage(i); });
		Assert.Contains("[dialog] " + Define.TEXT_RECOMAND_SHARE.Replace("\n", " "), output);
		// Even after a one-second wait no release is announced; the announcement for 21 to 30
		// comes only after the share question is answered.
		Assert.DoesNotContain("解放", output + player.Play("wait 1"));
		Assert.Contains("[dialog] STAGE21～30が解放されました。", player.Play("alert 0", "wait 0.1"));
		player.Play("alert 0");

		// Past the last stage nothing is announced.
		output = Game.Output(() => { for (int i = 61; i <= 67; i++) save.ClearStage(i); });
		Assert.True(save.Stage[71].IsReleased);
		Assert.DoesNotContain("[dialog]", output);
	}

	[Fact]
	public void PanelCountsFollowPutRemoveStopAndReset()
	{
		var player = Game.Start();
		player.ToStage(7);
		// Stage 7 stocks two warp panels; placing one takes one from the count, and tapping a
		// placed one returns it.
		Assert.Equal(2, Game.Count(Define.Panel.Warp));

		player.Play("drop Canvas/Panel/Panel2 2 2");
		Assert.Equal(Define.Gimmick.Warp, Game.At(2, 2));
		Assert.Equal(1, Game.Count(Define.Panel.Warp));
		player.Put(Define.Panel.Warp, 6, 6);
		Assert.Equal(0, Game.Count(Define.Panel.Warp));
		player.Play("tap 2 2");
		Assert.Equal(1, Game.Count(Define.Panel.Warp));

		// Stopping a run keeps the board and the counts as placed; only Reset returns every panel.
		player.Play("click Canvas/Start", "wait 0.5", "click Canvas/Stop");
		Assert.Equal(1, Game.Count(Define.Panel.Warp));
		Assert.Equal(Define.Gimmick.Warp, Game.At(6, 6));
		Assert.Equal(Define.Gimmick.Normal, Game.At(2, 2));

		player.Play("click Canvas/Reset");
		Assert.Equal(2, Game.Count(Define.Panel.Warp));
		Assert.Equal(Define.Gimmick.Normal, Game.At(6, 6));
	}

	[Fact]
	public void TheTutorialTakesOnlyTheAskedPanelCellAndArrow()
	{
		var player = Game.Start();
		player.Play("tap", "wait 4.5", "click Canvas/Panel/Panel0");
		// A panel picked before the tutorial asks for it stays unselected.
		Assert.Equal(-1, PanelManager.Instance.IndexSelected);
		for (int i = 0; i < 3; i++) player.Play("tap", "wait 3");
		player.Play("click Canvas/Start", "wait 5");
		for (int i = 0; i < 5; i++) player.Play("tap", "wait 3");

		player.Play("click Canvas/Panel/Panel0", "tap 3 4");
		// Only the asked cell 4,4 takes the panel and shows its arrow.
		Assert.False(Game.Shown("stage/panel_arrow"));
		player.Play("tap 4 4");
		Assert.True(Game.Shown("stage/panel_arrow"));
		for (int i = 0; i < 3; i++) player.Play("wait 3", "tap");

		player.Play("wait 1", "tap 4 5");
		Assert.Equal(Define.Gimmick.Normal, Game.At(4, 4));
		// The direction comes from a tapped neighbour: 4,5 is refused, while 3,4, to the left of
		// 4,4, gives ArrowLeft.
		player.Play("tap 3 4");
		Assert.Equal(Define.Gimmick.ArrowLeft, Game.At(4, 4));
	}

	[Fact]
	public void FadesHoldTransitionsUntilTheyFinish()
	{
		var player = Game.Start();
		SaveManager.Instance.Stage[1].IsClear = true;
		player.Play("tap", "wait 1.5", "click Canvas/Return", "wait 1.5");
		Assert.Equal("top", Engine.SceneName);
		Assert.Contains("fade: clear", player.Play("screen"));
		Assert.True(FadeManager.Instance.IsTransition);

		player.ToStage(4);
		var output = player.Play("click Canvas/Back");
		Assert.False(FadeManager.Instance.IsTransition);
		output += player.Play("click Canvas/Back", "wait 1");
		// The two Back clicks raise Retire exactly once and end on the select scene.
		Assert.Single(Regex.Matches(output, "event Retire"));
		Assert.Equal("select", Engine.SceneName);
	}
}
