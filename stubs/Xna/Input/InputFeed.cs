// Stand-in for XNA 3.1: not an XNA type; it plays the input script that feeds Keyboard and GamePad.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Input
{
	/// <summary>
	/// Plays the script read from standard input, one line after another: <c>&lt;Keys name&gt; [ms]</c> holds
	/// a key and <c>pad &lt;Buttons name&gt; [ms]</c> a button of pad One (100 ms by default), <c>wait &lt;ms&gt;</c>
	/// pauses, <c>signout</c> signs the gamer out, <c>cancel signin</c> and <c>cancel storage</c> have the player
	/// close the next sign-in or storage selector without choosing; other lines are ignored. Each hold is
	/// followed by 50 ms released, and a hold or that gap lasts until the game has read the key's or pad's
	/// state at least once, so a slow frame loses no press. The script moves on when the game reads the state
	/// or asks whether it has <see cref="Ended"/>, on the game's own thread, which is where the sign-out event
	/// is raised.
	/// </summary>
	internal static class InputFeed
	{
		private const int DEFAULT_HOLD = 100;
		private const int GAP = 50;

		private static readonly object gate = new object();
		private static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		private static readonly Stopwatch clock = Stopwatch.StartNew();
		/// <summary>The standard input being read; a new one (Console.SetIn) is read from its start.</summary>
		private static TextReader source;
		private static bool inputEnded;
		private static Keys[] keys = new Keys[0];
		private static Buttons buttons;
		private static bool holding;
		/// <summary>When the current hold, gap or wait ends; -1 when there is none.</summary>
		private static long until = -1;
		/// <summary>Whether the current hold or gap has been read by the game.</summary>
		private static bool seen;

		/// <summary>Starts reading standard input on a background thread, unless it is being read already.</summary>
		internal static void start()
		{
			lock (gate)
			{
				if (source == Console.In)
					return;
				TextReader reader = source = Console.In;
				inputEnded = false;
				new Thread(() =>
				{
					string line;
					while ((line = reader.ReadLine()) != null)
						lines.Enqueue(line);
					lock (gate)
					{
						inputEnded |= source == reader;
					}
				}) { IsBackground = true, Name = "InputFeed" }.Start();
			}
		}

		/// <summary>Whether the input has ended and every hold and wait in it has elapsed.</summary>
		internal static bool Ended
		{
			get
			{
				advance();
				lock (gate)
				{
					return inputEnded && until < 0 && lines.IsEmpty;
				}
			}
		}

		internal static KeyboardState keyboard()
		{
			advance();
			lock (gate)
			{
				seen |= !holding || keys.Length > 0;
				return new KeyboardState(keys);
			}
		}

		internal static GamePadState pad(PlayerIndex index)
		{
			advance();
			lock (gate)
			{
				if (index != PlayerIndex.One)
					return new GamePadState(false, 0);
				seen |= !holding || buttons != 0;
				return new GamePadState(true, buttons);
			}
		}

		/// <summary>
		/// Ends what is over (a hold then starts its gap) and runs the next lines while nothing lasts; a
		/// sign-out is raised outside the lock, before the line after it is taken.
		/// </summary>
		private static void advance()
		{
			bool signOut = false;
			lock (gate)
			{
				string line;
				while (!signOut && (until < 0 || seen && clock.ElapsedMilliseconds >= until))
				{
					if (holding)
					{
						holding = false;
						keys = new Keys[0];
						buttons = 0;
						begin(GAP, false);
					}
					else if (lines.TryDequeue(out line))
					{
						until = -1;
						signOut = run(line);
					}
					else
					{
						until = -1;
						break;
					}
				}
			}
			if (signOut)
				SignedInGamer.signOut();
		}

		/// <summary>Starts the line's hold or wait; returns whether the line is a sign-out.</summary>
		private static bool run(string line)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int at = w.Length > 0 && w[0] == "pad" ? 1 : 0;
			int ms = DEFAULT_HOLD;
			Keys key;
			Buttons button;
			if (w.Length == 1 && w[0] == "signout")
				return true;
			if (w.Length == 2 && w[0] == "wait" && int.TryParse(w[1], out ms))
				begin(ms, true);
			else if (w.Length == 2 && w[0] == "cancel")
			{
				Guide.cancelSignIn |= w[1] == "signin";
				Guide.cancelStorage |= w[1] == "storage";
			}
			else if (w.Length == at + 1 || w.Length == at + 2 && int.TryParse(w[at + 1], out ms))
			{
				if (at == 1 && name(w[1], out button))
					buttons = button;
				else if (at == 0 && name(w[0], out key))
					keys = new Keys[] { key };
				else
					return false;
				holding = true;
				begin(ms, false);
			}
			return false;
		}

		private static void begin(int ms, bool alreadySeen)
		{
			until = clock.ElapsedMilliseconds + ms;
			seen = alreadySeen;
		}

		/// <summary>Parses an enum value by its exact name.</summary>
		private static bool name<T>(string word, out T value) where T : struct, Enum
		{
			return Enum.TryParse(word, out value) && char.IsLetter(word[0]) && Enum.IsDefined(value);
		}
	}
}
