// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Game.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Game root. Run initializes, then ticks about 60 times a second (Update, then Draw) until Exit or the end of
	/// standard input; after each frame whose text differs from the last printed, it prints "--- frame N" and the text.
	/// </summary>
	public class Game : IDisposable
	{
		/// <summary>Time between ticks, and each tick's elapsed time under IsFixedTimeStep.</summary>
		private static readonly TimeSpan step = TimeSpan.FromTicks(166667);

		internal GraphicsDeviceManager graphicsManager;
		private readonly List<IGameComponent> notYetInitialized = new List<IGameComponent>();
		private bool inRun;
		private bool exiting;
		private bool contentLoaded;

		public Game()
		{
			Services = new GameServiceContainer();
			Components = new GameComponentCollection(this);
			Content = new ContentManager(Services);
			Window = new GameWindow(this);
			IsFixedTimeStep = true;
		}

		public GameServiceContainer Services { get; private set; }

		public GameComponentCollection Components { get; private set; }

		public ContentManager Content { get; private set; }

		public GameWindow Window { get; private set; }

		/// <summary>The device of the game's GraphicsDeviceManager, or null when it has none.</summary>
		public GraphicsDevice GraphicsDevice
		{
			get { return graphicsManager == null ? null : graphicsManager.GraphicsDevice; }
		}

		/// <summary>True: each tick lasts 1/60 s of game time. False: each tick's elapsed time is the real time since the previous tick.</summary>
		public bool IsFixedTimeStep { get; set; }

		/// <summary>The stand-in's window always has the focus.</summary>
		public bool IsActive
		{
			get { return true; }
		}

		/// <summary>
		/// Sizes the back buffer, calls Initialize, starts reading input, then ticks until Exit is called.
		/// </summary>
		public void Run()
		{
			if (graphicsManager != null)
				graphicsManager.ApplyChanges();
			Initialize();
			inRun = true;
			Input.InputFeed.start();
			Stopwatch clock = Stopwatch.StartNew();
			TimeSpan last = TimeSpan.Zero, total = TimeSpan.Zero, next = TimeSpan.Zero;
			string shown = "";
			int frame = 0;
			try
			{
				while (!exiting)
				{
					TimeSpan now = clock.Elapsed;
					TimeSpan elapsed = IsFixedTimeStep ? step : now - last;
					last = now;
					total += elapsed;
					GameTime gameTime = new GameTime(now, elapsed, total, elapsed);
					Update(gameTime);
					if (exiting)
						break;
					GraphicsDevice device = GraphicsDevice;
					if (device != null)
						device.backBuffer.clear();
					Draw(gameTime);
					frame++;
					if (device != null)
						shown = show(device.backBuffer.Text, frame, shown);
					if (Input.InputFeed.Ended)
						Exit();
					next += step;
					TimeSpan wait = next - clock.Elapsed;
					if (wait > TimeSpan.Zero)
						Thread.Sleep(wait);
					else
						next = clock.Elapsed;
				}
			}
			finally
			{
				inRun = false;
			}
		}

		/// <summary>
		/// Prints the frame's text unless it is what was last printed; returns the text now on screen.
		/// </summary>
		private static string show(List<string> text, int frame, string shown)
		{
			string joined = string.Join("\n", text).Replace("\r", "");
			if (joined != shown)
			{
				StringBuilder output = new StringBuilder("--- frame ").Append(frame).AppendLine();
				foreach (string line in text.SelectMany(s => s.Replace("\r", "").Split('\n')))
					output.AppendLine(line);
				ConsoleScreen.write(output.ToString());
			}
			return joined;
		}

		/// <summary>Ends Run's loop after the current tick.</summary>
		public void Exit()
		{
			exiting = true;
		}

		/// <summary>Unloads the content, as XNA does when the game's device goes.</summary>
		public void Dispose()
		{
			if (contentLoaded)
			{
				contentLoaded = false;
				Content.Unload();
				UnloadContent();
			}
		}

		/// <summary>
		/// A component added before Run is initialized by Initialize; one added while running is initialized at once.
		/// </summary>
		internal void componentAdded(IGameComponent component)
		{
			if (inRun)
				component.Initialize();
			else
				notYetInitialized.Add(component);
		}

		/// <summary>Initializes the components added so far (and any they add), then calls LoadContent.</summary>
		protected virtual void Initialize()
		{
			while (notYetInitialized.Count != 0)
			{
				IGameComponent component = notYetInitialized[0];
				notYetInitialized.RemoveAt(0);
				component.Initialize();
			}
			contentLoaded = true;
			LoadContent();
		}

		protected virtual void LoadContent()
		{
		}

		protected virtual void UnloadContent()
		{
		}

		/// <summary>Updates the enabled components by UpdateOrder, ties in the order added.</summary>
		protected virtual void Update(GameTime gameTime)
		{
			foreach (GameComponent component in Components.OfType<GameComponent>().OrderBy(c => c.UpdateOrder).ToList())
			{
				if (component.Enabled)
					component.Update(gameTime);
			}
		}

		/// <summary>Draws the visible components by DrawOrder, ties in the order added.</summary>
		protected virtual void Draw(GameTime gameTime)
		{
			foreach (DrawableGameComponent component in Components.OfType<DrawableGameComponent>().OrderBy(c => c.DrawOrder).ToList())
			{
				if (component.Visible)
					component.Draw(gameTime);
			}
		}
	}
}
