/*
 * Spawns falling leaf sprites at random intervals, one at a time. Update accumulates elapsed
 * milliseconds. shouldAddSprite allows a new leaf once that total exceeds the current random wait
 * and no leaf is active, and doAfterAddSprite then draws the next wait. New leaves get a random
 * red-green tint and start just above the camera view, near the creator horizontally.
 */
using System;
using CommonLibrary.actors;
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CloverLibrary.Actors {
    public class LeafEffectCreator : SpotEffectCreator {
        
        /// <summary>
        /// Only one leaf may be active at a time.
        /// </summary>
        public const int LEAVES_MAX = 1;
        /// <summary>
        /// Waits are drawn in milliseconds from [3000, 8000), because the upper bound of
        /// Random.Next is exclusive.
        /// </summary>
        public const int WAIT_MIN = 3000;
        public const int WAIT_MAX = 8000;
        
        private int currentWait;
        private Rectangle fixedBounds;
        protected readonly Random randomiser;
        private double timeSinceLastLeaf;
        
        public LeafEffectCreator() {
            randomiser = new Random();
            timeSinceLastLeaf = 0;
            currentWait = getWaitTime();
        }
        
        public override void Update(GameTime gameTime) {
            timeSinceLastLeaf += gameTime.ElapsedGameTime.TotalMilliseconds;
            base.Update(gameTime);
        }
        
        public override void initialize(Game game) {
            base.initialize(game);
            // A fixed 1280 by 720 area, centred horizontally on the creator, with its top at the
            // creator; a creator at (1000, 200) gives (360, 200, 1280, 720).
            fixedBounds = new Rectangle((int) (Position.X - (1280 / 2)), (int) Position.Y, 1280, 720);
        }
        
        public override Rectangle getParallaxBounds() {
            return fixedBounds;
        }
        
        protected int getWaitTime() {
            return randomiser.Next(WAIT_MIN, WAIT_MAX);
        }
        
        protected override bool shouldAddSprite() {
            return (timeSinceLastLeaf > currentWait) && (activeSprites.Count < LEAVES_MAX);
        }
        
        protected override void doAfterAddSprite() {
            // Subtracting rather than zeroing carries the overshoot: 5016 ms elapsed against a
            // 5000 ms wait leaves 16 ms towards the next leaf.
            timeSinceLastLeaf -= currentWait;
            currentWait = getWaitTime();
        }
        
        protected override EffectSprite getNewSprite() {
            LeafEffectSprite sprite = new LeafEffectSprite(Game);
            sprite.Texture = texture;
            sprite.TextureName = TextureName;
            sprite.Initialize();
            return sprite;
        }
        
        protected override void setupSprite(EffectSprite leaf) {
            leaf.Started = true;
            // Red and green each fall in 64–254 and blue is zero, giving yellow, green and orange
            // tints.
            leaf.Colour = new Color((byte) randomiser.Next(64, 255), (byte) randomiser.Next(64, 255), 0);
            leaf.Origin = Vector2.Zero;
            // X lies within a quarter of the view width on either side of the creator. Y puts the
            // leaf's bottom edge at the top of the view, so the leaf starts out of sight.
            leaf.Position = new Vector2(Position.X + randomiser.Next(-camera.getViewableArea().Width / 4, camera.getViewableArea().Width / 4), camera.getViewableArea().Top - texture.Height);
            leaf.Rotation = 0;
            leaf.Scale = 1;
        }
        
    }
}
