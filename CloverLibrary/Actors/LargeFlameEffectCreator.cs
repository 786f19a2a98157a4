/*
 * Draws an animated flame sprite with a radial lighting texture behind it, in its large size.
 * LargeFlameEffectCreator supplies only the lighting texture name and frame size;
 * AbstractFlameEffectCreator builds the 16-frame animation, requests a sprite only while none is
 * active, pins active sprites to the parallax position each update and gives them a random flip
 * and start frame. loadContent must run before the first sprite is made, because that is where the
 * lighting texture is loaded.
 */
using System;
using System.Collections.Generic;
using CommonLibrary.actors;
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CloverLibrary.Actors
{
    public class LargeFlameEffectCreatorContentReader : ContentTypeReader<LargeFlameEffectCreator>
    {
        protected override LargeFlameEffectCreator Read(ContentReader input, LargeFlameEffectCreator existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new LargeFlameEffectCreator();
            }

            // Only the shared actor fields are read; the flame has no fields of its own in
            // content.
            ActorContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }

    public abstract class AbstractFlameEffectCreator : SpotEffectCreator
    {
        public const long FLAME_FRAME_DURATION = 62L;
        public const int FLAME_FRAMES = 16;
        /// <summary>
        /// Incremented by each new creator, so every instance gets a different seed and a sequence
        /// that repeats for the same creation order.
        /// </summary>
        public static int SEED = 0;

        protected abstract String getBackgroundTextureName();
        protected abstract int getFlameWidth();
        protected abstract int getFlameHeight();

        private Texture2D background;
        private readonly Random randomiser;

        public AbstractFlameEffectCreator()
        {
            randomiser = new Random(SEED++);
        }

        public override void loadContent(ContentManager contentManager)
        {
            base.loadContent(contentManager);
            background = contentManager.Load<Texture2D>(getBackgroundTextureName());
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            correctFlamePositions();
        }

        protected virtual void correctFlamePositions()
        {
            for (int i = 0; i < activeSprites.Count; i++)
            {
                // Replaces the position set in setupSprite on every update, so the flame follows
                // the parallax-adjusted position.
                activeSprites[i].Position = getParallaxPosition();
            }
        }

        protected override bool shouldAddSprite()
        {
            return activeSprites.Count < 1;
        }

        protected override EffectSprite getNewSprite()
        {
            List<long> frameDurations = new List<long>();
            List<Rectangle> frames = new List<Rectangle>();
            for (int i = 0; i < FLAME_FRAMES; i++)
            {
                frameDurations.Add(FLAME_FRAME_DURATION);
                // Frames are stacked vertically with a one-pixel border and a one-pixel gap: with
                // the large height of 67, frame 0 starts at y 1, frame 1 at y 69 and frame 2 at y
                // 137, each 28 wide.
                frames.Add(new Rectangle(1, 1 + i + i * getFlameHeight(), getFlameWidth(), getFlameHeight()));
            }
            Animation animation = new Animation();
            animation.StateName = "Default";
            animation.FrameDurations = frameDurations;
            animation.Frames = frames;


            FlameEffectSprite sprite = new FlameEffectSprite(Game);
            sprite.Animation = animation;
            sprite.LightingEffect = background;
            sprite.Texture = texture;
            sprite.TextureName = TextureName;

            sprite.Initialize();

            return sprite;
        }

        protected override void setupSprite(EffectSprite sprite)
        {
            sprite.Started = true;
            sprite.Origin = Vector2.Zero;
            sprite.Position = Position;
            sprite.Rotation = 0.0f;
            sprite.SpriteEffect = getRandomFlipEffect();
            sprite.Scale = 1.0f;
        }

        protected override void doAfterAddSprite()
        {
        }

        protected override void addStrategyOnStateSet()
        {
            base.addStrategyOnStateSet();
            for (int i = 0; i < activeSprites.Count; i++)
            {
                // Next(0, 15) returns 0 to 14, so each sprite starts on one of the first 15
                // frames.
                activeSprites[i].Animation.setCurrentFrameIndex(randomiser.Next(0, 15));
            }
            for (int i = 0; i < inactiveSprites.Count; i++)
            {
                inactiveSprites[i].Animation.setCurrentFrameIndex(randomiser.Next(0, 15));
            }
        }

        protected SpriteEffects getRandomFlipEffect()
        {
            SpriteEffects toReturn = SpriteEffects.None;
            // Next(0, 2) returns 0 or 1, so about half the flames are mirrored.
            if (randomiser.Next(0, 2) == 1)
                toReturn = SpriteEffects.FlipHorizontally;

            return toReturn;
        }
    }

    public class LargeFlameEffectCreator : AbstractFlameEffectCreator
    {
        public const int FLAME_WIDTH = 28;
        public const int FLAME_HEIGHT = 67;

        protected override String getBackgroundTextureName()
        {
            return "graphics/particles/White Radial Gradient Large";
        }

        protected override int getFlameWidth()
        {
            return FLAME_WIDTH;
        }

        protected override int getFlameHeight()
        {
            return FLAME_HEIGHT;
        }
    }
}
