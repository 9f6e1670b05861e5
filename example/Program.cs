// The start: does the host's part for the game's scripts. It loads "Boot", runs frames at 60 a
// second and reads one command a line from standard input (wait S, tap [X Y], drag DX, click NAME,
// key Escape, look) until the input ends or the game quits. The save file goes to --data DIR
// (default: a folder in the system's temp directory); --seed N makes a run repeatable.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
	static class Program
	{
		static int Main(string[] args)
		{
			string data = Path.Combine(Path.GetTempPath(), "tg-example");
			int seed = Environment.TickCount;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--data") data = args[i + 1];
				if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
			}
			UnityEngine.Random.InitState(seed);
			Player.Start(data);
			string line;
			while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0) continue;
				Console.WriteLine("> " + line.Trim());
				try
				{
					if (!Player.Command(line)) Console.WriteLine("commands: wait S | tap [X Y] | drag DX | click NAME | key Escape | look");
				}
				catch (FormatException) { Console.WriteLine("a number was expected"); }
				catch (ArgumentException) { Console.WriteLine("unknown key"); }
			}
			return 0;
		}
	}
}
