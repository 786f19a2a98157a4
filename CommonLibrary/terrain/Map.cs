using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.actions;
using CommonLibrary.actors;
using CommonLibrary.common;
using CommonLibrary.content;

namespace CommonLibrary.terrain
{
	/// <summary>
	/// One place of the world: its terrain, scenery, backgrounds and music (static content, read once)
	/// and the actors on it (dynamic content, kept in MapState and saved). Each content part is loaded
	/// once, on a worker thread, before the player first comes here. Every asset is optional and named
	/// "maps/" + Name + suffix:
	/// - "Song": string, the cue name of the map's music.
	/// - "Backgrounds": List of string, textures "graphics/" + entry, drawn behind everything to fill the
	///   view; the first one, or each in turn every BackgroundChangeInterval ms when that is set.
	/// - "Terrain": List of Rectangle, the solid ground and walls, in world pixels.
	/// - "Scenery": List of SceneryTile.
	/// - "Collectables", "TerrainFeatures", "Actors", "EffectCreators": Lists of Collectable,
	///   TerrainFeature, AbstractNonPlayerCharacter and SpotEffectCreator subclasses (subclasses may load
	///   the first three their own way).
	/// Only the player and the actors within half a view of the camera's view (or set to AlwaysUpdate)
	/// are updated, so an actor whose handlers must run while it is far from the view, e.g. during a
	/// camera pan, needs AlwaysUpdate.
	/// </summary>
	public class Map
	{
		/// <summary>
		/// How often, in ms, the map works out which scenery tiles lie near the view.
		/// </summary>
		public const double SCENERY_UPDATE_INTERVAL = 250;

		/// <summary>
		/// Terrain whose top is at most this many pixels above an actor's feet does not block it: the actor
		/// steps up onto it.
		/// </summary>
		public const int STEP_HEIGHT = 8;

		/// <summary>
		/// The player while on this map (the same object as Player); null on every other map.
		/// </summary>
		protected AbstractPlayer player;

		private readonly Camera camera;
		private readonly SpriteBatch spriteBatch;

		private MapState mapState;
		private bool staticContentLoaded;
		private bool dynamicContentLoaded;
		private List<Rectangle> terrain = new List<Rectangle>();
		private readonly List<Texture2D> backgrounds = new List<Texture2D>();
		private readonly List<SceneryTile> backgroundScenery = new List<SceneryTile>();
		private readonly List<SceneryTile> zeroDepthScenery = new List<SceneryTile>();
		private readonly List<SceneryTile> foregroundScenery = new List<SceneryTile>();
		private int backgroundIndex;
		private double backgroundTime;
		private double sceneryTime;
		private Cue music;

		public Map(Game game, string name)
		{
			this.Game = game;
			this.Name = name;
			this.MapState = new MapState() { Name = name };
			this.camera = (Camera)game.Services.GetService(typeof(Camera));
			this.spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
		}

		public Game Game { get; private set; }

		public string Name { get; private set; }

		/// <summary>
		/// The area the camera may show.
		/// </summary>
		public Rectangle MapBounds { get; set; }

		/// <summary>
		/// When above 0, the background changes to the next one every this many ms.
		/// </summary>
		public int BackgroundChangeInterval { get; set; }

		/// <summary>
		/// The cue name of the map's music; null when it has none (or before its static content is
		/// loaded).
		/// </summary>
		public string SongName { get; private set; }

		public AbstractPlayer Player
		{
			get { return this.player; }
			set { this.player = value; }
		}

		/// <summary>
		/// The actors on the map. Setting a state (a loaded save) means its actors' content has to be
		/// loaded again before the map is used.
		/// </summary>
		public MapState MapState
		{
			get
			{
				return this.mapState;
			}
			set
			{
				this.mapState = value;
				this.dynamicContentLoaded = false;
			}
		}

		public bool isStaticContentLoaded()
		{
			return this.staticContentLoaded;
		}

		public bool isDynamicContentLoaded()
		{
			return this.dynamicContentLoaded;
		}

		public void loadStaticContent()
		{
			this.SongName = this.load<string>("Song", null);
			this.terrain = this.load("Terrain", new List<Rectangle>());

			foreach (string background in this.load("Backgrounds", new List<string>()))
			{
				this.backgrounds.Add(this.Game.Content.Load<Texture2D>("graphics/" + background));
			}

			foreach (SceneryTile tile in this.load("Scenery", new List<SceneryTile>()))
			{
				tile.Texture = this.Game.Content.Load<Texture2D>("graphics/" + tile.Name);
				(tile.ParallaxDepthX < 0 ? this.backgroundScenery : tile.ParallaxDepthX > 0 ? this.foregroundScenery : this.zeroDepthScenery).Add(tile);
			}

			this.staticContentLoaded = true;
		}

