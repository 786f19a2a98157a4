/*
 * Keeps a few sketches, picked at random from a fixed pool of eleven, fading on screen. Each one
 * gets a random position inside the camera's view, a rotation and a depth. Update is empty; Draw
 * advances the sketches through doActualUpdate before drawing them, so they only progress while
 * the component is drawn. A new sketch is added after a fixed interval while fewer than
 * MIN_ACTIVE_SKETCHES are active, and finished sketches are dropped from the active list.
 */
using System;
using System.Collections.Generic;
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CloverLibrary.Scenes
{
	public class FadingSketchManager : DrawableGameComponent
	{
		public const int MAX_ACTIVE_SKETCHES = 3;
		public const int MIN_ACTIVE_SKETCHES = 3;

		private List<FadingSketch> activeSketches;
		private List<FadingSketch> allSketches;
		private Camera camera;
		private double elapsedTime;
		private Random randomiser;

		public FadingSketchManager(Game game) :
			base(game)
		{
			camera = (Camera)Game.Services.GetService(typeof(Camera));
			activeSketches = new List<FadingSketch>();
			allSketches = new List<FadingSketch>();
			elapsedTime = 0;
			// Seeded from the current millisecond, so the seed is one of 1000 values.
			randomiser = new Random(DateTime.Now.Millisecond);

			this.allSketches.Add(new FadingSketch(game, "Andala Waterfall Cave"));
			this.allSketches.Add(new FadingSketch(game, "Beach"));
			this.allSketches.Add(new FadingSketch(game, "Church Organ"));
			this.allSketches.Add(new FadingSketch(game, "Drawbridge"));
			this.allSketches.Add(new FadingSketch(game, "Forest"));
			this.allSketches.Add(new FadingSketch(game, "Graves"));
			this.allSketches.Add(new FadingSketch(game, "Ruins"));
			this.allSketches.Add(new FadingSketch(game, "Ruins 2"));
			this.allSketches.Add(new FadingSketch(game, "Ship"));
			this.allSketches.Add(new FadingSketch(game, "Tudor Houses"));
			this.allSketches.Add(new FadingSketch(game, "Village House"));
		}

		public override void Initialize()
		{
			// The camera is fetched again here in case it was not yet registered when the
			// constructor ran; base.Initialize runs LoadContent, which places a sketch with it.
			camera = (Camera)Game.Services.GetService(typeof(Camera));
			base.Initialize();

			foreach (FadingSketch sketch in this.allSketches)
			{
				sketch.Initialize();
			}

			this.addSketch();
		}

		protected override void LoadContent()
		{
			base.LoadContent();
			// Together with the call in Initialize, this leaves two sketches active once start-up
			// completes.
			this.addSketch();
		}

		public override void Update(GameTime gameTime)
		{
		}

		private void doActualUpdate(GameTime gameTime)
		{
			this.elapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;

			// elapsedTime resets only when a sketch is added, so while three are active the timer
			// keeps growing and the next add happens as soon as a slot frees.
			if ((this.activeSketches.Count < MIN_ACTIVE_SKETCHES) && elapsedTime >= FadingSketch.DURATION / MAX_ACTIVE_SKETCHES)
			{
					this.addSketch();
					elapsedTime = 0;
			}

			// Iterates a copy so that finished sketches can be removed from activeSketches during
			// the loop.
			foreach (FadingSketch sketch in new List<FadingSketch>(this.activeSketches))
			{
				sketch.Update(gameTime);
				if (sketch.isFinished())
				{
					this.activeSketches.Remove(sketch);
				}
			}
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
			
			this.doActualUpdate(gameTime);
			foreach (FadingSketch sketch in this.activeSketches)
			{
				sketch.Draw(gameTime);
			}
		}

		public void addSketch()
		{
			FadingSketch sketch = this.getSketch();
			this.setRandomProperties(sketch);
			this.activeSketches.Add(sketch);
		}

		private FadingSketch getSketch()
		{
			FadingSketch sketch = null;
			bool found = false;
			// Keeps drawing random indices until it finds a sketch that is idle or finished and
			// not already active; if no such sketch exists, this loop never ends.
			while (!found)
			{
				int sketchIndex = this.randomiser.Next(this.allSketches.Count);
				sketch = allSketches[sketchIndex];
				if (!sketch.isStarted() || sketch.isStarted() && sketch.isFinished())
				{
					if (!this.activeSketches.Contains(sketch))
					{
						found = true;
					}
				}
			}

			return sketch;
		}

		private void setRandomProperties(FadingSketch sketch)
		{
			// Random.Next excludes its upper bound, so x lies in [Left, Right) and y in [Top,
			// Bottom).
			int x = this.randomiser.Next(this.camera.getViewableArea().Left, camera.getViewableArea().Right);
			int y = this.randomiser.Next(this.camera.getViewableArea().Top, camera.getViewableArea().Bottom);
			Vector2 position = new Vector2(x, y);

			// A whole-degree tilt from 0 to 44, negated and converted to radians; the depth lies
			// in [0, 1).
			float rotation = -MathHelper.ToRadians(this.randomiser.Next(0, 45));
			float depth = (float)this.randomiser.NextDouble();

			sketch.reset(position, rotation, depth);
		}
	}
}
