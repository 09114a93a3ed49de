// Drives the game through the host as a player would: the host's own scene builders and commands, with
// the app's data in a fresh folder for each start.
using System;
using System.IO;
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
		StageManager.StageNoNext = -1;
		return Run(() => new Player(), out output);
	}

	public static string Play(this Player player, params string[] commands)
	{
		Run(() =>
		{
			foreach (var c in commands) player.Do(c);
			return player;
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
