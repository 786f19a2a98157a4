using System.Collections.Generic;
using Microsoft.Xna.Framework;
using CommonLibrary.actionhandlers;
using CommonLibrary.actors;
using CommonLibrary.common;

namespace CommonLibrary.terrain
{
	/// <summary>
	/// Keeps every map by name, the active map (the one the player is on, which is updated and drawn)
	/// and limbo: the actors taken out of play, which stay saved and can be brought back onto a map.
	/// A singleton; a game may install its own subclass in instance before the first getInstance.
	/// </summary>
	public class MapManager
	{
		protected static MapManager instance;

		protected Camera camera;

		private readonly Dictionary<string, Map> maps = new Dictionary<string, Map>();

		protected MapManager()
		{
			this.Limbo = new List<Actor>();
		}

		/// <summary>
		/// The shared manager, made as a plain MapManager if none has been made yet.
		/// </summary>
		public static MapManager getInstance()
		{
			if (instance == null)
			{
				instance = new MapManager();
			}

			return instance;
		}

		public Map ActiveMap { get; private set; }

		/// <summary>
		/// The actors out of play.
		/// </summary>
		public List<Actor> Limbo { get; set; }

		/// <summary>
		/// Forgets every map, the active map and limbo.
		/// </summary>
		public void reset()
		{
			this.maps.Clear();
			this.ActiveMap = null;
			this.Limbo = new List<Actor>();
		}

		/// <summary>
		/// Takes the camera from the game's services.
		/// </summary>
		public void setup(Game game)
		{
			this.camera = (Camera)game.Services.GetService(typeof(Camera));
		}

		public void addMap(Map map)
		{
			this.maps[map.Name] = map;
		}

		/// <summary>
		/// The map of that name, or null.
		/// </summary>
		public Map getMap(string name)
		{
			Map map;
			this.maps.TryGetValue(name, out map);
			return map;
		}

		public Dictionary<string, Map> getMaps()
		{
			return this.maps;
		}

		protected void setActiveMap(string name)
		{
			this.ActiveMap = this.getMap(name);
		}

		/// <summary>
		/// Moves the player of the active map to <paramref name="destination"/> on another (or the same) map.
		/// </summary>
		public virtual void movePlayerToMap(string mapName, Vector2 destination)
		{
			AbstractPlayer player = (this.ActiveMap != null && this.ActiveMap.Player != null) ? this.ActiveMap.Player : this.getMap(mapName).Player;
			player.Position = destination;
			this.movePlayerToMap(mapName, player);
		}

		/// <summary>
		/// Makes the map active with <paramref name="player"/> on it, loading its content first if it is not
		/// loaded yet, and frames it with the camera.
		/// </summary>
		public virtual void movePlayerToMap(string mapName, AbstractPlayer player)
		{
			Map map = this.getMap(mapName);
			if (!map.isStaticContentLoaded())
			{
				map.loadStaticContent();
			}

			if (!map.isDynamicContentLoaded())
			{
				map.loadDynamicContent();
			}

			if (this.ActiveMap != null)
			{
				this.ActiveMap.Player = null;
			}

			this.setActiveMap(mapName);
			map.Player = player;
			map.forceSceneryUpdate();
			this.camera.setSubjectArea(map.MapBounds);
			this.camera.setFocusPoint(player.getCentrePoint());
		}

		public bool isInLimbo(IndexableObject indexable)
		{
			return this.Limbo.Contains(indexable as Actor);
		}

		public void limbofy(Actor actor)
		{
			this.limbofy(actor, false);
		}

		/// <summary>
		/// Takes the actor off every map into limbo. Purging also empties its handler lists, so it does
		/// nothing more if it comes back.
		/// </summary>
		public void limbofy(Actor actor, bool purgeHandlers)
		{
			foreach (Map map in this.maps.Values)
			{
				map.removeActor(actor);
			}

			if (!this.Limbo.Contains(actor))
			{
				this.Limbo.Add(actor);
			}

			if (purgeHandlers)
			{
				actor.PlayerFirstIntersectHandlers = new List<ActionHandler>();
				actor.PlayerUseHandlers = new List<ActionHandler>();
				actor.ItemDropHandlers = new List<ActionHandler>();
				actor.InventoryLookupHandlers = new List<ActionHandler>();
			}
		}

		/// <summary>
		/// Brings the actor out of limbo onto the active map, where it stood.
		/// </summary>
		public void unlimbofy(string identifier)
		{
			Actor actor = (Actor)ObjectIndex.getInstance().getObject(identifier);
			this.unlimbofy(identifier, this.ActiveMap.Name, actor.Position);
		}

		/// <summary>
		/// Brings the actor out of limbo (or off the map it is on) onto the named map at
		/// <paramref name="position"/>, loading that map's actors first if they are not loaded yet.
		/// </summary>
		public void unlimbofy(string identifier, string mapName, Vector2 position)
		{
			Actor actor = (Actor)ObjectIndex.getInstance().getObject(identifier);
			Map map = this.getMap(mapName);
			if (!map.isDynamicContentLoaded())
			{
				map.loadDynamicContent();
			}

			this.Limbo.Remove(actor);
			foreach (Map other in this.maps.Values)
			{
				other.removeActor(actor);
			}

			actor.Position = position;
			map.addActor(actor);
		}
	}
}
