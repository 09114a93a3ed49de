/*
 * Plays stages through the Game helpers and checks each floor gimmick and panel by its outcome. A
 * test starts a fresh install, goes to a stage, places panels by tapping cells, starts the cube,
 * and then reads whether the Clear or Failed canvas is shown, or which gimmick a cell holds.
 * Several tests let a first run fail, close Failed, add one panel and then run to a clear, so one
 * stage shows both outcomes. The game's state is static and shared, so each test begins with
 * Game.Start.
 */
using UnityEngine;
using Xunit;

/// <summary>Each gimmick the cube meets, and each way it fails.</summary>
public class CubeTests
{
	static bool Failed { get { return Game.Shown("Canvas/Failed"); } }
	static bool Cleared { get { return Game.Shown("Canvas/Clear"); } }

	[Fact]
	public void AConveyorSlidesTheCubeWithoutTurningIt()
	{
		var player = Game.Start();
		player.ToStage(2);
		player.Put(Define.Panel.Conveyor, 2, 3, Define.Direction.Right);
		player.RunToClear();
		Assert.True(Cleared);
	}

	[Fact]
	public void WarpsNeedAPartner()
	{
		var player = Game.Start();
		player.ToStage(7);
		player.Put(Define.Panel.Warp, 2, 2);
		player.Play("click Canvas/Start", "wait 4");
		Assert.True(Failed);

		player.Play("click Canvas/Failed/Close");
		player.Put(Define.Panel.Warp, 6, 6);
		player.RunToClear();
		Assert.True(Cleared);
	}

	[Fact]
	public void ATransparentFloorAppearsOnlyOnceAGhostHasPressedTheOtherSwitch()
	{
		var player = Game.Start();
		player.ToStage(9);
		player.Play("click Canvas/Start", "wait 4");
		Assert.True(Failed);
		Assert.Equal(Define.Gimmick.Transparent, Game.At(2, 5));

		player.Play("click Canvas/Failed/Close");
		player.Put(Define.Panel.Ghost, 2, 2, Define.Direction.Right);
		player.RunToClear();
		Assert.True(Cleared);
		Assert.Equal(Define.Gimmick.Normal, Game.At(2, 5));
	}

	[Fact]
	public void AStampGoalNeedsAllSixFacesStamped()
	{
		var player = Game.Start();
		player.ToStage(41);
		foreach (var y in new[] { 2, 3, 4, 5 }) player.Put(Define.Panel.Stamp, 1, y);
		player.Put(Define.Panel.Arrow, 1, 6, Define.Direction.Right);
		player.Put(Define.Panel.Stamp, 2, 6);
		player.Play("click Canvas/Start", "wait 12");
		Assert.True(Failed);

		player.Play("click Canvas/Failed/Close");
		player.Put(Define.Panel.Stamp, 4, 6);
		// The longer stamping route gets 14 seconds instead of the default 8.
		player.RunToClear(14);
		Assert.True(Cleared);
	}

	[Fact]
	public void AFallFloorDropsAfterUseAndAPanelOnItStandsInOnce()
	{
		var player = Game.Start();
		player.ToStage(10);
		player.Play("click Canvas/Start", "wait 2.5");
		// After 2.5 seconds the fall floor at (2, 2) has dropped to None; Stop puts it back as
		// Fall.
		Assert.Equal(Define.Gimmick.None, Game.At(2, 2));

		player.Play("click Canvas/Stop");
		Assert.Equal(Define.Gimmick.Fall, Game.At(2, 2));
		player.Put(Define.Panel.Arrow, 2, 2, Define.Direction.Up);
		player.Play("click Canvas/Start", "wait 2.5");
		// With an arrow panel on it, the same floor is still Fall after a run of the same length.
		Assert.Equal(Define.Gimmick.Fall, Game.At(2, 2));
		player.Play("tap", "wait 4", "tap", "wait 0.5");
		Assert.True(Cleared);
	}

	[Fact]
	public void ABombCubeFailsWhenItsBombFaceLands()
	{
		var player = Game.Start();
		player.ToStage(47);
		Assert.True(StageManager.Instance.IsBombCube);
		player.RunToClear();
		Assert.True(Cleared);

		player.Play("click Canvas/Clear/Buttons/Close");
		player.Put(Define.Panel.Arrow, 2, 2, Define.Direction.Left);
		player.Play("click Canvas/Start", "wait 3");
		Assert.True(Failed);
		// The failed bomb cube is removed, so no object tagged Cube remains.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Cube"));
	}
}
