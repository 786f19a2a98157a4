using System;
using System.Collections;
using System.IO;
using System.Reflection;
using CloverLibrary.Common;
using CloverLibrary.Save;
using CommonLibrary;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Clover.Tests
{
	/// <summary>
	/// Runs the game in this process as Program.Main does, fed an input script (the stand-in's standard input),
	/// and returns what it printed: its frames and sounds.
	/// </summary>
	internal static class GameRun
	{
		/// <summary>Enter at the title, Enter at the language select of a first start (English), then the wait through the 16 s splash.</summary>
		internal const string TO_START_MENU = "wait 1000\nEnter\nwait 2000\nEnter\nwait 20000\n";

		/// <summary>Calls its action every update.</summary>
		private sealed class Probe : GameComponent
		{
			private readonly Action<CloverGame, int> each;
			private int frame;

			internal Probe(CloverGame game, Action<CloverGame, int> each) : base(game)
			{
				this.each = each;
			}

			public override void Update(GameTime gameTime)
			{
				each((CloverGame)Game, ++frame);
			}
		}

		/// <summary>
		/// Forgets what the last game left in this process, as a new process starts without it: the shared
		/// instances (made again on first use), the newspapers and art unlocked, the indexed objects, the
		/// primary controller and preferred control scheme, the loading screens' flame (which draws with its
		/// game's sprite batch), the signed-in gamer and the sign-out handlers of the games before.
		/// </summary>
		private static void forgetLastGame()
		{
			const BindingFlags SHARED = BindingFlags.Static | BindingFlags.NonPublic;
			foreach (Type type in new[] { typeof(SceneManager), typeof(MapManager), typeof(Settings), typeof(XACTSoundManager) })
				type.GetField("instance", SHARED).SetValue(null, null);
			typeof(SaveManagerAbstract).GetField("instance", SHARED).SetValue(null, new SaveManager360());
			foreach (Type type in new[] { typeof(NewspaperUnlockProgress), typeof(ArtUnlockProgress) })
				type.GetField("instance", SHARED).SetValue(null, Activator.CreateInstance(type, true));
			typeof(ControllerChange).GetField("primaryIndexSet", SHARED).SetValue(null, false);
			ControlScheme.setPreferredScheme(null);
			((IDictionary)typeof(ObjectIndex).GetField("objects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ObjectIndex.getInstance())).Clear();
			GenericLoadingScene.flameCreator = null;
			Array.Clear((Array)typeof(SignedInGamerCollection).GetField("gamers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Gamer.SignedInGamers));
			typeof(SignedInGamer).GetField("SignedOut", SHARED).SetValue(null, null);
		}

		/// <summary>A new folder that does not exist yet, to stand for a storage device.</summary>
		internal static string newStorage()
		{
			return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "clover-" + Guid.NewGuid());
		}

		/// <summary>
		/// Runs a CloverGame until its input ends or it exits, with XNA_STORAGE set to <paramref name="storage"/>
		/// (a new folder, removed afterwards, if null); <paramref name="each"/>, if given, is called every update
		/// with the frame number.
		/// </summary>
		internal static string run(string script, string storage = null, Action<CloverGame, int> each = null)
		{
			forgetLastGame();
			string device = storage ?? newStorage();
			Environment.SetEnvironmentVariable("XNA_STORAGE", device);
			TextWriter stdout = Console.Out;
			StringWriter screen = new StringWriter();
			Console.SetOut(screen);
			Console.SetIn(new StringReader(script));
			try
			{
				using (CloverGame game = new CloverGame())
				{
					if (each != null)
						game.Components.Add(new Probe(game, each));
					game.Run();
				}
			}
			finally
			{
				Console.SetOut(stdout);
				if (storage == null && Directory.Exists(device))
					Directory.Delete(device, true);
			}
			return screen.ToString();
		}
	}
}
