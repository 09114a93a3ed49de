// The start: builds the init scene as the phone's engine would, then reads the player's commands, one a line.
using System;

public static class Program
{
	public static void Main()
	{
		var player = new Player();
		Console.WriteLine("MagicCube host: tap, tap X Y, click PATH, drop PATH X Y, drag DX DY, pinch F, wait S, alert N, focus, push TEXT, screen, quit");
		string line;
		while (!player.Quit && (line = Console.ReadLine()) != null)
		{
			player.Do(line);
		}
	}
}
