/*
 * Leaf effect that runs while the player carries the pendant, sending leaves across the view along
 * the direction from the player to the map's pendant leaves point. Spawning ignores the base
 * timer: a leaf is added whenever the pendant is in the bag and no leaf is active. Each leaf's
 * speed grows with the player's distance from the point. Each leaf starts just off-screen on the
 * side opposite its direction of travel.
 */
using System;
using CloverLibrary.Terrain;
using CommonLibrary.common;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;

namespace CloverLibrary.Actors {
    public class PendantLeafEffectCreator : LeafEffectCreator {

        public const int VELOCITY_MIN = 300;
        public const int VELOCITY_MAX = 450;
        
        /// <summary>
        /// Looked up by name in the object index on first use and then kept.
        /// </summary>
        private Collectable pendant;
        
        protected override bool shouldAddSprite()
        {
            getPendantIfNull();
            // containsItem returns -1 when the pendant is not in the bag.
            bool shouldAdd = -1 != ((CloverPlayer) MapManager.getInstance().ActiveMap.Player).Bag.containsItem(pendant);
            return shouldAdd && (activeSprites.Count < LEAVES_MAX);
        }
        
        protected override EffectSprite getNewSprite()
        {
            PendantLeafSprite sprite = new PendantLeafSprite(Game);
            sprite.Texture = texture;
            sprite.TextureName = TextureName;
            sprite.Initialize();
            return sprite;
        }
        
        protected override void setupSprite(EffectSprite sprite)
        {            
            sprite.Started = true;
            sprite.Colour = new Microsoft.Xna.Framework.Graphics.Color((byte) randomiser.Next(64, 255), (byte) randomiser.Next(64, 255), 0);
            sprite.Origin = Vector2.Zero;
            sprite.Rotation = 0;
            sprite.Scale = 1;
            
            // A player standing on the point gets a zero direction and a zero speed, so the leaf
            // does not move.
            sprite.Velocity = getDirection() * getRandomSpeed();
            // Y is random within the top half of the view.
            float yLevel = camera.getViewableArea().Top + (float) ((camera.getViewableArea().Height / 2) * randomiser.NextDouble());
            float xLevel;
            
            // Leaves moving left start one texture width past the right edge. All others,
            // including those with zero horizontal speed, start one texture width before the left
            // edge.
            if(sprite.Velocity.X < 0) {
                xLevel = camera.getViewableArea().Left + camera.getViewableArea().Width + texture.Width;
            } else {
                xLevel = camera.getViewableArea().Left - texture.Width;
            }

            sprite.Position = new Vector2(xLevel, yLevel);
        }
        
        private float getRandomSpeed() {
            Vector2 vector = getVectorFromPlayerToPendantPoint();
            
            double squared = vector.LengthSquared();
            float distance = (float) Math.Sqrt(squared);
            // Distance as a fraction of the view width, clamped to at most 1; distance is never
            // negative, so the result lies in [0, 1]. At 640 pixels from the point in a 1280-wide
            // view, 0.5 times a roll of 400 gives a speed of 200.
            float percentage = distance / camera.getViewableArea().Width;
            float capped = MathHelper.Clamp(percentage, -1, 1);
            
            // Random.Next gives 300–449, so full speed is reached at one view width or more from
            // the point.
            return capped * randomiser.Next(VELOCITY_MIN, VELOCITY_MAX);
        }
        
        private Vector2 getVectorFromPlayerToPendantPoint() {
            CloverPlayer player = (CloverPlayer) MapManager.getInstance().ActiveMap.Player;
            CloverMap map = ((CloverMap)MapManager.getInstance().ActiveMap);
            Vector2 playerPosition = player.Position;
            Vector2 pendantPosition = map.PendantLeavesPoint;
            
            return pendantPosition - playerPosition;
        }
        
        private Vector2 getDirection() {
            Vector2 vector = getVectorFromPlayerToPendantPoint();
            // When the player stands exactly on the point the vector is zero and is left so, as
            // normalising it gives NaN components.
            if (vector != Vector2.Zero)
            {
                vector.Normalize();
            }
            return vector;
        }
        
        private void getPendantIfNull() {
            if(null == pendant) {
                pendant = (Collectable) ObjectIndex.getInstance().getObject("Pendant");
            }
        }
    }
}
