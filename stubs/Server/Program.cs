// Stands in for the game's web server: `--port N --root DIR`, 127.0.0.1 only.
using System;
using System.Threading;

namespace Server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 0;
			string root = ".";
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--port") port = int.Parse(args[++i]);
				else if (args[i] == "--root") root = args[++i];
			}
			Host host = new Host();
			Console.WriteLine("listening on " + host.Start(port, root));
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			quit.WaitOne();
			host.Stop();
		}
	}
}
