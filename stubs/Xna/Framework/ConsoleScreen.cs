// Stand-in for XNA 3.1: not an XNA type. The console that takes the place of the game window.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Standard output as the stand-in's screen: printed frames and sounds share one lock so their lines never interleave.
	/// </summary>
	internal static class ConsoleScreen
	{
		/// <summary>Held around every write to standard output.</summary>
		internal static readonly object Lock = new object();

		/// <summary>Writes the text under the lock and flushes it at once.</summary>
		internal static void write(string text)
		{
			lock (Lock)
			{
				Console.Out.Write(text);
				Console.Out.Flush();
			}
		}
	}
}
