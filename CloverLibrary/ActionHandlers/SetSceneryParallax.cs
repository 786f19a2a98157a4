/*
 * Moves named scenery tiles of a map between its background, zero-depth and foreground lists to
 * match a new parallax depth, and builds the handler from compiled content. When triggered, every
 * tile at the exact position with the given name gets the depth written into it and is filed under
 * the list its sign selects: below zero background, zero the zero-depth list, above zero
 * foreground. The handler completes after one event, even when the map is not found.
 */
using CommonLibrary.actionhandlers;
using CommonLibrary.content;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CloverLibrary.ActionHandlers
{
    public class SetSceneryParallaxContentReader : ContentTypeReader<SetSceneryParallax>
    {
        protected override SetSceneryParallax Read(ContentReader input, SetSceneryParallax existingInstance)
        {
            if (existingInstance == null)
                existingInstance = new SetSceneryParallax();

            ActionHandlerContentReader.populateInstance(input, existingInstance);

            // Read order must match the order the content was written: two strings, a double, then
            // a Vector2, all after the shared handler fields.
            existingInstance.MapName = input.ReadString();
            existingInstance.Name = input.ReadString();
            existingInstance.Parallax = input.ReadDouble();
            existingInstance.Position = input.ReadVector2();

            return existingInstance;
        }
    }

    public class SetSceneryParallax : ActionHandler
    {
        private String mapName;
        private String name;
        private double parallax;
        private Vector2 position;

        public SetSceneryParallax()
        {
        }

        public override void update(GameTime gameTime)
        {
        }

        public override void handleEvent(object instigator, object actedUpon)
        {
            Map map = MapManager.getInstance().getMap(MapName);
            if (map != null)
            {
                // Shared by all three passes; cleanUp empties it after each, so it only ever holds
                // ascending indices of the list just scanned.
                List<int> cleanUpIndices = new List<int>();

                List<SceneryTile> background = map.getBackgroundScenery();
                List<SceneryTile> zero = map.getZeroDepthScenery();
                List<SceneryTile> foreground = map.getForegroundScenery();

                // No pass appends to the list it is scanning, so the collected indices stay valid.
                // A tile moved forward is scanned again by a later pass, where it already sits in
                // the right list and only has its depth rewritten; for example depth 0.5 moves a
                // background tile to the foreground, and the foreground pass then leaves it there.
                for (int i = 0; i < background.Count; i++)
                {
                    // Both must match exactly: the Vector2 comparison is component-wise float
                    // equality, so a position off by any fraction finds nothing.
                    if (background[i].Position == position && background[i].Name == Name)
                    {
                        background[i].ParallaxDepthX = parallax;
                        if (parallax > 0.0)
                        {
                            foreground.Add(background[i]);
                            cleanUpIndices.Add(i);
                        }
                        else if (parallax == 0.0)
                        {
                            zero.Add(background[i]);
                            cleanUpIndices.Add(i);
                        }
                    }
                }
                cleanUp(background, cleanUpIndices);

                // Tiles sent back to the background here come after the background pass and are
                // not scanned again.
                for (int i = 0; i < zero.Count; i++)
                {
                    if (zero[i].Position == position && zero[i].Name == Name)
                    {
                        zero[i].ParallaxDepthX = parallax;
                        if (parallax < 0.0)
                        {
                            background.Add(zero[i]);
                            cleanUpIndices.Add(i);
                        }
                        else if (parallax > 0.0)
                        {
                            foreground.Add(zero[i]);
                            cleanUpIndices.Add(i);
                        }
                    }
                }
                cleanUp(zero, cleanUpIndices);

                for (int i = 0; i < foreground.Count; i++)
                {
                    if (foreground[i].Position == position && foreground[i].Name == Name)
                    {
                        foreground[i].ParallaxDepthX = parallax;
                        if (parallax < 0.0)
                        {
                            background.Add(foreground[i]);
                            cleanUpIndices.Add(i);
                        }
                        else if (parallax == 0.0)
                        {
                            zero.Add(foreground[i]);
                            cleanUpIndices.Add(i);
                        }
                    }
                }
                cleanUp(foreground, cleanUpIndices);
            }
            // Set whether or not the map exists, so an unknown map name ends the handler without
            // changing anything.
            state = HandlerState.STATE_COMPLETED;
        }

        /// <summary>
        /// Removes the listed indices from tiles and clears the shared list for the next pass; the
        /// indices must be ascending, as the scanning loops collect them.
        /// </summary>
        protected void cleanUp(List<SceneryTile> tiles, List<int> indicesToRemove)
        {
            // From the highest index down, so a removal does not shift the tiles still to go.
            for (int i = indicesToRemove.Count - 1; i >= 0; i--)
            {
                tiles.RemoveAt(indicesToRemove[i]);
            }
            indicesToRemove.Clear();
        }

        public String MapName
        {
            get
            {
                return mapName;
            }
            set
            {
                mapName = value;
            }
        }

        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public double Parallax
        {
            get
            {
                return parallax;
            }
            set
            {
                parallax = value;
            }
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }
    }
}
