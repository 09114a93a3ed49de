// Drives the game through the host as a player would: the host's own scene builders and commands, with
// the app's data in a fresh folder for each start.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static readonly string Data = Path.Combine(Path.GetTempPath(), "magiccube-tests-" + Environment.ProcessId);

	static Game()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Data);
		Environment.SetEnvironmentVariable("NCMB_DATA_DIR", Data);
	}

	/// <summary>A new install: no save file, a new store; the app starts at its title.</summary>
	public static Player Start() { return Start(out _); }

	public static Player Start(out string output)
	{
		if (Directory.Exists(Data)) Directory.Delete(Data, true);
		Directory.CreateDirectory(Data);
		// A new process: the game's static state starts over.
		typeof(Cube).GetField("_IntervalAd", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 2);
		StageManager.StageNoNext = -1;
		AdInterstitial.IsDisable = false;
		return Run(() => new Player(), out output);
	}

	/// <summary>From the title to stage n through the stage select, past the gimmick popup and the loading screen.</summary>
	public static string ToStage(this Player player, int n)
	{
		SaveManager.Instance.Stage[1].IsClear = true;
		SaveManager.Instance.Stage[n].IsReleased = true;
		var output = player.Play("tap", "wait 1.5", "click " + StageButton(n), "click Canvas/SelectPopup/Yes", "wait 1");
		if (Array.IndexOf(Define.GimmickTutorialStageNo, n) >= 0) output += player.Play("click GimmickTutorial/UI/Close");
		return output + player.Play("wait 2.1", "click Canvas/Loading/Play", "wait 1");
	}

	public static string StageButton(int n)
	{
		return string.Format("Canvas/Scroll/Content/Group{0}/StageSelectButton(Clone)[{1}]/{2}", (n - 1) / 10, (n - 1) % 10,
			SaveManager.Instance.Stage[n].IsClear ? "open" : "close");
	}

	/// <summary>Picks a panel from the bar unless it is still picked, taps the cell and, for panels with a direction, the arrow that way.</summary>
	public static string Put(this Player player, Define.Panel panel, int x, int y, Define.Direction dir = Define.Direction.Max)
	{
		var output = PanelManager.Instance.IndexSelected == (int)panel ? "" : player.Play("click Canvas/Panel/Panel" + (int)panel);
		output += player.Play(string.Format("tap {0} {1}", x, y));
		if (dir == Define.Direction.Max) return output;
		int[] dx = { 0, 1, 0, -1 }, dy = { 1, 0, -1, 0 };
		return output + player.Play(string.Format("tap {0} {1}", x + dx[(int)dir], y + dy[(int)dir]));
	}

	/// <summary>Starts the cube and lets it run to the goal's clear animation, then taps it away.</summary>
	public static string RunToClear(this Player player, float seconds = 8)
	{
		return player.Play("click Canvas/Start", "wait " + seconds, "tap", "wait 0.5");
	}

	public static int Count(Define.Panel panel) { return PanelManager.Instance.Panel[(int)panel].num; }

	public static Define.Gimmick At(int x, int y) { return StageManager.Instance.GetGimmick(new Position(x, y)); }

	public static bool Shown(string path)
	{
		var go = Player.Resolve(path);
		return go != null && go.activeInHierarchy;
	}

	public static string Play(this Player player, params string[] commands)
	{
		return Output(() =>
		{
			foreach (var c in commands) player.Do(c);
		});
	}

	/// <summary>What the game and the stand-ins print while the action runs.</summary>
	public static string Output(Action act)
	{
		Run(() =>
		{
			act();
			return null;
		}, out var output);
		return output;
	}

	static Player Run(Func<Player> act, out string output)
	{
		var old = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		try { return act(); }
		finally
		{
			Console.SetOut(old);
			output = sw.ToString();
		}
	}

	public static string DataFile(string name) { return Path.Combine(Data, name); }
}
