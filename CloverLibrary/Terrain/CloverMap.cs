/*
 * Loads and runs a game map whose collectables, terrain features and non-player characters come
 * from content assets named after the map. Each update clears the player's item and use prompts
 * before the base map updates, so a prompt stays shown only if something sets it again during that
 * update, and each draw puts the player's bag on top of the map. The loaders copy each typed list
 * into the base-type list the map's setters take, and a missing asset is logged and skipped rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLibrary.actionhandlers;
using CommonLibrary.actors;
using CommonLibrary.common;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CloverLibrary.Actors;

namespace CloverLibrary.Terrain
{
    public class CloverMap : Map
    {
        public CloverMap(Microsoft.Xna.Framework.Game game, string theName) : base(game, theName) { }

        public Vector2 PendantLeavesPoint
        {
            get;
            set;
        }

        public bool ShowPendantLeaves
        {
            get;
            set;
        }

        public override void Update(GameTime gameTime)
        {
            // The name check limits prompt clearing to the map that is currently active, and the
            // null check skips maps with no player assigned.
            if (MapManager.getInstance().ActiveMap.Name == this.Name && this.player != null)
            {
                ((CloverPlayer)this.player).setShowItemPrompt(false);
                ((CloverPlayer)this.player).setShowUsePrompt(false);
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // The bag is drawn after the map so it appears over it; the player is cast to
            // CloverPlayer here.
            base.Draw(gameTime);

            ((CloverPlayer)this.player).Bag.Draw(gameTime);
        }

        /// <summary>
        /// Walks the characters, effect creators, features and items of the map state in turn, and
        /// does nothing when there is no map state.
        /// </summary>
        public void setAllAnimationFrameCounts()
        {
            if (this.MapState != null)
            {
                for (int i = 0; i < this.MapState.Characters.Count; i++)
                {
                    this.setActorAnimationFrameCounts(this.MapState.Characters[i]);
                }

                for (int i = 0; i < this.MapState.EffectCreators.Count; i++)
                {
                    this.setActorAnimationFrameCounts(this.MapState.EffectCreators[i]);
                }

                for (int i = 0; i < this.MapState.Features.Count; i++)
                {
                    this.setActorAnimationFrameCounts(this.MapState.Features[i]);
                }

                for (int i = 0; i < this.MapState.Items.Count; i++)
                {
                    this.setActorAnimationFrameCounts(this.MapState.Items[i]);
                }
                
            }
        }

        public void setActorAnimationFrameCounts(Actor actor)
        {
            // The animations are copied into a list first so they can be walked by index.
            List<Animation> anims = new List<Animation>(actor.Animations.Values);
            for (int i = 0; i < anims.Count; i++)
            {
                // Multipart animations are skipped.
                if (!(anims[i] is MultipartAnimation))
                {
                    // Assigning Frames to itself runs the property's setter with its current
                    // value.
                    anims[i].Frames = anims[i].Frames;
                }
            }
        }

        protected override void loadCollectables()
        {

            try
            {
                // The asset name is the map name plus a suffix; for a map named "Town" this loads
                // "maps/TownCollectables".
                List<CloverCollectable> temp = Game.Content.Load<List<CloverCollectable>>("maps/" + Name + "Collectables");                
                // List<T> is invariant in C#, so a List<CloverCollectable> cannot be passed where
                // a List<Collectable> is expected, and the items are copied one by one.
                List<Collectable> collectables = new List<Collectable>();

                // Transfer over the collectables from one list to the other, since
                // they can't go in as items.
                for (int i = 0; i < temp.Count; i++)
                {
                    collectables.Add(temp[i]);
                }

                this.setItems(collectables);
            }
            catch (ContentLoadException e)
            {
                // Only ContentLoadException is caught; the map then keeps whatever items it had,
                // and any other exception propagates.
                Console.Out.WriteLine("Unable to find collectables for map [" + Name + "]");
                Console.Out.WriteLine(e);
            }
        }

        protected override void loadFeatures()
        {
            try
            {
                List<CloverTerrainFeature> temp = Game.Content.Load<List<CloverTerrainFeature>>("maps/" + Name + "TerrainFeatures");
                List<TerrainFeature> feats = new List<TerrainFeature>();

                // Transfer over the features from one list to the other.
                for (int i = 0; i < temp.Count; i++)
                {
                    feats.Add(temp[i]);
                }

                this.setFeatures(feats);
            }
            catch (ContentLoadException e)
            {
                // Unlike the other loaders, this log line does not include the map name.
                Console.Out.WriteLine(e);
            }
        }

        protected override void loadNPCs()
        {
            try
            {
                // For a map named "Town" this loads "maps/TownActors".
                List<CloverNonPlayerCharacter> temp = Game.Content.Load<List<CloverNonPlayerCharacter>>("maps/" + Name + "Actors");
                List<AbstractNonPlayerCharacter> chars = new List<AbstractNonPlayerCharacter>();

                // Transfer over the characters from one list to the other.
                for (int i = 0; i < temp.Count; i++)
                {
                    chars.Add(temp[i]);
                }

                this.setCharacters(chars);
            }
            catch (ContentLoadException e)
            {
                Console.Out.WriteLine("Unable to find actors for map [" + Name + "]");
                Console.Out.WriteLine(e);
            }
        }
    }
}
