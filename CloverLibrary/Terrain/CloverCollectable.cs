namespace CloverLibrary.Terrain
{
    using CloverLibrary.Actors;
    using CommonLibrary.actors;
    using CommonLibrary.terrain;

    public class CloverCollectable : Collectable
    {
        /// <summary>
        /// Animates only while the player does not yet hold this item; containsItem returns -1 when
        /// absent.
        /// </summary>
        protected override bool shouldAdvanceAnimation()
        {
            return base.shouldAdvanceAnimation()
                && -1 == ((CloverPlayer)MapManager.getInstance().ActiveMap.Player)
                .Bag.containsItem(this);
        }

        /// <summary>
        /// Raises the item prompt only for items not yet in the bag, then leaves normal handling to
        /// the base class.
        /// </summary>
        override public void onPlayerIntersect(Actor player)
        {
            var p = (CloverPlayer)player;

            // only prompt if the player doesn't already have this item in their bag
            if (p.Bag.containsItem(this) == -1)
            {
                ((CloverPlayer)player).setShowItemPrompt(true);
            }

            // intersect, rendering, etc
            base.onPlayerIntersect(player);
        }
    }
}
