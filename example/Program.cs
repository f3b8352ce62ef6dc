// Starts the game in the host and carries out a player's commands, one a line, from standard input.
// The save data lives in the folder given as the first argument (default: game-save in the temp folder).
using System;
using System.IO;

static class Program
{
	static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-save"));
		Console.Write(Host.Execute("look"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.Write(Host.Execute(line));
			if (line.Trim() == "quit") return;
		}
	}
}
