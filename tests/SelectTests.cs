/*
 * Drives the stage select scene: its seven groups of buttons, the locks, the confirmation popup,
 * the review link and the way back to the title. It then checks that one play and one clear of
 * stage 4 show up in that stage's count and clear rate. Content is the path prefix shared by every
 * button and group lookup.
 */
using UnityEngine;
using Xunit;

/// <summary>The stage select and the stage statistics it shows.</summary>
public class SelectTests
{
	const string Content = "Canvas/Scroll/Content/";

	[Fact]
	public void StageSelectListsSeventyStagesAndAsksBeforeLoadingAReleasedOne()
	{
		var player = Game.Start();
		SaveManager.Instance.Stage[1].IsClear = true;
		var screen = player.Play("tap", "wait 1.5", "screen");

		// Group0 holds ten children and each later group eleven; Group1's lock message is among
		// them, while Group0 has none.
		for (int g = 0; g < 7; g++) Assert.Equal(g == 0 ? 10 : 11, GameObject.Find(Content + "Group" + g).transform.childCount);
		Assert.True(Game.Shown(Content + "Group0/StageSelectButton(Clone)[0]/open"));
		Assert.True(Game.Shown(Content + "Group0/StageSelectButton(Clone)[1]/close"));
		// A released but uncleared stage shows its number in two digits, while a locked stage
		// shows no number.
		Assert.Contains("Group0/StageSelectButton(Clone)[4]/close/Text: 05", screen);
		Assert.DoesNotContain("Group1/StageSelectButton(Clone)[0]/close/Text", screen);
		Assert.Contains("locked " + Content + "Group1/StageSelectLockMessage1(Clone)", screen);
		Assert.DoesNotContain("StageSelectLockMessage0", screen);
		Assert.Contains("Group0/StageSelectButton(Clone)[4]/TextCount: 0人", screen);
		Assert.Contains("Group0/StageSelectButton(Clone)[4]/TextClear: 0.0%", screen);

		// Stage 11 is locked, so its button opens no popup.
		player.Play("click " + Game.StageButton(11));
		Assert.False(Game.Shown("Canvas/SelectPopup"));
		player.Play("click " + Game.StageButton(5));
		Assert.Equal("STAGE05に挑戦しますか？", GameObject.Find("Canvas/SelectPopup/TextMessage").GetComponent<UnityEngine.UI.Text>().text);
		player.Play("click Canvas/SelectPopup/No");
		Assert.False(Game.Shown("Canvas/SelectPopup"));
		Assert.Contains("[store] review page of " + Define.APP_ID, player.Play("click Canvas/Review"));

		player.Play("click Canvas/Return", "wait 1");
		Assert.Equal("top", Engine.SceneName);
		player.Play("tap", "wait 1.5", "click " + Game.StageButton(2), "click Canvas/SelectPopup/Yes", "wait 1");
		Assert.Equal("game", Engine.SceneName);
		Assert.Equal(2, StageManager.Instance.StageNo);
	}

	[Fact]
	public void PlayingAndClearingAStageCountInTheStageDatabase()
	{
		var player = Game.Start();
		player.ToStage(4);
		player.Put(Define.Panel.TurnRight, 2, 2);
		player.RunToClear();
		var screen = player.Play("click Canvas/Clear/Buttons/StageSelect", "wait 1.5", "screen");

		Assert.Equal("select", Engine.SceneName);
		// Buttons are zero-based, so index 3 is stage 4; one play with one clear reads 1 and
		// 100.0%.
		Assert.Contains("Group0/StageSelectButton(Clone)[3]/TextCount: 1人", screen);
		Assert.Contains("Group0/StageSelectButton(Clone)[3]/TextClear: 100.0%", screen);
	}
}
