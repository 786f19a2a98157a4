/*
 * Reads terrain features from compiled content, and shows the player's prompts when the player
 * touches a feature. A use prompt appears if the feature has any use handlers, and an item prompt
 * appears if its first item-drop handler waits for an object the player is carrying.
 */
using Microsoft.Xna.Framework.Content;
using CommonLibrary.terrain;
using CommonLibrary.actors;
using CommonLibrary.actionhandlers;
using CommonLibrary.common;
using CloverLibrary.Actors;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
namespace CloverLibrary.Terrain
{
    public class CloverTerrainFeatureContentReader : ContentTypeReader<CloverTerrainFeature>
    {
        /// <summary>
        /// Fills the instance it is given, or a new one when none is given; the actor fields are
        /// read before the feature fields because the reader consumes the content in order.
        /// </summary>
        protected override CloverTerrainFeature Read(ContentReader input, CloverTerrainFeature existingInstance)
        {
            if (existingInstance == null)
            {

                existingInstance = new CloverTerrainFeature();
            }

            ActorContentReader.populateInstance(input, existingInstance);
            TerrainFeatureContentReader.populateFeature(input, existingInstance);

            return existingInstance;
        }
    }   
    public class CloverTerrainFeature : TerrainFeature
    {
        public override void onPlayerIntersect(Actor player)
        {
            // If so, this terrain feature has at least one use handler,
            // so show the use prompt.
            if (this.PlayerUseHandlers != null && this.PlayerUseHandlers.Count > 0)
            {
                ((CloverPlayer)player).setShowUsePrompt(true);
            }

            // Only the first item-drop handler is checked, and only when it is a PassIfNotifiedOf.
            if (this.ItemDropHandlers != null && this.ItemDropHandlers.Count > 0 &&
                    this.ItemDropHandlers[0] is PassIfNotifiedOf)
            {
                PassIfNotifiedOf passIfNotified = (PassIfNotifiedOf)this.ItemDropHandlers[0];
                Collectable subject = (Collectable)ObjectIndex.getInstance().getObject(passIfNotified.Identifier);
                // containsItem returns -1 when the bag does not hold the item, so any other value
                // means the player is carrying it.
                if (((CloverPlayer)player).Bag.containsItem(subject) != -1)
                {
                    ((CloverPlayer)player).setShowItemPrompt(true);
                }
            }
            base.onPlayerIntersect(player);
        }

        public override Rectangle getParallaxBounds()
        {
            Rectangle parBounds = base.getParallaxBounds();
            // Only the feature with identifier "Ruins Sunray" has its parallax width set to 400;
            // every other feature keeps the base bounds.
            if (this.Identifier == "Ruins Sunray")
            {
                parBounds.Width = 400;
            }

            return parBounds;
        }
    }
}