		/// <summary>
		/// Reads the map's actors from content, unless its state already holds them (from an earlier load or
		/// a save), and initializes them; then loads every actor's own content.
		/// </summary>
		public void loadDynamicContent()
		{
			if (!this.MapState.ContentLoaded)
			{
				this.loadCollectables();
				this.loadFeatures();
				this.loadNPCs();
				this.MapState.EffectCreators = new List<SpotEffectCreator>(this.load("EffectCreators", new List<SpotEffectCreator>()));

				foreach (Actor actor in this.getActors())
				{
					actor.initialize(this.Game);
				}

				this.MapState.ContentLoaded = true;
			}

			foreach (Actor actor in this.getActors())
			{
				actor.loadContent(this.Game.Content);
			}

			this.dynamicContentLoaded = true;
		}

		protected virtual void loadCollectables()
		{
			this.setItems(new List<Collectable>(this.load("Collectables", new List<Collectable>())));
		}

		protected virtual void loadFeatures()
		{
			this.setFeatures(new List<TerrainFeature>(this.load("TerrainFeatures", new List<TerrainFeature>())));
		}

		protected virtual void loadNPCs()
		{
			this.setCharacters(new List<AbstractNonPlayerCharacter>(this.load("Actors", new List<AbstractNonPlayerCharacter>())));
		}

		protected void setItems(List<Collectable> items)
		{
			this.MapState.Items = items;
		}

		protected void setFeatures(List<TerrainFeature> features)
		{
			this.MapState.Features = features;
		}

		protected void setCharacters(List<AbstractNonPlayerCharacter> characters)
		{
			this.MapState.Characters = characters;
		}

		/// <summary>
		/// Loads the asset "maps/" + Name + suffix, or gives <paramref name="missing"/> if there is none.
		/// </summary>
		private T load<T>(string suffix, T missing)
		{
			try
			{
				return this.Game.Content.Load<T>("maps/" + this.Name + suffix);
			}
			catch (ContentLoadException)
			{
				return missing;
			}
		}

		/// <summary>
		/// The map's music, a fresh cue once the last one has stopped (a cue plays only once); null if the
		/// map has none.
		/// </summary>
		public Cue getMusic()
		{
			if (string.IsNullOrEmpty(this.SongName))
			{
				return null;
			}

			if (this.music == null || this.music.IsStopped)
			{
				this.music = XACTSoundManager.getInstance().GetCue(this.SongName);
			}

			return this.music;
		}

		/// <summary>
		/// Makes the next update work out the scenery in view at once, for a player who has just been moved
		/// far.
		/// </summary>
		public void forceSceneryUpdate()
		{
			this.sceneryTime = 0;
		}

		public List<SceneryTile> getBackgroundScenery()
		{
			return this.backgroundScenery;
		}

		public List<SceneryTile> getZeroDepthScenery()
		{
			return this.zeroDepthScenery;
		}

		public List<SceneryTile> getForegroundScenery()
		{
			return this.foregroundScenery;
		}

		/// <summary>
		/// The top of the ground under <paramref name="bounds"/>: the highest terrain top that overlaps it
		/// sideways and lies no higher than its middle; int.MaxValue when nothing is below.
		/// </summary>
		public int getGroundHeight(Rectangle bounds)
		{
			int ground = int.MaxValue;
			foreach (Rectangle solid in this.terrain)
			{
				if (solid.Left < bounds.Right && bounds.Left < solid.Right && solid.Top >= bounds.Center.Y && solid.Top < ground)
				{
					ground = solid.Top;
				}
			}

			return ground;
		}

