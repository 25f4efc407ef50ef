// The program's start: `Player [--data DIR] [--server URL] [--seed N] [--world W --level L] [SCENE]`, then one command a line from standard input.
using System;

namespace Player
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string data = null, server = null, scene = "MenuNew";
			int seed = 0;
			int? world = null, level = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data") data = args[++i];
				else if (args[i] == "--server") server = args[++i];
				else if (args[i] == "--seed") seed = int.Parse(args[++i]);
				else if (args[i] == "--world") world = int.Parse(args[++i]);
				else if (args[i] == "--level") level = int.Parse(args[++i]);
				else scene = args[i];
			}
			using (var runner = new Runner(data, server, seed) { world = world, level = level })
			{
				Console.Write(runner.Start(scene));
				string line;
				while (!runner.quit && (line = Console.ReadLine()) != null)
				{
					Console.Write(runner.Do(line));
					Console.Out.Flush();
				}
			}
		}
	}
}
