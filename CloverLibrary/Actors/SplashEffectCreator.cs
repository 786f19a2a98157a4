/*
 * Spawns a splash of drop sprites when the player first touches this spot. The intersect sets
 * shouldStartSplash, which makes the base class add sprites, and doAfterAddSprite clears the flag
 * once DROPS_PER_SPLASH drops are active. Each drop launches from the player's centre X at this
 * spot's Y, at a random upward angle, and stores that Y as its EndYPoint.
 */
using System;
using CommonLibrary.actors;
using CommonLibrary.common;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;

namespace CloverLibrary.Actors
{
	public class SplashEffectCreator : SpotEffectCreator
	{
		public const int ANGLE_RANGE = 45;
		public const int DROPS_PER_SPLASH = 5;
		public const int START_SPEED = 500;
		private bool shouldStartSplash;
		private readonly Random randomiser;

		public SplashEffectCreator()
		{
			randomiser = new Random();
		}

		protected override void onFirstPlayerIntersect(Actor player)
		{
			shouldStartSplash = true;
		}

		protected override bool shouldAddSprite()
		{
			return shouldStartSplash;
		}

		protected override void doAfterAddSprite()
		{
			// This counts every active sprite, so drops still alive from an earlier splash count
			// toward the five.
			if(shouldStartSplash && activeSprites.Count >= DROPS_PER_SPLASH)
			{
				shouldStartSplash = false;
			}
		}

		protected override EffectSprite getNewSprite()
		{
			var sprite = new DropEffectSprite(Game);
			sprite.Texture = texture;
			sprite.TextureName = base.TextureName;
			sprite.Initialize();
			return sprite;
		}

		protected override void setupSprite(EffectSprite sprite)
		{
			var randomAngle = MathHelper.ToRadians(getRandomAngle());
			var startPosition = new Vector2(MapManager.getInstance().ActiveMap.Player.getCentrePoint().X, Position.Y);
			// Horizontal speed is half the vertical speed, and Y is negated so the drop goes up
			// the screen. An angle of 90° gives about (0, -500); 45° gives about (177, -354).
			var speed = new Vector2((float) Math.Cos(randomAngle)*START_SPEED/2, (float) Math.Sin(randomAngle)*-START_SPEED);
			sprite.Started = true;
			((DropEffectSprite) sprite).EndYPoint = startPosition.Y;
			sprite.Position = startPosition;
			sprite.Rotation = randomAngle;
			sprite.Scale = 1.0f;
			sprite.Velocity = speed;
		}

		public override int getWidth()
		{
			return Width;
		}

		public override int getHeight()
		{
			return Height;
		}

		protected int getRandomAngle()
		{
			// Random.Next excludes its upper bound, so angles run from 45 to 134 degrees, spread
			// around straight up.
			return randomiser.Next(ANGLE_RANGE, 90 + (90 - ANGLE_RANGE));
		}

		public int Width { get; set; }
		public int Height { get; set; }
	}
}
