using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.actionhandlers;
using CommonLibrary.actions;
using CommonLibrary.actorstates;
using CommonLibrary.common;
using CloverLibrary.Actors;

namespace CommonLibrary.actors
{
	/// <summary>
	/// Anything placed on a map: the player, characters, features, items and effect creators.
	/// <para>
	/// Each update runs, in turn, its State (which sets the horizontal velocity), its Behaviour
	/// (which moves it: gravity, floating, or nothing at all), its current animation, its sound
	/// effect strategies and its handler queue. Its current animation is the one in Animations
	/// under the state's class name, else under a base class's name (e.g. "Walking" for
	/// WalkingLeft), else "Default"; it is drawn through the DrawStrategy, flipped while facing
	/// left if it says so. Position is the top-left corner; it is drawn shifted sideways by
	/// parallax, X + ParallaxDepth * (X - camera focus X), as scenery is. Its texture is
	/// "graphics/" + TextureName, loaded by loadContent.
	/// </para>
	/// <para>
	/// Events run one of its handler lists through its handler queue, with the player (or the
	/// bag, or the dropped item) as the instigator and itself as the one acted upon: a use runs
	/// PlayerUseHandlers, the first frame the player overlaps it PlayerFirstIntersectHandlers,
	/// a look through the inventory InventoryLookupHandlers, an item dropped on it (through the
	/// map) ItemDropHandlers. A queue still running is never replaced.
	/// </para>
	/// <para>
	/// Saved with XmlSerializer; the animations are saved as AnimationList, keyed by StateName,
	/// and the state, textures and sound effects are not saved.
	/// </para>
	/// </summary>
	[XmlInclude(typeof(MultipartAnimation))]
	public class Actor : IndexableObject
	{
		/// <summary>
		/// The animation shown when there is none for the state.
		/// </summary>
		public const string DEFAULT_ANIMATION = "Default";

		[XmlIgnore]
		public List<SoundEffectStrategy> activeEffectStrategies = new List<SoundEffectStrategy>();

		protected Camera camera;
		protected SpriteBatch spriteBatch;
		protected Texture2D texture;

		private Behaviour behaviour;
		private ActorState state;
		private HandlerQueue handlerQueue;
		private bool initialized;
		private bool facingLeft;
		private bool intersectingPlayer;
		private bool intersectedPlayerLastFrame;

		public Actor()
		{
			Animations = new Dictionary<string, Animation>();
			EffectCreators = new Dictionary<string, SoundEffectStrategyCreator>();
			DrawStrategy = new SimpleActorDrawStrategy();
		}

		/// <summary>
		/// The name the ObjectIndex finds it by.
		/// </summary>
		public string Identifier { get; set; }

		[XmlIgnore]
		public Game Game { get; set; }

		public Vector2 Position { get; set; }

		/// <summary>
		/// Pixels per second.
		/// </summary>
		public Vector2 Velocity { get; set; }

		/// <summary>
		/// The top walking speed, in pixels per second.
		/// </summary>
		public int WalkSpeed { get; set; }

		/// <summary>
		/// Horizontal parallax: 0 moves with the world, below 0 slower (far), above 0 faster (near).
		/// </summary>
		public float ParallaxDepth { get; set; }

		public string TextureName { get; set; }

		/// <summary>
		/// Whether the map updates it even while it is far from the view.
		/// </summary>
		public bool AlwaysUpdate { get; set; }

		public Behaviour Behaviour
		{
			get
			{
				return behaviour;
			}
			set
			{
				behaviour = value;
				if (value != null)
				{
					value.Actor = this;
				}
			}
		}

