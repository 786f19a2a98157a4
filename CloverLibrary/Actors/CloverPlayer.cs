namespace CloverLibrary.Actors {
	using System;
	using System.Collections.Generic;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;

	using CommonLibrary.actions;
	using CommonLibrary.actionhandlers;
	using CommonLibrary.actorstates;
	using CommonLibrary.actors;
	using CommonLibrary.common;
	using CommonLibrary.scenes;
	using CommonLibrary.terrain;
	using CommonLibrary.threadtasks;

	using CloverLibrary.ActionHandlers;
	using CloverLibrary.Common;
	using CloverLibrary.Dialogue;
	using CloverLibrary.Newspapers;
	using CloverLibrary.Scenes;
	using CloverLibrary.SoundEffectStrategies;

	/// <summary>
	/// Player actor with an inventory bag, use prompts, camera follow and a trouble meter that,
	/// when full with consequences enabled, queues a move to the "Gaol" map.
	/// </summary>
	public class CloverPlayer : AbstractPlayer
	{
		public const string IDENTIFIER = "player";

		/************************** Trouble Constants **************************/
		public const int MIN_TROUBLE_LEVEL = 0;
		/// <summary>
		/// Trouble is clamped to 0..100 by the TroubleLevel setter; reaching 100 triggers
		/// handleMaxTrouble.
		/// </summary>
		public const int MAX_TROUBLE_LEVEL = 100;
		/// <summary>
		/// Trouble units per second while incrementing, before the modifier. At modifier 1 and 60
		/// fps, each frame adds 30 / 60 = 0.5, so a full meter takes about 3.3 seconds.
		/// </summary>
		public const int DEFAULT_TROUBLE_INCREMENT_AMOUNT = 30;
		public const float DEFAULT_TROUBLE_INCREMENT_MODIFIER = 1f;

		public const int HEIGHT = 164;

		#region Attributes
		protected InventoryBag bag;

		protected bool onGround;
		TimeSpan playTime = TimeSpan.Zero;

		/************************** Trouble Attributes **************************/
		protected bool shouldIncrementTrouble = false;
		protected float troubleIncrementModifier;
		/// <summary>
		/// The decrement reuses the increment constant, so at 30 per second a full meter drains in
		/// about 3.3 seconds.
		/// </summary>
		protected float troubleDecrementAmount = DEFAULT_TROUBLE_INCREMENT_AMOUNT;
		protected float oldTroubleLevel;
		protected float troubleLevel;
		protected Script troubleReason;
		private bool playerFocus = true;
		private bool troubleConsequenceEnabled = true;

		/************************** Player Input Prompt Attributes **************************/
		//Input prompts such as "A"
		protected bool showItemPrompt = false;
		protected bool showUsePrompt = false;

		private Color promptColour = new Color((byte)255, (byte)255, (byte)255, (byte)192);

		/// <summary>
		/// The target height, in pixels, for the on screen "A" button on the keyboard, or the A button on the gamepad!
		/// </summary>
		public const float USE_PROMPT_TARGET_HEIGHT = 20;

		/**
		 * Player Specific Input
		 */

		//USE Button lockout used to prevent spamming A Button
		public const double USE_LOCKOUT_DURATION = 250;
		/// <summary>
		/// Grows by elapsed milliseconds only while the player is not Inert; lockoutUse zeroes it.
		/// </summary>
		private double useLockoutTimeElapsed;

		/************************** Leaf Effect Attributes **************************/
		private SpotEffectCreator pendantEffect;
		#endregion

		public CloverPlayer():base()
		{
			Identifier = IDENTIFIER;
			bag = new InventoryBag();
			OldTroubleLevel = MIN_TROUBLE_LEVEL;
			Position = new Vector2(0, -200);

			troubleConsequenceEnabled = true;

			playTime = TimeSpan.Zero;

			//Input prompts
			showItemPrompt = false;
			showUsePrompt = false;
			promptColour = new Color((byte)255, (byte)255, (byte)255, (byte)192);

			pendantEffect = new PendantLeafEffectCreator();
			pendantEffect.Behaviour = new CommonLibrary.behaviours.Inert();
			pendantEffect.Game = Game;
			pendantEffect.Identifier = "Pendant Effect";
			pendantEffect.ParallaxDepth = 0;
			pendantEffect.TextureName = "particles/Greyscale Palm Leaf";
		}

		public override void initialize(Microsoft.Xna.Framework.Game game) {
			base.initialize(game);

			bag.Initialize(game);
			reset();

			// Both loads replace any animations or sound creators set before initialize.
			Animations = game.Content.Load<Dictionary<string, Animation>>("PlayerAnimations");
			EffectCreators = game.Content.Load<Dictionary<string, SoundEffectStrategyCreator>>("PlayerSounds");

			CloverMovementInteractionScheme.enable();
			CloverMovementInteractionScheme.enableInventory();

			pendantEffect.initialize(Game);
		}

		public override void loadContent(ContentManager contentManager) {
			base.loadContent(contentManager);
			pendantEffect.loadContent(contentManager);
		}

		public override void Draw(GameTime gameTime) {
			if (!(this.Behaviour is CommonLibrary.behaviours.Inert)) {
				base.Draw(gameTime);


				//The player's current interact Prompt
				if (showItemPrompt || showUsePrompt) {
					// The settings state is cast directly to CloverSettingsState, so it must be
					// that type whenever a prompt is shown.
					if (((CloverSettingsState)(CommonLibrary.common.Settings.getInstance().State)).UsePrompts) {
						CloverControlScheme cs = (CloverControlScheme)ControlScheme.getPreferredScheme();
						Texture2D useImage = cs.getUseImage();
						// Scales the prompt image to 20 pixels tall whatever its size. A 40-pixel
						// image gets scale 0.5.
						float scale = USE_PROMPT_TARGET_HEIGHT / useImage.Height;
						// Centres the prompt horizontally over the player and places its bottom
						// edge on the player's top edge.
						Vector2 promptPosition = new Vector2(
							Position.X + (getWidth() / 2 - (useImage.Width * scale) / 2)
							, Position.Y - (useImage.Height * scale));

						spriteBatch.Draw(useImage, promptPosition, null, promptColour, 0, Vector2.Zero
							, scale, SpriteEffects.None, 0);
					}
				}

				pendantEffect.Draw(gameTime);
			}
		}

		public override void Update(Microsoft.Xna.Framework.GameTime gameTime) {
			base.Update(gameTime);
			bag.Update(gameTime);

			// containsItem returns -1 when the item is absent, so carrying the Anvil drops walk
			// speed from 300 to 198.
			if (bag.containsItem(ObjectIndex.getInstance().getObject("Anvil") as Collectable) != -1)
                WalkSpeed = 198;
            else
                WalkSpeed = 300;


			if (playerFocus) {
				centreCamera(gameTime);
			}


			if (!(this.Behaviour is CommonLibrary.behaviours.Inert)) {
				playTime = playTime.Add(gameTime.ElapsedGameTime);
				useLockoutTimeElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

                // A player below the subject area is placed at its horizontal centre, one
                // viewable-area height above its top, so they fall back in from above.
                if (Position.Y > camera.getSubjectArea().Bottom)
                    Position = new Vector2(camera.getSubjectArea().Center.X, camera.getSubjectArea().Top - camera.getViewableArea().Height);


				updateTrouble(gameTime);
				pendantEffect.Update(gameTime);
			}
			// Computed every frame, even while Inert, from the current state alone.
			OnGround = !(this.State is Falling || this.State is Jumping);
		}

		public override Vector2 getCentrePoint() {
			return new Vector2(Position.X + getWidth() / 2, Position.Y + getHeight() / 2);
		}


		//LockoutUse is used to prevent spamming of the A button, creating flickery visuals
		public void lockoutUse() {
			useLockoutTimeElapsed = 0;
		}

		/// <summary>
		/// True for 250 ms after lockoutUse.
		/// </summary>
		public bool IsLockedOut() {
			return useLockoutTimeElapsed < USE_LOCKOUT_DURATION;
		}

		public void reset() {
			State = new Standing(this);
		}

		/************************** Player Input Prompt Methods **************************/
		public void setShowItemPrompt(bool value) {
			showItemPrompt = value;
		}

		public void setShowUsePrompt(bool value) {
			showUsePrompt = value;
		}

		/************************** Trouble Consequence Methods **************************/
		public void enableTroubleConsequence() {
			troubleConsequenceEnabled = true;
		}

		public void disableTroubleConsequence() {
			troubleConsequenceEnabled = false;
		}

		/************************** Trouble Attribute Methods **************************/
		protected void updateTrouble(GameTime gameTime) {
			// The level does not change during a scene transition, but the sound and max-trouble
			// checks below still run every frame.
			if (!SceneManager.getInstance().getTopScene().isTransitioning()) {
				changeTroubleLevel(gameTime);
			}
			handleTroubleSound();

			// handleMaxTrouble only queues handlers. It can run again on later frames until
			// ResetTrouble in the queue lowers the level.
			if (TroubleLevel >= MAX_TROUBLE_LEVEL && troubleConsequenceEnabled) {
				handleMaxTrouble();
			}
		}

		private void changeTroubleLevel(GameTime gameTime) {
			// OldTroubleLevel keeps the pre-update value so callers can compare this frame with
			// the last.
			OldTroubleLevel = TroubleLevel;
			if (shouldIncrementTrouble) {
				TroubleLevel += DEFAULT_TROUBLE_INCREMENT_AMOUNT * TroubleIncrementModifier * ((float)gameTime.ElapsedGameTime.TotalSeconds);
			} else {
				TroubleLevel -= troubleDecrementAmount * ((float)gameTime.ElapsedGameTime.TotalSeconds);
			}
			// The clamp makes an exact 0 reachable, so this restores the default modifier once the
			// meter fully drains.
			if (TroubleLevel == MIN_TROUBLE_LEVEL) {
				TroubleIncrementModifier = DEFAULT_TROUBLE_INCREMENT_MODIFIER;
			}
			// Incrementing has to be requested again each frame through setShouldIncrementTrouble;
			// otherwise the meter decays.
			shouldIncrementTrouble = false;
		}

		private void handleTroubleSound() {
			if (TroubleLevel > MIN_TROUBLE_LEVEL) {
				bool handled = false;
				// The last trouble strategy in the list decides. A new heartbeat is started only
				// when none is still running.
				foreach (SoundEffectStrategy strategy in activeEffectStrategies) {
					if (strategy is TroubleSoundEffectStrategy) {
						handled = !strategy.Finished;
					}
				}

				if (!handled) {
					//So we always have this
					TroubleSoundEffectStrategy strategy = new TroubleSoundEffectStrategy(1f);
					strategy.Actor = this;
					strategy.EffectName = "HeartBeat Single 16bit";
					strategy.start();
					activeEffectStrategies.Add(strategy);
				}
			}
		}

		protected void handleMaxTrouble() {
			#region HandlerQueue (Building)
			List<ActionHandler> handlers = new List<ActionHandler>();
			// The same ResetTrouble instance is used both in the jail queue and in the Cell
			// Guard's handlers.
			ResetTrouble trouble = new ResetTrouble();
			MovementDisable disable = new MovementDisable();
			MovementEnable enable = new MovementEnable();
			LoadTransitionMove move = new LoadTransitionMove()
			{
				TransitionOut = new FadeOutTransition() { Duration = 500 },
				TransitionIn = new FadeInTransition() { Duration = 500 },
				Map = "Gaol",
				Destination = new Vector2(2500, 507),
			};

			// Order matters: movement is disabled, the fade moves the player to the Gaol, trouble
			// is reset, camera focus is restored, the game autosaves, and movement is re-enabled
			// last.
			handlers.Add(disable);
			handlers.Add(move);
			handlers.Add(trouble);
			handlers.Add(new PlayerFocusEnable());
			handlers.Add(new AutoSave());
			handlers.Add(enable);

			HandlerQueue queue = new HandlerQueue(handlers, this, this, false);
			setHandlerQueue(queue);
			#endregion

			#region Gaol Reason (Building)
			#region ShowScript
			ShowScript gaolReason = new ShowScript();

			Script referenceScript = new Script();
			List<SpeechLine> gaolLines = new List<SpeechLine>();
			// troubleReason must have been set through setShouldIncrementTrouble before the meter
			// fills; its lines come before the guard's two closing lines.
			gaolLines.AddRange(troubleReason.Lines);
			gaolLines.Add(new NPCSpeechLine("gaolreason.Cell Guard.couldhave"));
			gaolLines.Add(new NPCSpeechLine("gaolreason.Cell Guard.notimeforthat"));
			referenceScript.Lines = gaolLines;

			gaolReason.Script = referenceScript;

			gaolReason.Script.reset();
			#endregion

			#region Set Action Handlers
			SetActionHandlers newHandlers = new SetActionHandlers()
			{
				Identifier = "Cell Guard",
				EventType = "onPlayerFirstIntersect",
				NewHandlers = new List<ActionHandler>()
			};
			Actor actorToSet = ObjectIndex.getInstance().getObject("Cell Guard") as Actor;
			// Replaces the Cell Guard's first-intersect handlers so that meeting the guard resets
			// trouble, plays the reason script, and then sets the guard's handlers to an empty
			// list.
			actorToSet.PlayerFirstIntersectHandlers = new List<ActionHandler>()
			{
				trouble,
				gaolReason,
				newHandlers,
			};
			#endregion

			#endregion
		}

		protected override void addStrategyOnStateSet() {
			if (State != null && State.Actor == null) {
				State.Actor = this;
			}

			if (State != null) {

				//Stop all Player sound effects other than Heart beat
				for (int i = 0; i < activeEffectStrategies.Count; i++) {
					// Heartbeat strategies survive state changes; all others are marked finished.
					if (!(activeEffectStrategies[i] is TroubleSoundEffectStrategy)) {
						activeEffectStrategies[i].Finished = true;
					}
				}

				// If an effect creator exists for the state...
				if (EffectCreators.ContainsKey(State.GetType().Name)) {
					// ...grab it...
					SoundEffectStrategyCreator creator = EffectCreators[State.GetType().Name];

					if (creator != null) {
						//...create an instance of it...
						SoundEffectStrategy s = creator.newInstance();
						// ...if valid...
						if (s != null) {
							//...start it up!
							activeEffectStrategies.Add(s);
						}
					}

				}

				// Restart the animation
				try {
					// Any exception from getting or resetting the animation is swallowed, so a
					// state change never throws from here.
					this.getCurrentAnimation().resetAnimation();
				} catch (Exception ) {
					// Put in this try-catch since getting current animation froze the
					// game.
					//do nothing.
				}
			}
		}

		/************************** Player Focus Methods **************************/
		public void enablePlayerFocus() {
			playerFocus = true;
		}

		public void disablePlayerFocus() {
			playerFocus = false;
		}

		public void centreCamera(GameTime gameTime) {

			// The camera is only panned towards the ideal height while not falling or jumping.
			Vector2 newCameraFocus = getFocusPointOnPlayer();

			// While jumping or falling, only the tolerance rules in getFocusPointOnPlayer move the
			// camera vertically.
			if (!(this.State is Jumping || this.State is Falling))
				newCameraFocus = panCameraUp(newCameraFocus, gameTime);


			//Finally, set the focus
			camera.setFocusPoint(newCameraFocus);

		}

		/**
		 * Gets the ideal point for the player to focus on for a centralised view
		 * when the player is standing still.
		 */
		public Vector2 getIdealPlayerFocusPoint() {
			Vector2 centre = getCentrePoint();

			// The ideal focus sits a quarter of the viewable height above the player centre, so
			// the player appears below the middle of the screen.
			float cameraHeight = centre.Y - (camera.getViewableArea().Height * 0.25f);

			return new Vector2(centre.X, cameraHeight);
		}

		/**
		 * Gets the Vector2 player focus point based on whether the player is jumping
		 * or falling, and where it is on the screen.
		 */
		public Vector2 getFocusPointOnPlayer() {
			Vector2 playerCentre = getCentrePoint();
			Vector2 cameraFocus = camera.getFocusPoint();

			float viewableAreaToleranceTop, viewableAreaToleranceBottom, viewableAreaToleranceLeft, viewableAreaToleranceRight;
			float movingCameraHeight;

			//Sets the area which, when the player is above it, and the player is jumping, the camera will move up to focus on the player
			{
				// Band edges: vertical at 50% and 75% of the view height, horizontal at 40% and
				// 60% of the view width. On an 800-wide view the player stays between x 320 and
				// 480 from the left edge.
				viewableAreaToleranceTop = camera.getViewableArea().Top + (camera.getViewableArea().Height * 0.5f);

				viewableAreaToleranceBottom = camera.getViewableArea().Top +
					(camera.getViewableArea().Height * 0.75f);


				viewableAreaToleranceLeft = camera.getViewableArea().Left +
					(camera.getViewableArea().Width * 0.4f);

				viewableAreaToleranceRight = camera.getViewableArea().Left +
					(camera.getViewableArea().Width * 0.6f);
			}

			movingCameraHeight = getIdealPlayerFocusPoint().Y;


			//---------------- Manage Horizontal Camera Pan ------------
			//if player is too far left
			if (playerCentre.X < viewableAreaToleranceLeft) {
				float distance = viewableAreaToleranceLeft - playerCentre.X;
				// Shifts the focus by exactly the overshoot, so the player stays on the band edge
				// and does not re-centre.
				cameraFocus.X -= distance;

			} else if (playerCentre.X > viewableAreaToleranceRight) {
				//if player is too far right
				float distance = playerCentre.X - viewableAreaToleranceRight;
				cameraFocus.X += distance;
			}




			if (State is Jumping) {
				//-------- Jumping Top Constraint ------	
				if (playerCentre.Y < viewableAreaToleranceTop) {
					float height = viewableAreaToleranceTop - playerCentre.Y;
					cameraFocus.Y -= height;
				}


			} else if (State is Falling) {
				if (playerCentre.Y > viewableAreaToleranceBottom) {
					//-------- Falling Bottom Constraint ------
					cameraFocus.Y = movingCameraHeight;
				}
			}


			// Only Y is floored; X may remain fractional.
			cameraFocus.Y = (float)Math.Floor(cameraFocus.Y); //Camera should focus on WHOLE PIXELS ONLY

			return cameraFocus;
		}


		/// <summary>
		/// Compares the new camera focus against the player, and if the player has been consistently rising for a while, pan camera higher so that player stays position
		/// </summary>
		/// <param name="newFocus"></param>
		/// <returns></returns>
		private Vector2 panCameraUp(Vector2 newFocus, GameTime gameTime) {
			float idealFocusY = getCentrePoint().Y - (camera.getViewableArea().Height * 0.25f);

			// A 5-pixel dead zone stops jitter. Above the band it closes at twice the gap per
			// second, below it at five times. A 100 px gap at 60 fps moves about 3.3 px or 8.3 px.
			if (newFocus.Y - idealFocusY > 5) {
				float panDist = newFocus.Y - idealFocusY;
				newFocus.Y -= (float)(panDist * 2f * gameTime.ElapsedGameTime.TotalSeconds);
			} else if (idealFocusY - newFocus.Y > 5) {
				float panDist = idealFocusY - newFocus.Y;
				newFocus.Y += (float)(panDist * 5f * gameTime.ElapsedGameTime.TotalSeconds);
			}

			return newFocus;
		}

		#region Trouble Attribute Getters
		public void setShouldIncrementTrouble(bool value, Script reason) {
			shouldIncrementTrouble = value;
			this.troubleReason = reason;
		}

		public void setShouldIncrementTrouble(bool value, float newTroubleIncrementModifier, Script reason) {
			shouldIncrementTrouble = value;
			TroubleIncrementModifier = newTroubleIncrementModifier;
			this.troubleReason = reason;
		}
		#endregion

		/// <summary>
		/// The bag is excluded from XML; its contents persist through BagState instead.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public InventoryBag Bag {
			get { return bag; }
			set { bag = value; }
		}

		public InventoryBagState BagState {
			get {
				return Bag.BagState;
			}
			set {
				Bag.BagState = value;
			}
		}

		/// <summary>
		/// Exposed in milliseconds for serialisation.
		/// </summary>
		public double PlayTime {
			get {
				return playTime.TotalMilliseconds;
			}
			set {
				playTime = TimeSpan.FromMilliseconds(value);
			}
		}

		public bool OnGround {
			get {
				return onGround;
			}
			set {
				onGround = value;
			}
		}

		#region Trouble Attribute Getters
		/// <summary>
		/// Stores the trouble level of the Player at the end of the previous frame, before it is updated 
		/// for the current frame.
		/// </summary>
		public float OldTroubleLevel {
			get {
				return oldTroubleLevel;
			}
			set {
				oldTroubleLevel = value;
			}
		}

		/// <summary>
		/// Used as modifier which changes how quickly the player's trouble level lerps. 
		/// Used to speed up the player when chasing after Pickles, for example. 
		/// Reset at 0 trouble.
		/// </summary>
		public float TroubleIncrementModifier {
			set {
				troubleIncrementModifier = value;
			}
			get {
				return troubleIncrementModifier;
			}
		}

		/// <summary>
		/// Trouble Attribute used to maintain stealth requirements, represented as a 
		/// value like a 'health' value, that instead of damage, decays with other things going on.
		/// </summary>
		public float TroubleLevel {
			set {
				// Every write is clamped, so overshooting 100 or going below 0 in one frame
				// settles at the bound.
				value = MathHelper.Clamp(value, MIN_TROUBLE_LEVEL, MAX_TROUBLE_LEVEL);
				troubleLevel = value;
			}
			get {
				return troubleLevel;
			}
		}
		#endregion
	}
}
