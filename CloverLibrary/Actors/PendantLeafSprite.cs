/*
 * Drives a falling leaf sprite that sways and drops. Each Update advances the sine pulser, looks
 * up the "Pendant" collectable if it is still missing, and zeroes horizontal speed unless the
 * player's bag holds that pendant. It then adds a steady downward acceleration, maps the pulser
 * value to a rotation, and hands over to the base sprite. The leaf is drawn only while the active
 * map's ShowPendantLeaves flag is set, and it counts as finished once it passes below the camera's
 * viewable area.
 */
using CommonLibrary.common;
using Microsoft.Xna.Framework;

namespace CloverLibrary.Actors
{
    public class PendantLeafSprite : EffectSprite
    {
        public const float ROTATION_MAX = 30;
        
        private readonly SinePulser pulser;
        
        // This object should be the Pendant Collectable collector.
        private CommonLibrary.terrain.Collectable pendant;

        public PendantLeafSprite(Game game)
            : base(game)
        {
            pulser = new SinePulser(game, 4000, 0.5f);
        }

        public override void Update(GameTime gameTime)
        {
            pulser.Update(gameTime);

            // The lookup must come before dropLeaf so containsItem gets the indexed object; if the
            // lookup returns null it is simply retried next frame.
            getPendantIfNull();

            dropLeaf();

            // Adds 22.5 units per second of downward speed, scaled by frame time: at 60 fps each
            // frame adds 22.5 / 60 = 0.375.
            Velocity = new Vector2(Velocity.X, Velocity.Y + 22.5f * (float)gameTime.ElapsedGameTime.TotalSeconds);
            // Maps the pulser value into a swing around zero: 0 gives -30, 0.5 gives 0 and 1 gives
            // +30.
            Rotation = pulser.getValue() * ROTATION_MAX * 2 - ROTATION_MAX;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Casts the active map to CloverMap, so this sprite relies on being used on a Clover
            // map.
            if (((CloverLibrary.Terrain.CloverMap)CommonLibrary.terrain.MapManager.getInstance().ActiveMap).ShowPendantLeaves)
            {
                base.Draw(gameTime);
            }
        }

        #region Private methods

        private void dropLeaf()
        {
            int found = ((CloverPlayer)CommonLibrary.terrain.MapManager.getInstance().ActiveMap.Player).Bag.containsItem(pendant);

            // containsItem returns -1 when the pendant is absent; the leaf then keeps falling but
            // stops drifting sideways.
            if (found == -1)
            {
                Velocity = new Vector2(0, Velocity.Y);
            }
        }

        private void getPendantIfNull()
        {
            if (pendant == null)
            {
                pendant = (CommonLibrary.terrain.Collectable)CommonLibrary.common.ObjectIndex.getInstance().getObject("Pendant");
            }
        }

        protected override bool isFinished()
        {
            // Compares against the bottom edge of the viewable area, so the leaf ends only after
            // it has fully left the bottom of the view in screen coordinates.
            return Position.Y > camera.getViewableArea().Bottom;
        }

        #endregion
    }
}