		/// <summary>
		/// Setting it starts the state's sound effect and restarts the animation
		/// (addStrategyOnStateSet).
		/// </summary>
		[XmlIgnore]
		public ActorState State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
				addStrategyOnStateSet();
			}
		}

		/// <summary>
		/// The animations by state name.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, Animation> Animations { get; set; }

		/// <summary>
		/// Animations for saves: the animations, found again by their StateName on load.
		/// </summary>
		public Animation[] AnimationList
		{
			get
			{
				return Animations == null ? null : new List<Animation>(Animations.Values).ToArray();
			}
			set
			{
				Animations = new Dictionary<string, Animation>();
				foreach (Animation animation in value ?? new Animation[0])
				{
					Animations[animation.StateName] = animation;
				}
			}
		}

		/// <summary>
		/// The sound effect creators by state name.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, SoundEffectStrategyCreator> EffectCreators { get; set; }

		public AbstractActorDrawStrategy DrawStrategy { get; set; }

		public List<ActionHandler> PlayerUseHandlers { get; set; }

		public List<ActionHandler> ItemDropHandlers { get; set; }

		public List<ActionHandler> PlayerFirstIntersectHandlers { get; set; }

		public List<ActionHandler> InventoryLookupHandlers { get; set; }

		/// <summary>
		/// Takes the camera and sprite batch from the game's services and registers the actor in
		/// the ObjectIndex.
		/// </summary>
		public virtual void initialize(Game game)
		{
			Game = game;
			camera = (Camera)game.Services.GetService(typeof(Camera));
			spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
			ObjectIndex.getInstance().addObject(this);
			initialized = true;
		}

		public bool isInitialized()
		{
			return initialized;
		}

		/// <summary>
		/// Loads the texture named by TextureName, if any.
		/// </summary>
		public virtual void loadContent(ContentManager contentManager)
		{
			if (!string.IsNullOrEmpty(TextureName))
			{
				texture = contentManager.Load<Texture2D>("graphics/" + TextureName);
			}
		}

		public virtual void Update(GameTime gameTime)
		{
			if (State != null)
			{
				State.update(gameTime);
			}

			if (Behaviour != null)
			{
				Behaviour.update(this, gameTime);
			}

			if (Velocity.X != 0)
			{
				facingLeft = Velocity.X < 0;
			}

			Animation animation = getCurrentAnimation();
			if (animation != null && shouldAdvanceAnimation())
			{
				animation.update(gameTime);
			}

			foreach (SoundEffectStrategy strategy in activeEffectStrategies.ToArray())
			{
				if (strategy.Finished)
				{
					strategy.Dispose();
					activeEffectStrategies.Remove(strategy);
				}
				else
				{
					strategy.update(gameTime);
				}
			}

			updateHandlerQueue(gameTime);

			intersectedPlayerLastFrame = intersectingPlayer;
			intersectingPlayer = false;
		}

		public virtual void Draw(GameTime gameTime)
		{
			if (texture != null && DrawStrategy != null)
			{
				DrawStrategy.draw(spriteBatch, texture, this, getCurrentAnimation(), getParallaxPosition());
			}
		}

		/// <summary>
		/// The width of the current frame, else of the texture.
		/// </summary>
		public virtual int getWidth()
		{
			Animation animation = getCurrentAnimation();
			if (animation != null && animation.Frames != null && animation.Frames.Count > 0)
			{
				return animation.CurrentFrame.Width;
			}

			return texture == null ? 0 : texture.Width;
		}

		/// <summary>
		/// The height of the current frame, else of the texture.
		/// </summary>
		public virtual int getHeight()
		{
			Animation animation = getCurrentAnimation();
			if (animation != null && animation.Frames != null && animation.Frames.Count > 0)
			{
				return animation.CurrentFrame.Height;
			}

			return texture == null ? 0 : texture.Height;
		}

		public virtual Vector2 getCentrePoint()
		{
			return Position + new Vector2(getWidth() / 2, getHeight() / 2);
		}

		/// <summary>
		/// Where it is drawn: at its parallax position.
		/// </summary>
		public virtual Rectangle getParallaxBounds()
		{
			Vector2 position = getParallaxPosition();
			return new Rectangle((int)position.X, (int)position.Y, getWidth(), getHeight());
		}

		/// <summary>
		/// Where it is in the world: at its Position.
		/// </summary>
		public virtual Rectangle getUnParallaxedBounds()
		{
			return new Rectangle((int)Position.X, (int)Position.Y, getWidth(), getHeight());
		}

		/// <summary>
		/// What the player and items meet: where it is drawn.
		/// </summary>
		public virtual Rectangle getIntersectionBounds()
		{
			return getParallaxBounds();
		}

		/// <summary>
		/// Position shifted sideways by parallax around the camera's focus.
		/// </summary>
		protected Vector2 getParallaxPosition()
		{
			if (camera == null || ParallaxDepth == 0)
			{
				return Position;
			}

			return new Vector2(Position.X + ParallaxDepth * (Position.X - camera.getFocusPoint().X), Position.Y);
		}

		public Texture2D getTexture()
		{
			return texture;
		}

		/// <summary>
		/// The animation for the state (see the class summary); null when it has none.
		/// </summary>
		public Animation getCurrentAnimation()
		{
			if (Animations == null)
			{
				return null;
			}

			Animation animation;
			for (Type type = State == null ? null : State.GetType(); type != null; type = type.BaseType)
			{
				if (Animations.TryGetValue(type.Name, out animation))
				{
					return animation;
				}
			}

			Animations.TryGetValue(DEFAULT_ANIMATION, out animation);
			return animation;
		}

		/// <summary>
		/// Whether it last moved to the left.
		/// </summary>
		public bool isFacingLeft()
		{
			return facingLeft;
		}

		/// <summary>
		/// Called when State is set: starts the sound effect its creator for the new state makes,
		/// and restarts the animation.
		/// </summary>
		protected virtual void addStrategyOnStateSet()
		{
			if (State == null)
			{
				return;
			}

			SoundEffectStrategyCreator creator;
			if (EffectCreators != null && EffectCreators.TryGetValue(State.GetType().Name, out creator) && creator != null)
			{
				SoundEffectStrategy strategy = creator.newInstance();
				if (strategy != null)
				{
					activeEffectStrategies.Add(strategy);
				}
			}

			Animation animation = getCurrentAnimation();
			if (animation != null)
			{
				animation.resetAnimation();
			}
		}

		/// <summary>
		/// Whether the animation moves on this update; always, by default.
		/// </summary>
		protected virtual bool shouldAdvanceAnimation()
		{
			return true;
		}

		/// <summary>
		/// Called by the map every frame the player overlaps it; the first such frame calls
		/// onFirstPlayerIntersect.
		/// </summary>
		public virtual void onPlayerIntersect(Actor player)
		{
			if (!intersectedPlayerLastFrame && !intersectingPlayer)
			{
				onFirstPlayerIntersect(player);
			}

			intersectingPlayer = true;
		}

		/// <summary>
		/// Runs PlayerFirstIntersectHandlers.
		/// </summary>
		protected virtual void onFirstPlayerIntersect(Actor player)
		{
			runHandlers(PlayerFirstIntersectHandlers, player);
		}

		/// <summary>
		/// The player uses it: runs PlayerUseHandlers.
		/// </summary>
		public void onPlayerUse(Actor player)
		{
			runHandlers(PlayerUseHandlers, player);
		}

		/// <summary>
		/// The player looks through the bag near it (or it is in the bag): runs
		/// InventoryLookupHandlers with the bag as the instigator.
		/// </summary>
		public void onInventoryLookup(InventoryBag bag)
		{
			runHandlers(InventoryLookupHandlers, bag);
		}

		/// <summary>
		/// Runs its handler queue for a frame: part of Update, and called alone for an actor in limbo,
		/// so that handlers it started (e.g. a newspaper that limbofies itself) still finish.
		/// </summary>
		public void updateHandlerQueue(GameTime gameTime)
		{
			if (handlerQueue != null)
			{
				handlerQueue.update(gameTime);
			}
		}

		/// <summary>
		/// Gives it a queue to run from its next update on, unless its queue is still running.
		/// </summary>
		public void setHandlerQueue(HandlerQueue queue)
		{
			if (handlerQueue == null || handlerQueue.isFinished())
			{
				handlerQueue = queue;
			}
		}

		private void runHandlers(List<ActionHandler> handlers, object instigator)
		{
			if (handlers != null && handlers.Count > 0)
			{
				setHandlerQueue(new HandlerQueue(handlers, instigator, this, true));
			}
		}
	}
}
