using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

using CommonLibrary.actors;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using CommonLibrary.common;

using CloverLibrary.Save;
using CloverLibrary.Scenes;

namespace CloverLibrary.Terrain
{
    /// <summary>
    /// Map manager for this game; getInstance installs a CloverMapManager as the shared MapManager
    /// singleton, so it must be called before the base getInstance creates a plain one.
    /// </summary>
    public class CloverMapManager : MapManager
    {
        /// <summary>
        /// Hides the base getInstance; only the first call creates an instance, and if another
        /// caller already set one, that object is returned unchanged.
        /// </summary>
        public new static MapManager getInstance()
        {
            if (MapManager.instance == null)
            {
                MapManager.instance = new CloverMapManager();
            }

            return MapManager.instance;
        }

        /// <summary>
        /// Resets animation frame counts on every loaded map, then on the actors in Limbo, using
        /// the last map visited as the helper for the Limbo actors.
        /// </summary>
        public void setAllAnimationFrameCounts()
        {
            CloverMap newMap = null;
            List<Map> loadedMaps = new List<Map>(MapManager.getInstance().getMaps().Values);

            for (int i = 0; i < loadedMaps.Count; i++)
            {
                newMap = (CloverMap)loadedMaps[i];
                newMap.setAllAnimationFrameCounts();
            }

            // If no maps are loaded but Limbo holds actors, newMap is still null here and this
            // call throws.
            for (int i = 0; i < this.Limbo.Count; i++)
            {
                newMap.setActorAnimationFrameCounts(this.Limbo[i]);
            }
        }

        /// <summary>
        /// Same as movePlayerToMap with a destination, except the camera subject area keeps its old
        /// bounds.
        /// </summary>
        public void movePlayerToMapNoCamera(string mapName, Vector2 destination)
        {
            // Static and dynamic content are each loaded only once, and both before the map
            // becomes active, so forceSceneryUpdate and the camera see a populated map.
            if (!MapManager.getInstance().getMap(mapName).isStaticContentLoaded())
            {
                MapManager.getInstance().getMap(mapName).loadStaticContent();
            }

            if (!MapManager.getInstance().getMap(mapName).isDynamicContentLoaded())
            {
                MapManager.getInstance().getMap(mapName).loadDynamicContent();
            }

            // The player is only handed over when the map actually changes; moving within the same
            // map keeps the existing player in place.
            if (ActiveMap != null && ActiveMap.Name != null && ActiveMap.Name != mapName)
            {
                if (ActiveMap.Player != null)
                {
                    // Put the player in the new map so that camera focuses on player
                    this.getMap(mapName).Player = ActiveMap.Player;

                    // Remove the player so it's not added to the new map
                    // (casuing two copies of player to exist).
                    ActiveMap.Player = null;
                }
            }

            setActiveMap(mapName);
            
            // Must be after new map is set to prevent NullPointer crashes.
            ActiveMap.Player.Position = destination;
            ActiveMap.forceSceneryUpdate();

            // Only the movement and loading scenes refocus the camera, so a menu on top keeps its
            // framing.
            if ((SceneManager.getInstance().getTopScene() is MovementScene)
                || (SceneManager.getInstance().getTopScene() is GenericLoadingScene))
            {
                // The focus is set a quarter of the viewable height above the player's centre. For
                // example, with a 720-pixel view and the centre at Y 500, the focus Y is 320.
                float playerZoomedViewTop = ActiveMap.Player.getCentrePoint().Y - camera.getViewableArea().Height * 0.25f;
                camera.setFocusPoint(new Vector2(destination.X, playerZoomedViewTop));
            }

            // Cues from the previous location are stopped on arrival.
            XACTSoundManager.getInstance().stopAll();
        }

        /// <summary>
        /// Moves the current player to mapName at destination, loading that map's content first if
        /// needed.
        /// </summary>
        public override void movePlayerToMap(string mapName, Vector2 destination)
        {
            if (!MapManager.getInstance().getMap(mapName).isStaticContentLoaded())
            {
                MapManager.getInstance().getMap(mapName).loadStaticContent();
            }

            if (!MapManager.getInstance().getMap(mapName).isDynamicContentLoaded())
            {
                MapManager.getInstance().getMap(mapName).loadDynamicContent();
            }

            if (ActiveMap != null && ActiveMap.Name != null && ActiveMap.Name != mapName)
            {
                if (ActiveMap.Player != null)
                {
                    // Put the player in the new map so that camera focuses on player
                    this.getMap(mapName).Player = ActiveMap.Player;

                    // Remove the player so it's not added to the new map
                    // (casuing two copies of player to exist).
                    ActiveMap.Player = null;
                }
            }

            setActiveMap(mapName);
            
            // Must be after new map is set to prevent NullPointer crashes.
            ActiveMap.Player.Position = destination;
            ActiveMap.forceSceneryUpdate();

            // Change the camera bounds before we zoom the camera focus to the player's start position.
            camera.setSubjectArea(ActiveMap.MapBounds);

            if ((SceneManager.getInstance().getTopScene() is MovementScene)
                || (SceneManager.getInstance().getTopScene() is GenericLoadingScene))
            {
                float playerZoomedViewTop = ActiveMap.Player.getCentrePoint().Y - camera.getViewableArea().Height * 0.25f;
                camera.setFocusPoint(new Vector2(destination.X, playerZoomedViewTop));
            }

            XACTSoundManager.getInstance().stopAll();
        }

        /// <summary>
        /// Places a given player object in mapName instead of carrying the current one across.
        /// </summary>
        public override void movePlayerToMap(string mapName, AbstractPlayer player)
        {
            if (!MapManager.getInstance().getMap(mapName).isStaticContentLoaded())
            {
                MapManager.getInstance().getMap(mapName).loadStaticContent();
            }

            if (!MapManager.getInstance().getMap(mapName).isDynamicContentLoaded())
            {
                MapManager.getInstance().getMap(mapName).loadDynamicContent();
            }

            // Remove the oldPlayer from the as-yet unset active map.
            ActiveMap.Player = null;

            // Clears the old map's player before the switch and sets the new player after it.
            // Otherwise both maps would hold a reference to the same player.
            setActiveMap(mapName);

            // Add the player to the new active map.
            ActiveMap.Player = player;

            // Change the camera bounds before we zoom the camera focus to the player's start position.
            camera.setSubjectArea(ActiveMap.MapBounds);
            
            ActiveMap.forceSceneryUpdate();

            if ((SceneManager.getInstance().getTopScene() is MovementScene)
                || (SceneManager.getInstance().getTopScene() is GenericLoadingScene))
            {
                float playerZoomedViewTop = ActiveMap.Player.getCentrePoint().Y - camera.getViewableArea().Height * 0.25f;
                // The horizontal focus comes from the player's own position, because this overload
                // takes no destination.
                camera.setFocusPoint(new Vector2(player.Position.X, playerZoomedViewTop));
            }
        }

    }
}