		/// <summary>
		/// Whether terrain stands in <paramref name="bounds"/>, leaving out terrain that only reaches
		/// STEP_HEIGHT above its bottom (ground to stand or step on).
		/// </summary>
		public bool isBlocked(Rectangle bounds)
		{
			foreach (Rectangle solid in this.terrain)
			{
				if (solid.Intersects(bounds) && solid.Top < bounds.Bottom - STEP_HEIGHT)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Every actor on the map but the player: characters, effect creators, features and items.
		/// </summary>
		private List<Actor> getActors()
		{
			List<Actor> actors = new List<Actor>();
			actors.AddRange(this.MapState.Features);
			actors.AddRange(this.MapState.Characters);
			actors.AddRange(this.MapState.Items);
			actors.AddRange(this.MapState.EffectCreators);
			return actors;
		}

		/// <summary>
		/// The actors but the player whose intersection bounds meet <paramref name="bounds"/>.
		/// </summary>
		public List<Actor> getActorsAt(Rectangle bounds)
		{
			return this.getActors().FindAll(actor => actor.getIntersectionBounds().Intersects(bounds));
		}

		public Collectable getItemAt(Rectangle bounds)
		{
			return this.MapState.Items.Find(item => item.getIntersectionBounds().Intersects(bounds));
		}

		public AbstractNonPlayerCharacter getCharacterAt(Rectangle bounds)
		{
			return this.MapState.Characters.Find(character => character.getIntersectionBounds().Intersects(bounds));
		}

		public TerrainFeature getFeatureAt(Rectangle bounds)
		{
			return this.MapState.Features.Find(feature => feature.getIntersectionBounds().Intersects(bounds));
		}

		public bool containsActor(Actor actor)
		{
			return actor == this.player || this.getActors().Contains(actor);
		}

		public void addItem(Collectable item)
		{
			if (!this.MapState.Items.Contains(item))
			{
				this.MapState.Items.Add(item);
			}
		}

		public void removeItem(Collectable item)
		{
			this.MapState.Items.Remove(item);
		}

		/// <summary>
		/// Puts an actor on the map, in the list for its kind.
		/// </summary>
		public void addActor(Actor actor)
		{
			if (actor is Collectable)
			{
				this.addItem((Collectable)actor);
			}
			else if (actor is TerrainFeature)
			{
				this.MapState.Features.Add((TerrainFeature)actor);
			}
			else if (actor is AbstractNonPlayerCharacter)
			{
				this.MapState.Characters.Add((AbstractNonPlayerCharacter)actor);
			}
			else if (actor is SpotEffectCreator)
			{
				this.MapState.EffectCreators.Add((SpotEffectCreator)actor);
			}
		}

		/// <summary>
		/// Takes an actor off the map, if it is on it.
		/// </summary>
		public void removeActor(Actor actor)
		{
			this.MapState.Items.Remove(actor as Collectable);
			this.MapState.Features.Remove(actor as TerrainFeature);
			this.MapState.Characters.Remove(actor as AbstractNonPlayerCharacter);
			this.MapState.EffectCreators.Remove(actor as SpotEffectCreator);
		}

		/// <summary>
		/// An item has just been dropped here: every other actor it lands on runs its item-drop handlers,
		/// with the item as the instigator.
		/// </summary>
		public void handleItemDrop(Collectable item)
		{
			foreach (Actor actor in this.getActorsAt(item.getIntersectionBounds()))
			{
				if (actor != item && actor.ItemDropHandlers != null && actor.ItemDropHandlers.Count > 0)
				{
					actor.setHandlerQueue(new HandlerQueue(actor.ItemDropHandlers, item, actor, true));
				}
			}
		}

		/// <summary>
		/// Updates the background and scenery, the player and every actor near the view (within half a view
		/// around it) or set to AlwaysUpdate, then tells each actor the player overlaps about it.
		/// </summary>
		public virtual void Update(GameTime gameTime)
		{
			double elapsed = gameTime.ElapsedGameTime.TotalMilliseconds;
			Rectangle near = this.camera.getViewableArea();
			near.Inflate(near.Width / 2, near.Height / 2);

			if (this.BackgroundChangeInterval > 0 && this.backgrounds.Count > 0)
			{
				this.backgroundTime += elapsed;
				if (this.backgroundTime >= this.BackgroundChangeInterval)
				{
					this.backgroundTime = 0;
					this.backgroundIndex = (this.backgroundIndex + 1) % this.backgrounds.Count;
				}
			}

			this.sceneryTime -= elapsed;
			if (this.sceneryTime <= 0)
			{
				this.sceneryTime = SCENERY_UPDATE_INTERVAL;
				Vector2 focus = this.camera.getFocusPoint();
				foreach (List<SceneryTile> layer in new List<SceneryTile>[] { this.backgroundScenery, this.zeroDepthScenery, this.foregroundScenery })
				{
					foreach (SceneryTile tile in layer)
					{
						tile.InView = tile.getParallaxBounds(focus).Intersects(near);
					}
				}
			}

			List<Actor> actors = this.getActors();
			if (this.player != null)
			{
				this.player.Update(gameTime);
			}

			foreach (Actor actor in actors)
			{
				if (actor.AlwaysUpdate || actor.getParallaxBounds().Intersects(near))
				{
					actor.Update(gameTime);
				}
			}

			if (this.player != null)
			{
				Rectangle playerBounds = this.player.getIntersectionBounds();
				foreach (Actor actor in actors)
				{
					if (actor.getIntersectionBounds().Intersects(playerBounds))
					{
						actor.onPlayerIntersect(this.player);
					}
				}
			}
		}

		/// <summary>
		/// Draws, back to front: the background, the background and zero-depth scenery, the actors, the
		/// player and the foreground scenery. The sprite batch is already begun with the camera's matrix.
		/// </summary>
		public virtual void Draw(GameTime gameTime)
		{
			if (this.backgrounds.Count > 0)
			{
				this.spriteBatch.Draw(this.backgrounds[this.backgroundIndex], this.camera.getViewableArea(), Color.White);
			}

			this.drawScenery(this.backgroundScenery);
			this.drawScenery(this.zeroDepthScenery);

			foreach (Actor actor in this.getActors())
			{
				actor.Draw(gameTime);
			}

			if (this.player != null)
			{
				this.player.Draw(gameTime);
			}

			this.drawScenery(this.foregroundScenery);
		}

		private void drawScenery(List<SceneryTile> layer)
		{
			Vector2 focus = this.camera.getFocusPoint();
			foreach (SceneryTile tile in layer)
			{
				if (tile.InView)
				{
					this.spriteBatch.Draw(tile.Texture, tile.getParallaxBounds(focus), Color.White);
				}
			}
		}
	}
}
