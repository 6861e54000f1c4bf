using System;

namespace Host
{
	/// <summary>
	/// The start. Does the engine's and the player's part: runs frames, creates the content of the
	/// scenes the game asks for and feeds standard input to the game's console.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.WriteLine("Host: the boot path is not in the build yet.");
			return 0;
		}
	}
}
