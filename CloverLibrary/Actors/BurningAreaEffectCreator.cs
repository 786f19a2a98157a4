using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System;
using CommonLibrary.common;
using CommonLibrary.actors;
using CommonLibrary.behaviours;
namespace CloverLibrary.Actors
{
	/// <summary>
	/// Reads the actor fields first, then five ints in a fixed order that must match the writer.
	/// </summary>
	public class BurningAreaEffectCreatorContentReader : ContentTypeReader<BurningAreaEffectCreator>
	{
		/// <summary>
		/// Reads a BurningAreaEffectCreator from the content stream.
		/// </summary>
		/// <param name="input"></param>
		/// <param name="existingInstance"></param>
		/// <returns>The populated BurningAreaEffectCreator</returns>
		protected override BurningAreaEffectCreator Read(ContentReader input, BurningAreaEffectCreator existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new BurningAreaEffectCreator();
			}

			ActorContentReader.populateInstance (input, existingInstance);

			// CreateNewFlameEvery and Duration are used as milliseconds; CreateNewFlameEvery is
			// also a divisor in Update.
			existingInstance.CreateNewFlameEvery    = input.ReadInt32();
			existingInstance.Duration               = input.ReadInt32();
			existingInstance.InitialFires               = input.ReadInt32();
			existingInstance.Width            = input.ReadInt32();
			existingInstance.Height            = input.ReadInt32();
			return existingInstance;
		}
	}

	/// <summary>
	/// Creates burning flames with smoke across an area
	/// </summary>
	public class BurningAreaEffectCreator : LargeFlameEffectCreator
	{
		#region Properties

		/// <see cref="ContentReader.ReadInt32()"/>
		/// <see cref="IActor.Position"/>
		public int CreateNewFlameEvery { get; set; }

		/// <see cref="ContentReader.ReadInt32()"/>
		/// <see cref="IActor.Position"/>
		public int Duration { get; set; }

		/// <see cref="ContentReader.ReadInt32()"/>
		/// <see cref="IActor.Position"/>
		public int InitialFires { get; set; }

		/// <see cref="ContentReader.ReadInt32()"/>
		/// <see cref="IActor.Position"/>
		public int Width { get; set; }

		/// <see cref="ContentReader.ReadInt32()"/>
		/// <see cref="IActor.Position"/>
		public int Height { get; set; }
		#endregion

		/// <summary>
		/// Elapsed time since last flame
		/// </summary>
		private double elapsedTimeSinceLastFlame;

		/// <summary>
		/// Elapsed time total
		/// </summary>
		private double elapsedTimeTotal;

		/// <summary>
		/// The rectangle around which to parallax
		/// </summary>
		private Rectangle fixedBounds;

		/// <summary>
		/// The last sprite we created and will be scaling up until it's 100%
		/// </summary>
		private EffectSprite lastSprite;

		/// <summary>
		/// The last position of the sprite above
		/// </summary>
		private Vector2 lastSpriteOriginalPosition;

		/// <summary>
		/// For randomising the position of fires since we have no coded
		/// system for other types of area positions yet. The fires need to be 
		/// re-randomised constantly since the bounds (but not position) change as the
		/// bottle is created
		/// </summary>
		private readonly Random randomiser;

		/// <summary>
		/// Effect creators for the smoke that comes along with each fire
		/// </summary>
		private List<SpotEffectCreator> smokeCreators;

		#region Initialisation
		/// <summary>
		/// Initialises a new BurningAreaEffectCreator object.
		/// </summary>
		public BurningAreaEffectCreator()
			:base()
		{
		 // Each creator has its own Random, and new Random() is seeded from the clock, so two
		 // creators made at the same moment can place their fires the same way.
		 this.randomiser = new Random();
		 this.smokeCreators = new List<SpotEffectCreator>();
		 }

		/// <see cref="SpotEffectCreator.initialize"/>
		/// <see cref="EffectSprite.getParallaxBounds"/>
		public override void initialize(Game game)
		{
			base.initialize(game);
			// The parallax bounds are fixed at initialize from Position, padded by 90 on the width
			// and 240 on the height; for 100 by 50 that gives 190 by 290.
			this.fixedBounds = new Rectangle((int)this.Position.X, (int)this.Position.Y, this.Width + 30 + 60, this.Height + 180 + 60);
		}
		#endregion

		#region Updating

		/// <see cref="ActorContentReader.populateInstance"/>
		/// <see cref="SpotEffectCreator.Update"/>
		/// <see cref="MaintainedParticle.createNextParticle"/>
		/// <see cref="GenericParticle.createParticle"/>
		public override void Update(GameTime gameTime)
		{
		 // Add our initial fires
		 this.addInitialFires();

			// Increment
			this.elapsedTimeSinceLastFlame += gameTime.ElapsedGameTime.TotalMilliseconds;
			// The total only becomes positive here, after addInitialFires has run, so the initial
			// fires are added on the first update only.
			this.elapsedTimeTotal += gameTime.ElapsedGameTime.TotalMilliseconds;

			// Scale the last created sprite up slowly
			if (this.lastSprite != null)
			{
				// The newest flame grows from 0 to 1 over one creation interval; 250 ms into a 500
				// ms interval gives a scale of 0.5.
				this.lastSprite.Scale = MathHelper.Clamp((float)this.elapsedTimeSinceLastFlame / (float)this.CreateNewFlameEvery, 0f, 1f);
				// The position is offset so the flame grows from its bottom centre; at scale 0.5
				// it shifts right by a quarter of the width and down by half the height.
				this.lastSprite.Position = new Vector2(lastSpriteOriginalPosition.X + ((this.getFlameWidth() / 2) - (this.getFlameWidth() * this.lastSprite.Scale / 2)), lastSpriteOriginalPosition.Y + this.getFlameHeight() - (this.getFlameHeight() * this.lastSprite.Scale));
			}

			// Update our smoke creators
			for (int loop = 0; loop < this.smokeCreators.Count; loop++)
			{
				// Each fire keeps its own smoke creator, which is updated here because nothing
				// else updates it.
				this.smokeCreators[loop].Update(gameTime);
			}

			// The base update runs last, so a sprite it adds this frame starts scaling on the next
			// update.
			base.Update(gameTime);
		}

		/// <summary>
		/// Don't run it's normal checks.
		/// </summary>
		protected override void correctFlamePositions(){}

		/// <summary>
		/// Add any initial fires. These burst into the first flame, will scale up to 1
		/// scale and will be smoking.
		/// </summary>
		private void addInitialFires(){
			// First update and there's a first flame so add initial fires
			if (this.elapsedTimeTotal <= 0)
			{
				// Each initial fire goes through doAfterAddSprite, so it also gets smoke and is
				// counted against the creation timer.
				for (int loop = 0; loop < this.InitialFires; loop++)
				{
					this.addSprite();
					this.doAfterAddSprite();
					// Initial fires skip the grow-in and appear at full size.
					this.lastSprite.Scale = 1f;
				}
				// None of them is the newest flame that Update grows in.
				this.lastSprite = null;
			}
			}

		/// <see cref="EffectSprite.Draw"/>
		/// <see cref="MaintainedParticle.ParticlesPerCreate"/>
		/// <see cref="EffectCreator.ParticlesPerCreate"/>
		/// <see cref="GenericParticle.Lifetime.Maximum"/>
		public override void Draw(GameTime gameTime)
		{
			// Draw our smoke creators
			for (int loop = 0; loop < this.smokeCreators.Count; loop++)
			{
				// Smoke is drawn before the flames so the flames sit on top of it.
				this.smokeCreators[loop].Draw(gameTime);
			}

			base.Draw(gameTime);
		}

		/// <summary>
		/// Override in children to decide if the sprite should be added or not on update.
		/// </summary>
		/// <returns>True if sprite should be added, else false</returns>
		protected override bool shouldAddSprite()
		{
		// New flames are added only within Duration and once more than one interval has built up.
		return this.elapsedTimeTotal < this.Duration &&
			this.elapsedTimeSinceLastFlame > this.CreateNewFlameEvery;
		}
		#endregion

		/// <summary>
		/// Handle stuff after adding a sprite
		/// </summary>
		protected override void doAfterAddSprite()
		{
			// This is our new last sprite
			this.lastSprite = this.activeSprites[this.activeSprites.Count - 1];
			// The position is recorded before any scaling moves it, so the grow-in is always
			// measured from where the flame was placed.
			this.lastSpriteOriginalPosition = this.lastSprite.Position;

			// Decrement by creation rate to be more accurate roughly
			this.elapsedTimeSinceLastFlame -= this.CreateNewFlameEvery;

			// The interval is taken away rather than the timer cleared, so any time left over
			// carries into the next flame; each initial fire also makes the timer negative.
			base.doAfterAddSprite();

			// Create a smoke particle above the bottle		
			CloudEffectCreator cloud = new CloudEffectCreator();
			// The smoke count in the identifier keeps each smoke creator's name unique within this
			// creator.
			cloud.Identifier         = this.Identifier + " Smoke " + this.smokeCreators.Count;
			// The cloud only needs to stay where it is placed, so it gets an Inert behaviour.
			cloud.Behaviour          = new Inert();
			cloud.ParallaxDepth    = this.ParallaxDepth;
			// The smoke starts at the centre of the flame as it sits at this moment.
			cloud.Position			= new Vector2(this.lastSprite.Position.X + (this.getFlameWidth() / 2), this.lastSprite.Position.Y + (this.getFlameHeight() / 2));
			cloud.TextureName        = "particles/Cloud 1";
			cloud.initialize(this.Game);
			// The texture name must be set before loadContent, which loads it.
			cloud.loadContent(this.Game.Content);
			cloud.CloudLife         = 3000;
			// Each fire smokes at its own random rate, 750 to 1499 ms, since Random.Next excludes
			// the upper bound.
			cloud.CreateCloudEvery    = this.randomiser.Next(750, 1500);
			cloud.VelocityXMin        = 0;
			cloud.VelocityXMax        = 10;
			cloud.VelocityYMin        = 20;
			cloud.VelocityYMax        = 60;

			this.smokeCreators.Add(cloud);
		}

		/// <summary>
		/// Handle stuff after creating a sprite, e.g. arrow creater can set the velocity.
		/// </summary>
		/// <param name="sprite">The sprite to query</param>
		protected override void setupSprite(EffectSprite sprite)
		{
			base.setupSprite(sprite);

			// New flames start at a random spot at scale 0 and grow in through Update.
			sprite.Position     = this.getRandomPosition();
			sprite.Scale		= 0;
		}

		/// <summary>
		/// Gets this sprite's parallax bounds.
		/// </summary>
		/// <returns>The parallax bounds</returns>
		public override Rectangle getParallaxBounds()
		{
			// Fixed bounds are returned so parallax does not change as flames are added.
			return this.fixedBounds;
		}

		/// <summary>
		/// Gets how much has been filled up so far
		/// </summary>
		/// <returns>The percentage of the bottle filled. Number between 0 - 1</returns>
		private float percentComplete()
		{
		// This is the fraction of Duration that has passed, clamped to 0..1; it drives how high
		// new fires may start.
		return MathHelper.Clamp((float)this.elapsedTimeTotal / (float)this.Duration, 0f, 1f);
		}

		/// <summary>
		/// Gets a random position with the liquid bounds
		/// </summary>
		/// <returns>The random position</returns>
		private Vector2 getRandomPosition()
		{
		// Random.Next throws if the upper bound is below the lower one, so Width must be at least
		// the flame width.
		float x = (float)this.randomiser.Next((int)this.Position.X, (int)this.Position.X + this.Width - this.getFlameWidth());
		// Early on the minimum y is near the maximum, so fires start low and spread upwards as
		// percentComplete rises.
		float y = (float)this.randomiser.Next((int)this.getMinYPosition(), (int)this.getMaxYPosition());
		return new Vector2(x, y);
		}

		/// <summary>
		/// Gets the max y position of fire
		/// </summary>
		/// <returns>The y position furthest down the bottle that could be rendered fire</returns>
		private float getMaxYPosition()
		{
		// At the bottom we need to remove the top of the bottle since we can't draw on top of that
		// but we can draw behind it
		return this.Position.Y + this.Height - this.getFlameHeight();
		}

		/// <summary>
		/// Gets the min y position of fire
		/// </summary>
		/// <returns>The y position furthest up the bottle that could be rendered fire</returns>
		private float getMinYPosition()
		{
		// The higher up the bottle we go the higher the fire can start at the top is our height - the percentage
		return this.Position.Y + (this.Height * (1 - this.percentComplete())) - this.getFlameHeight();
		}
	}
}
