using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using CommonLibrary.scenes;
using CloverLibrary.ThreadTasks;
using CommonLibrary.actors;
using CommonLibrary.actorstates;
using CommonLibrary.common;
using CloverLibrary.Scenes;

namespace CloverLibrary.ActionHandlers
{
	/// <summary>
	/// Reads in LoadTransitionMove data.
	/// </summary>
	public class LoadTransitionMoveContentReader : ContentTypeReader<LoadTransitionMove>
	{
		/// <summary>
		/// Reads a LoadTransitionMove handler from the content stream.
		/// </summary>
		/// <param name="input">stream of data from editor</param>
		/// <param name="existingInstance">The instance to read into</param>
		/// <returns>The populated LoadTransitionMove handler</returns>
		protected override LoadTransitionMove Read (ContentReader input, LoadTransitionMove existingInstance)
		{
			// A new handler is made when the content pipeline passes no instance to read into.
			if (existingInstance == null)
			{
				existingInstance = new LoadTransitionMove();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);

			// The field order must match the writer: destination, map, in transition, out
			// transition.
			existingInstance.Destination	= input.ReadVector2();
			existingInstance.Map			= input.ReadString();
			existingInstance.TransitionIn	= input.ReadObject<SceneTransition>();
			existingInstance.TransitionOut	= input.ReadObject<SceneTransition>();
			return existingInstance;
		}
	}

	/// <summary>
	/// Action handler to request loading of a new map.
	/// 
	/// Steps:
	/// 1) Save player's state
	/// 2) Transition player's destination
	/// 2) Request next map is loaded
	/// 3) Spawn player at new map's spawn point
	/// 4) Restore player state
	/// </summary>
	public class LoadTransitionMove : ActionHandler
	{
		/// The scene we're running in
		private GameScene requestingScene;

		/// Transition into the new map
		private SceneTransition transitionIn;

		/// Transition out of the current map
		private SceneTransition transitionOut;

		/// Destination on the new map
		private Vector2 destination;

		/// Task loading the new map's content
		private LoadMapContentTask loadMapTask;

		/// Name of the map to move to
		private string mapName;

		/// Flagged true once a loading scene has been requested
		private bool loadingSceneRequested;

		/// <summary>
		/// Constructor.
		/// </summary>
		public LoadTransitionMove()
		{
		 this.loadingSceneRequested = false;
		}

		/// <summary>
		/// Updates. State will change once effect has finished.
		/// </summary>
		/// <param name="gameTime">The game time</param>
		public override void update(GameTime gameTime)
		{
			// The checks run in order and each returns, so at most one step happens per update.
			if (this.loadingFinished())
			{
				this.doAfterLoading(this, null);
				return;
			}

			if (this.readyToLoad())
			{
				// Sounds are stopped before the loading scene takes over.
				XACTSoundManager.getInstance().stopAll();
				SceneManager.getInstance().requestShow(new GenericLoadingSceneWithSketches(SceneManager.getInstance().Game, ObservableTasks.MapContentLoad, this.doAfterLoading));
				// The flag stops readyToLoad requesting a second loading scene while the load is
				// still running.
				this.loadingSceneRequested = true;
				return;
			}

			if (this.transitionBackInFinished())
			{
				// Once the fade into the new map finishes, the handler is done.
				this.state = HandlerState.Finished;
				return;
			}
		}

		/// <summary>
		/// True if the load task has finished, false otherwise.
		/// </summary>
		/// <returns>True if the load has finished</returns>
		private bool loadingFinished()
		{
		 // A missing out transition counts as finished, so the move can run straight away.
		 if ((this.TransitionOut == null || this.TransitionOut.Finished) &&
			this.isLoadFinished() &&
			!this.TransitionIn.Started)
		 {
			// While a loading scene is up, its callback moves the player, so this path must not
			// move them too.
			return !this.loadingSceneRequested;
		 }
		 return false;
		 }

		/// <summary>
		/// True if the load task has not finished yet and no loading scene was requested, false otherwise.
		/// </summary>
		/// <returns>True if the load has not finished</returns>
		private bool readyToLoad()
		{
		 if ((this.TransitionOut == null || this.TransitionOut.Finished) &&
			!this.isLoadFinished() )
		 {
			return !this.loadingSceneRequested;
		 }
		 return false;
		 }

		/// <summary>
		/// Return true if the transition back in to the scene has finished, false otherwise.
		/// </summary>
		/// <returns>True if the transition back in has finished</returns>
		private bool transitionBackInFinished()
		{
			// This also guards against a null in transition, though handleEvent resets
			// TransitionIn without checking it.
			return this.TransitionIn != null &&
			this.TransitionIn.Finished;
		}

		/// <summary>
		/// Handle what to do in here when loading finishes
		/// </summary>
		/// <param name="sender">The window requesting this load</param>
		/// <param name="args">The arguments for this request</param>
		public void doAfterLoading(object sender, System.EventArgs args)
		{
			// Move player to position and start back in transition
			MapManager.getInstance().movePlayerToMap(this.Map, this.Destination);

			// The player is moved before the fade in starts, so the new map is what fades in.
			this.startInTransition();
		}

		/// <summary>
		/// True if the load is finished, false otherwise.
		/// </summary>
		/// <returns>True if the load is finished</returns>
		private bool isLoadFinished()
		{
			bool thisMapLoaded = false;
			if (this.loadMapTask == null)
			{
				thisMapLoaded = true;
			}
			else if (this.loadMapTask.isFinished())
			{
				// A finished task is killed as soon as it is seen finished; a null task counts as
				// loaded.
				this.loadMapTask.kill();
				thisMapLoaded = true;
			}

			return thisMapLoaded;
		}

