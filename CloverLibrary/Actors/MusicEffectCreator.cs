/*
 * Spawns short-lived music-note sprites from a fixed spot, with timing, speed ranges and frame
 * choices loaded from compiled content by the reader. Update adds elapsed milliseconds to a timer
 * and shifts each active sprite's draw position for parallax, then hands over to the base creator.
 * The base creator asks shouldAddSprite, builds a sprite with getNewSprite, configures it in
 * setupSprite and calls doAfterAddSprite, which takes one interval off the timer. Each sprite gets
 * a random velocity inside the min/max ranges, a tilt derived from its speed and one randomly
 * picked frame rectangle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Content;

using CommonLibrary.common;
using CommonLibrary.actors;


namespace CloverLibrary.Actors
{
    public class MusicEffectCreatorContentReader : ContentTypeReader<MusicEffectCreator>
    {
        protected override MusicEffectCreator Read(ContentReader input, MusicEffectCreator existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new MusicEffectCreator();
            }

            CommonLibrary.actors.ActorContentReader.populateInstance(input, existingInstance);

            // Field order must match the writer's order: life, interval, the four velocity bounds,
            // then the frame list.
            existingInstance.Life = input.ReadInt32();
            existingInstance.CreateEvery = input.ReadInt32();
            existingInstance.VelocityXMin = input.ReadInt32();
            existingInstance.VelocityXMax = input.ReadInt32();
            existingInstance.VelocityYMin = input.ReadInt32();
            existingInstance.VelocityYMax = input.ReadInt32();
            existingInstance.Frames = input.ReadObject<List<Rectangle>>();
    
            return existingInstance;
        }
    }

    public class MusicEffectCreator : SpotEffectCreator
    {
        public const int VELOCITY_X_MIN = 5;
        public const int VELOCITY_X_MAX = 20;
        public const int VELOCITY_Y_MIN = 8;
        public const int VELOCITY_Y_MAX = 15;

        public int Life { get; set; }
        public int CreateEvery { get; set; }
        public int VelocityXMin { get; set; }
        public int VelocityXMax { get; set; }
        public int VelocityYMin { get; set; }
        public int VelocityYMax { get; set; }
        public List<Rectangle> Frames { get; set; }

        /// <summary>
        /// A 300-by-300 area anchored at the creator's position when initialize runs; later
        /// position changes do not move it.
        /// </summary>
        private Rectangle fixedBounds;
        private readonly Random randomiser;
        
        /// <summary>
        /// Milliseconds gathered since the last spawn, with the leftover carried forward rather
        /// than reset to zero.
        /// </summary>
        private double timeSinceLast;

        public MusicEffectCreator()
        {
            this.randomiser = new Random();
        }

        public override void initialize(Microsoft.Xna.Framework.Game game)
        {
            base.initialize(game);
            this.fixedBounds = new Rectangle((int)this.Position.X, (int) this.Position.Y, 300, 300);
        }

        public override void Update(GameTime gameTime)
        {
            this.timeSinceLast += gameTime.ElapsedGameTime.TotalMilliseconds;

            for (int i = 0; i < this.activeSprites.Count; i++)
            {
                MusicEffectSprite sprite = ((MusicEffectSprite) this.activeSprites[i]);
                // Only X gets parallax: for depth 0.5, sprite X 400 and camera focus X 300, the
                // draw X is 400 + 0.5 × 100 = 450, while Y stays unchanged.
                sprite.DrawPosition = new Vector2(sprite.Position.X + this.ParallaxDepth * (sprite.Position.X - camera.getFocusPoint().X),
                                       sprite.Position.Y);
            }

            base.Update(gameTime);
        }

        public override Rectangle getParallaxBounds()
        {
            return this.fixedBounds;
        }

        protected override bool shouldAddSprite()
        {
            // For example, with CreateEvery 100 and frames of about 16.7 ms, the check passes on
            // the seventh frame at about 116.9. After doAfterAddSprite, about 16.9 is left for the
            // next count.
            return this.timeSinceLast > this.CreateEvery;
        }

        protected override CommonLibrary.common.EffectSprite getNewSprite()
        {
            MusicEffectSprite sprite = new MusicEffectSprite(base.Game);
            
            sprite.Texture = this.texture;
            sprite.TextureName = base.TextureName;
            sprite.Initialize();

            Animation anim = new Animation();
            anim.FrameDurations = new List<long> {1000};
            anim.StateName = "Default";

            return sprite;
        }

        protected override void setupSprite(CommonLibrary.common.EffectSprite sprite)
        {
            sprite.Started = true;
            ((TimeExpiringEffectSprite) sprite).Duration = this.Life;
            // Integer division puts the origin at the texture centre, rounded down; a 33-by-33
            // texture gives (16, 16).
            sprite.Origin = new Vector2(this.texture.Width / 2, this.texture.Height / 2);
            sprite.Position = this.Position;
            sprite.Scale = 0f;

            // Random.Next excludes its upper bound and throws if the minimum exceeds the maximum,
            // so bounds of 5 and 20 give X in 5..19. Y is negated, so bounds of 8 and 15 give Y in
            // -14..-8. The rotation set next is -0.125 times the speed: velocity (10, -12) has a
            // length of about 15.6 and gives about -1.95.
            sprite.Velocity = new Vector2(this.randomiser.Next(VelocityXMin, VelocityXMax),
                                             -this.randomiser.Next(VelocityYMin, VelocityYMax));

            // Give the rotation some negative slant
            sprite.Rotation = -(sprite.Velocity.Length()*.25f)*.5f;

            // Frames must hold at least one rectangle, because indexing an empty list with Next(0)
            // = 0 throws.
            sprite.Animation.Frames = new List<Rectangle> {
                this.Frames[this.randomiser.Next(this.Frames.Count)]
            };
        }

        protected override void doAfterAddSprite()
        {
            // Subtracting rather than zeroing keeps the average spawn rate at one per interval,
            // even when frame times do not divide it evenly.
            this.timeSinceLast -= this.CreateEvery;
        }
    }
}
