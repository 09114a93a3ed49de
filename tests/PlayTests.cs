/*
 * Plays stages end to end through Game's player commands and checks what the game shows, saves and
 * prints. The tests cover loading a stage, the stage 1 tutorial, placing and removing panels,
 * running, failing and clearing, leaving with Back, and camera pan and zoom. Each test starts from
 * Game.Start, so the save folder and the game's statics are fresh. Results are read from
 * singletons such as StageManager.Instance and SaveManager.Instance, from scene objects found by
 * path, and from output captured by Play, matched against the [ad], [dialog] and [analytics] lines
 * printed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A stage from its load to its clear, and the way out.</summary>
public class PlayTests
{
	static string TutorialText { get { return GameObject.Find("Canvas/TutorialText/Text").GetComponent<Text>().text; } }

	[Fact]
	public void LoadingAStageBuildsItsLayoutSnapshotAndLoadingScreen()
	{
		var player = Game.Start();
		SaveManager.Instance.Stage[1].IsClear = true;
		SaveManager.Instance.Stage[7].IsReleased = true;
		// Does ToStage's steps by hand up to the gimmick popup, stopping on the loading screen so
		// its disabled Play button can be checked.
		player.Play("tap", "wait 1.5", "click " + Game.StageButton(7), "click Canvas/SelectPopup/Yes", "wait 1", "click GimmickTutorial/UI/Close");

		Assert.Equal(7, StageManager.Instance.StageNo);
		Assert.Equal(Define.Gimmick.StartUp, Game.At(2, 1));
		Assert.Equal(Define.Gimmick.Goal, Game.At(6, 8));
		Assert.Equal(2, Game.Count(Define.Panel.Warp));
		Assert.True(GameManager.Instance.IsCreatedHint);
		// The snapshot saved for stage 7 must begin with the same four bytes that EncodeToPNG
		// writes first.
		var thumbnail = File.ReadAllBytes(string.Format(Define.PATH_STAGE_THUMBNAIL, 7));
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, thumbnail.Take(4));
		Assert.True(Game.Shown("Canvas/Loading"));
		Assert.Contains(GameObject.Find("Canvas/Loading/Tips").GetComponent<Text>().text, Define.TIPS);
		var play = GameObject.Find("Canvas/Loading/Play").GetComponent<Button>();
		Assert.False(play.interactable);

		// Waiting 1.5 seconds more, on top of the 1 already waited, enables Play; the screen
		// command prints the fade and BGM line checked below.
		var output = player.Play("wait 1.5", "click Canvas/Loading/Play", "wait 1", "screen");
		Assert.True(play.interactable);
		Assert.False(Game.Shown("Canvas/Loading"));
		Assert.True(GameManager.Instance.IsGame);
		Assert.Contains("fade: clear   bgm: Game", output);
		Assert.Contains("[ad] show AdMob banner", output);
		Assert.Contains("[ad] show nend banner", output);

		// A stage with no file plays stage 0.
		player = Game.Start();
		player.ToStage(5);
		Assert.Equal(0, StageManager.Instance.StageNo);
		Assert.Equal(Define.Gimmick.Goal, Game.At(4, 5));
	}

	[Fact]
	public void TheTutorialRunsEachStepInOrder()
	{
		var player = Game.Start();
		// On a fresh install stage 1 is not cleared, so tapping the title leads into the stage 1
		// tutorial instead of the select.
		player.Play("tap", "wait 4.5");
		Assert.Equal(TutorialMessage.TextT1[0], TutorialText);
		// Start before the tutorial asks for it starts nothing; the click is a tap on the text too.
		player.Play("click Canvas/Start", "wait 5");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Cube"));
		Assert.True(Game.Shown("Canvas/Start"));
		Assert.Equal(TutorialMessage.TextT1[1], TutorialText);
		player.Play("tap", "wait 3", "tap", "wait 0.5");
		Assert.False(Game.Shown("Canvas/TutorialText"));

		// Taps don't start the cube; the Start button does, and the fall shows no popup.
		player.Play("tap", "wait 1");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Cube"));
		player.Play("click Canvas/Start", "wait 5");
		Assert.False(Game.Shown("Canvas/Failed"));
		Assert.Equal(TutorialMessage.TextT1[3], TutorialText);
		// Five tap-and-wait rounds page through the messages until Start is back and no cube is
		// left.
		for (int i = 0; i < 5; i++) player.Play("tap", "wait 3");
		Assert.True(Game.Shown("Canvas/Start"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Cube"));

		// Panel0 on (4, 4) leaves the floor Normal for now and shows the direction arrows.
		player.Play("click Canvas/Panel/Panel0", "tap 4 4");
		Assert.Equal(Define.Gimmick.Normal, Game.At(4, 4));
		Assert.True(Game.Shown("stage/panel_arrow"));
		for (int i = 0; i < 3; i++) player.Play("wait 3", "tap");
		// Tapping (3, 4), the cell left of (4, 4), chooses the direction, so the floor becomes
		// ArrowLeft; Game.Put taps the same neighbour.
		player.Play("wait 1", "tap 3 4", "wait 3", "tap", "wait 3", "tap", "wait 1");
		Assert.Equal(Define.Gimmick.ArrowLeft, Game.At(4, 4));

		player.Play("click Canvas/Start", "wait 5", "tap", "wait 2.5");
		Assert.True(Game.Shown("Canvas/Clear"));
		Assert.True(SaveManager.Instance.Stage[1].IsClear);
		Assert.Equal(TutorialMessage.TextT1[13], TutorialText);
		var next = GameObject.Find("Canvas/Clear/Buttons/Next").GetComponent<Button>();
		Assert.False(next.interactable);
		// Next is enabled only after five more taps finish the messages, and StageSelect stays
		// disabled even then.
		for (int i = 0; i < 5; i++) player.Play("tap", "wait 3");
		Assert.True(next.interactable);
		Assert.False(GameObject.Find("Canvas/Clear/Buttons/StageSelect").GetComponent<Button>().interactable);
		player.Play("click Canvas/Clear/Buttons/Next", "wait 2");
		Assert.Equal(2, StageManager.Instance.StageNo);
		Assert.Equal(Define.GimmickTutorialText[0], GameObject.Find("GimmickTutorial/UI/Text").GetComponent<Text>().text);
	}

	[Fact]
	public void AGimmickStageOpensItsTutorialAfterTheSnapshot()
	{
		var player = Game.Start();
		// Nothing is written to the save here: AllStage and then Back reach a select where stage
		// 35 can be clicked.
		player.Play("click Canvas/AllStage", "wait 4.5", "click Canvas/Back", "wait 2");
		player.Play("click " + Game.StageButton(35), "click Canvas/SelectPopup/Yes", "wait 1");

		Assert.Equal("35", GameObject.Find("Canvas/StageNo").GetComponent<Text>().text);
		Assert.True(Game.Shown("GimmickTutorial/UI"));
		Assert.Equal(Define.GimmickTutorialText[5], GameObject.Find("GimmickTutorial/UI/Text").GetComponent<Text>().text);
		Assert.True(UIManager.Instance.IsPopup);
		player.Play("click GimmickTutorial/UI/Close");
		Assert.False(Game.Shown("GimmickTutorial/UI"));

		player.Play("wait 2.1", "click Canvas/Loading/Play", "wait 1");
		player.Put(Define.Panel.Ghost, 2, 2, Define.Direction.Right);
		player.RunToClear();
		Assert.True(Game.Shown("Canvas/Clear"));
	}

	[Fact]
	public void PanelsGoWhereTheFloorAllowsAskADirectionAndComeBack()
	{
		var player = Game.Start();
		player.ToStage(2);

		// Neither (0, 0) nor the start cell (2, 1) takes the conveyor: the count stays 1 and the
		// start cell stays StartUp.
		player.Play("click Canvas/Panel/Panel1", "tap 0 0", "tap 2 1");
		Assert.Equal(1, Game.Count(Define.Panel.Conveyor));
		Assert.Equal(Define.Gimmick.StartUp, Game.At(2, 1));
		player.Play("tap 2 3");
		Assert.True(Game.Shown("stage/panel_arrow"));
		// (3, 3) lies to the right of (2, 3), so the conveyor points Right.
		player.Play("tap 3 3");
		Assert.Equal(Define.Gimmick.ConveyorRight, Game.At(2, 3));
		Assert.Equal(0, Game.Count(Define.Panel.Conveyor));
		// An empty count shows no digit rather than 0.
		Assert.Equal("", GameObject.Find("Canvas/Panel/Panel1/num").GetComponent<Text>().text);

		// The panel tapped away is picked up again, ready for another cell.
		player.Play("tap 2 3");
		Assert.Equal(Define.Gimmick.Normal, Game.At(2, 3));
		Assert.Equal("1", GameObject.Find("Canvas/Panel/Panel1/num").GetComponent<Text>().text);

		player.Put(Define.Panel.Conveyor, 2, 2, Define.Direction.Up);
		Assert.Equal(Define.Gimmick.ConveyorUp, Game.At(2, 2));
		// Reset takes the placed conveyor off (2, 2) and back into the bar's count.
		player.Play("click Canvas/Reset");
		Assert.Equal(Define.Gimmick.Normal, Game.At(2, 2));
		Assert.Equal(1, Game.Count(Define.Panel.Conveyor));
	}

	[Fact]
	public void TheCubeRunsOverThePanelsAndStopRestoresThem()
	{
		var player = Game.Start();
		player.ToStage(4);
		player.Put(Define.Panel.TurnRight, 2, 2);

		// The cube is stopped mid-run; the panel it passed stays placed and its count stays 0.
		var output = player.Play("click Canvas/Start", "wait 1.5", "click Canvas/Stop");
		Assert.Contains("[ad] show AdMob interstitial", output);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Cube"));
		Assert.Equal(Define.Gimmick.TurnRight, Game.At(2, 2));
		Assert.Equal(0, Game.Count(Define.Panel.TurnRight));

		player.Play("click Canvas/Start", "wait 4");
		var cube = GameObject.FindGameObjectWithTag("Cube").transform.position;
		// Compared as strings, so the check holds only to the precision ToString prints.
		Assert.Equal(new Vector3(5, 0, 2).ToString(), cube.ToString());
	}

	[Fact]
	public void AFallShakesTheCameraAndOpensFailedWhoseCloseRetries()
	{
		var player = Game.Start();
		player.ToStage(4);
		var camera = Camera.main.transform.position;

		var output = player.Play("click Canvas/Start", "wait 3");
		Assert.True(Game.Shown("Canvas/Failed"));
		Assert.Contains("[ad] show AdMob rectangle", output);
		Assert.Contains("[ad] show AdMob interstitial", output);
		// The shake ends with the camera back at its starting position.
		Assert.Equal(camera.ToString(), Camera.main.transform.position.ToString());

		player.Play("click Canvas/Failed/Close");
		Assert.False(Game.Shown("Canvas/Failed"));
		Assert.True(Game.Shown("Canvas/Start"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Cube"));
	}

	[Fact]
	public void AClearIsSavedReleasesTheNextTenAndEveryThirdShowsTheAdPopup()
	{
		var player = Game.Start();
		// Stages 1 to 6 are marked clear first, so clearing 7 here releases stage 11 onward and
		// shows the release dialog.
		for (int i = 1; i <= 6; i++) SaveManager.Instance.Stage[i].IsClear = true;
		player.ToStage(7);
		player.Put(Define.Panel.Warp, 2, 2);
		player.Put(Define.Panel.Warp, 6, 6);

		var output = player.RunToClear();
		Assert.True(Game.Shown("Canvas/Clear"));
		Assert.Contains("[dialog] review:", output);
		Assert.Contains("[dialog] STAGE11～20が解放されました。", output);
		// Reloading from the save file proves the clear and the release were written, not only
		// held in memory.
		SaveManager.Instance.Load();
		Assert.True(SaveManager.Instance.Stage[7].IsClear);
		Assert.True(SaveManager.Instance.Stage[11].IsReleased);
		// No interstitial while the release alert is up.
		Assert.DoesNotContain("interstitial", output + player.Play("alert 0", "wait 1"));
		Assert.False(UIManager.Instance.IsShowAlert);

		// The second clear is the one with the ad popup, and no interstitial follows it.
		player.Play("click Canvas/Clear/Buttons/Close", "click Canvas/Start", "wait 8");
		Assert.True(Game.Shown("Canvas/AdPopup"));
		output = player.Play("click Canvas/AdPopup/Close", "tap", "wait 1");
		Assert.True(Game.Shown("Canvas/Clear"));
		Assert.DoesNotContain("interstitial", output);

		player.Play("click Canvas/Clear/Buttons/Next", "wait 1");
		// Next only records stage 8 in StageNoNext and reloads the game scene.
		Assert.Equal(8, StageManager.StageNoNext);
		Assert.Equal("game", Engine.SceneName);
	}

	[Fact]
	public void TheBackButtonFadesToTheSelectAndLogsARetire()
	{
		var player = Game.Start();
		SaveManager.Instance.Stage[1].IsClear = true;
		// This click turns the sound off, which the Back step below relies on.
		player.Play("click Canvas/Setting/SoundOn");
		player.ToStage(4);
		// With the sound off the game's BGM stops at once.
		var output = player.Play("click Canvas/Back");
		Assert.False(GameObject.Find("SoundManager/bgm").GetComponents<AudioSource>()[(int)SoundManager.Bgm.Game].isPlaying);
		output += player.Play("wait 1");
		Assert.Equal("select", Engine.SceneName);
		// Leaving an uncleared stage with Back logs a Retire event for it.
		Assert.Contains("[analytics] event Retire / Stage4", output);

		player.ToStage(4);
		player.Put(Define.Panel.TurnRight, 2, 2);
		player.RunToClear();
		Assert.DoesNotContain("Retire", player.Play("click Canvas/Back", "wait 1"));
	}

	[Fact]
	public void TheCameraStartsOnTheStageAndPansAndZoomsWithinItsLimits()
	{
		var player = Game.Start();
		player.ToStage(41);
		var camera = Camera.main;
		// Framed between the stage's right end on screen (1, 1) and its left end (1, 6).
		Assert.Equal(-1.75f, camera.transform.localPosition.x, 3);
		Assert.Equal(6.143f, camera.orthographicSize, 3);
		Assert.Equal(CameraMove.ClampPos(camera.transform.localPosition, camera.orthographicSize).ToString(), camera.transform.localPosition.ToString());
		var start = camera.transform.localPosition;

		player.Play("drag 100 0");
		// A drag of +100 in x moves the camera to a smaller x.
		Assert.True(camera.transform.localPosition.x < start.x);
		player.Play("drag 100000 0");
		// A huge drag stops where ClampPos puts a far-left point for the current size.
		Assert.Equal(CameraMove.ClampPos(new Vector3(-1000, 0), camera.orthographicSize).x, camera.transform.localPosition.x, 3);

		player.Play("pinch 0.7");
		Assert.True(camera.orthographicSize > 5);
		// The size is held between 5 and 14: a tiny pinch ratio ends at 14 and a huge one at 5.
		player.Play("pinch 0.01");
		Assert.Equal(14, camera.orthographicSize);
		player.Play("pinch 100");
		Assert.Equal(5, camera.orthographicSize);
	}
}
