using System;
using System.IO;

namespace Host
{
	/// <summary>The start: plays the Unity player's part, then reads typed commands from standard input or a script file.</summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			Game.Configure(string.IsNullOrEmpty(dataDir) ? Path.Combine(Directory.GetCurrentDirectory(), "host-data") : dataDir);
			Game.Boot();
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			Commands.Run(input, Console.Out);
			return 0;
		}
	}
}