		/// <summary>
		/// Handle it when one of the events we've subscribed to happens.
		/// Starts loading the next map and starts a transition
		/// </summary>
		/// <param name="instigator">The object the triggered this event (e.g. the window)</param>
		/// <param name="actedUpon">The object being acted upon (e.g. the Player). This is where to find the player object.</param>
		public override void handleEvent(object instigator, object actedUpon)
		{
			// Save
			this.requestingScene = SceneManager.getInstance().getTopScene();

			// Reset so we can use our transition back in now
			this.TransitionIn.reset();
			// Transitions are reset so a handler can be used again after an earlier move.
			if (this.TransitionOut != null)
			{
				this.TransitionOut.reset();
			}

			// Disable interactions
			Scenes.CloverMovementInteractionScheme.disable();

			// Cloning state
			MapManager.getInstance().ActiveMap.Player.State = new Using(MapManager.getInstance().ActiveMap.Player, false);

			// Start transition out of current screen
			if (this.TransitionOut != null)
			{
				// The out transition is started on the scene saved above, the one that was on top
				// when the event fired.
				this.startOutTransition();
			}

			// Start loading the map content into memory (if it's not already)
			this.loadMapTask = new LoadMapContentTask(this.Map);

			// If another map or lighting load is still running, this load waits behind a loading
			// scene until that one finishes.
			if (SceneManager.getInstance().threadTaskExists(ObservableTasks.MapContentLoad) &&
			   !SceneManager.getInstance().getThreadTask(ObservableTasks.MapContentLoad).isFinished())
			{
				// Trigger a scene showing a loading helper
				SceneManager.getInstance().requestShow(new GenericLoadingSceneWithSketches(SceneManager.getInstance().Game, ObservableTasks.MapContentLoad, this.doLoadForThisMap));
			}
			else if (SceneManager.getInstance().threadTaskExists(ObservableTasks.DynamicLightingLoad) &&
				!SceneManager.getInstance().getThreadTask(ObservableTasks.DynamicLightingLoad).isFinished())
			{
				// Trigger a scene showing a loading helper
				SceneManager.getInstance().requestShow(new GenericLoadingSceneWithSketches(SceneManager.getInstance().Game, ObservableTasks.DynamicLightingLoad, this.doLoadForThisMap));
			}
			else
			{
				// Nothing else is loading, so this map's load starts at once.
				this.doLoadForThisMap(this, null);
			}

			// Set state
			this.state = HandlerState.Starting;
		}

		/// <summary>
		/// Do all the stuff to load the map since it has to run in a seperate thread.
		/// This is the default "Load new map" behaviour
		/// </summary>
		/// <param name="sender">The object Requesting the prep load</param>
		/// <param name="args">The args to the request</param>
		private void doLoadForThisMap(object sender, System.EventArgs args)
		{
		 // We don't need a loading screen and can just load the map content in the background
		 this.loadMapIfNeeded();
		 // Cleared so the handler's own readyToLoad check can still request a loading scene if
		 // this load is slow.
		 this.loadingSceneRequested = false;
		}

		/// <summary>
		/// If we don't have the map loaded yet we need to load it so we can move there
		/// </summary>
		private void loadMapIfNeeded()
		{
			// The task is started only for a map the manager knows about; if it is unknown,
			// loadMapTask is never started.
			if (MapManager.getInstance().getMaps().ContainsKey(this.Map))
			{
				this.loadMapTask.start();
				// Registering it under MapContentLoad lets later moves and the loading scene see
				// this load.
				SceneManager.getInstance().addThreadTask(CommonLibrary.scenes.ObservableTasks.MapContentLoad, this.loadMapTask);
			}
		}

		/// <summary>
		/// Start the transition out from the current map
		/// </summary>
		private void startOutTransition()
		{
			// The transition is set on the saved scene, not on whatever is on top now, since a
			// loading scene may be shown.
			this.requestingScene.Transition = this.TransitionOut;
			this.TransitionOut.start();
		}

		/// <summary>
		/// Start the transition in to the new map
		/// </summary>
		private void startInTransition()
		{
			// Reset it to normal state
			MapManager.getInstance().ActiveMap.Player.State = new Standing(MapManager.getInstance().ActiveMap.Player);

			// Reset interactions
			Scenes.CloverMovementInteractionScheme.enable();

			// Start this transition into the new map
			this.requestingScene.Transition = this.TransitionIn;
			// The player is standing and input is enabled before the fade in starts.
			this.TransitionIn.start();
		}

		/// <summary>
		/// Gets or sets the destination to move to.
		/// </summary>
		public Vector2 Destination
		{
			get
			{
				return this.destination;
			}

			set
			{
				this.destination = value;
			}
		}

		/// <summary>
		/// Gets or sets the map to load.
		/// </summary>
		public string Map
		{
			get
			{
				return this.mapName;
			}

			set
			{
				this.mapName = value;
			}
		}

		/// <summary>
		/// Gets or sets the transition to use when moving to the new map.
		/// </summary>
		public SceneTransition TransitionIn
		{
			get
			{
				return this.transitionIn;
			}

			set
			{
				this.transitionIn = value;
			}
		}

		/// <summary>
		/// Gets or sets the transition to use before leaving the current map.
		/// </summary>
		[ContentSerializer(Optional=true)]
		public SceneTransition TransitionOut
		{
			get
			{
				return this.transitionOut;
			}

			set
			{
				this.transitionOut = value;
			}
		}
	}
}
