using System;

namespace Host
{
	/// <summary>
	/// The start. Boots the game through its splash and boot sequence to the main menu, then reads
	/// standard input: each line goes to the game (see <see cref="GameHost.Enter"/>), and after each
	/// line the frames run until the game settles. Ends on the game's quit or at end of input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			var host = new GameHost(Console.Out);
			host.Boot();
			string line;
			while (!host.HasQuit && (line = Console.ReadLine()) != null)
			{
				host.Enter(line);
			}
			return 0;
		}
	}
}
