/*
 * A popup that pages through the newspapers the player has unlocked, one at a time, in sorted
 * order. Paging reuses a single 600 ms moveTimer in two phases. First, handleInput points the
 * timer at an "off" handler that slides OffsetLeft from 0 to ±1280. The matching doAfterMove
 * handler then changes the page, rewraps its story and restarts the timer with an "on" handler
 * that slides the new page in from the other side, and doOnTimerFinish stops it at 0. Draw
 * positions the page, its date and the wrapped story around the camera every frame.
 */
using System;
using System.Collections.Generic;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using CloverLibrary.Common;
using CloverLibrary.Newspapers;
using CloverLibrary.Save;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CloverLibrary.Scenes
{
	public class NewspaperCollectionScene : GameScenePopup
	{
		private Texture2D background;
		private int currentIndex;
		private Newspaper currentNewspaper;
		private Color textColour = new Color(0, 0, 0, 180);
		private SpriteFont headerFont;
		private readonly List<Newspaper> orderedPapers;
		private Dictionary<string, Newspaper> newspapers;
		protected MenuShortcutComponent shortcuts;
		private Timer moveTimer;
		/// <summary>
		/// WrapLines fills this with the bounds of the wrapped story, and it is then passed back to
		/// DrawWrappedLines.
		/// </summary>
		private Rectangle wrappedBounds = new Rectangle(0, 0, 505, 560);
		private List<string> storyLines;
		/// <summary>
		/// The 505 by 560 area the story wraps into. Draw moves it along with the page each frame
		/// but keeps its size.
		/// </summary>
		private Rectangle textRectangle = new Rectangle(0, 0, 505, 560);

		public NewspaperCollectionScene(Game game) : base(game)
		{
			shortcuts = new MenuShortcutComponent(game);
			orderedPapers = new List<Newspaper>();
			// Starts out wired for a slide-in from the right; handleInput replaces both callbacks
			// before every page turn.
			moveTimer = new Timer(600, updateHorizontalOffsetOnFromRight, doOnTimerFinish, game);
		}

		public void updateHorizontalOffsetOnFromRight(object sender, EventArgs args)
		{
			// The offset from the right shrinks as the timer runs; an inverse value of 0.25 gives
			// an OffsetLeft of 320.
			OffsetLeft = (int)(1280f * moveTimer.PercentCompleteInverse());
		}

		public void updateHorizontalOffsetOffToLeft(object sender, EventArgs args)
		{
			OffsetLeft = (int)(-1280f * moveTimer.PercentComplete());
		}

		public void updateHorizontalOffsetOnFromLeft(object sender, EventArgs args)
		{
			OffsetLeft = (int)(-1280f * moveTimer.PercentCompleteInverse());
		}

		public void updateHorizontalOffsetOffToRight(object sender, EventArgs args)
		{
			OffsetLeft = (int)(1280f * moveTimer.PercentComplete());
		}

		/// <summary>
		/// Second phase of moving right. The old page has left to the left, so the timer is reset
		/// to its start and restarted to bring the next page in from the right.
		/// </summary>
		public void doAfterMoveOffToLeft(object sender, EventArgs args)
		{
			moveTimer.Stop();
			moveTimer.Reset();
			moveTimer.OnUpdate = updateHorizontalOffsetOnFromRight;
			moveTimer.OnFinish = doOnTimerFinish;
			moveTimer.Start();
			currentIndex = nextIndex();
			currentNewspaper = orderedPapers[currentIndex];
			// The story is wrapped once per page change rather than every frame.
			storyLines = DialogueScene.WrapLines(TranslationManager.CurrentTranslation().NewspaperFont, textRectangle, currentNewspaper.Story, out wrappedBounds);
		}

		/// <summary>
		/// Mirror of doAfterMoveOffToLeft for the left key: the previous page comes in from the
		/// left.
		/// </summary>
		public void doAfterMoveOffToRight(object sender, EventArgs args)
		{
			moveTimer.Stop();
			moveTimer.Reset();
			moveTimer.OnUpdate = updateHorizontalOffsetOnFromLeft;
			moveTimer.OnFinish = doOnTimerFinish;
			moveTimer.Start();
			currentIndex = previousIndex();
			currentNewspaper = orderedPapers[currentIndex];
			storyLines = DialogueScene.WrapLines(TranslationManager.CurrentTranslation().NewspaperFont, textRectangle, currentNewspaper.Story, out wrappedBounds);
		}

		/// <summary>
		/// Ends every slide. Setting OffsetLeft to 0 removes any remainder left by the int casts,
		/// so the page rests exactly centred.
		/// </summary>
		public void doOnTimerFinish(object sender, EventArgs args)
		{
			moveTimer.Stop();
			OffsetLeft = 0;
		}

		public void handleReturn(object sender, EventArgs arguments)
		{
			SceneManager.getInstance().requestHide(this);
		}

		public override void Initialize()
		{
			base.Initialize();
			setupShortcuts();
			addComponent(shortcuts);
			addComponent(moveTimer);
			camera = (Camera) Game.Services.GetService(typeof(Camera));
			// Newspaper definitions, keyed by the strings stored in the unlock progress.
			newspapers = (Dictionary<string, Newspaper>) Game.Services.GetService(typeof(Dictionary<string, Newspaper>));
			addComponent(new StorageMonitor(Game));
		}

		protected override void LoadContent()
		{
			headerFont = getContentManager().Load<SpriteFont>("intrepid");
			background = getContentManager().Load<Texture2D>("graphics/Intrepid Fox 682");
		}

		public override void Draw(GameTime gameTime)
		{
			// The page is centred on the camera view, then shifted by the slide offsets.
			Vector2 topLeftPosition = camera.getTopLeftIfICentreThis(new Rectangle(0, 0, background.Width, background.Height));
			topLeftPosition.X = topLeftPosition.X + OffsetLeft;
			topLeftPosition.Y = topLeftPosition.Y + OffsetTop;
			// Draws a shadow: the same texture in half-transparent black, 10 px down and to the
			// right. It goes first so the page covers it.
			getSpriteBatch().Draw(background, new Vector2(topLeftPosition.X + 10, topLeftPosition.Y + 10), new Color(0, 0, 0, 128));
			getSpriteBatch().Draw(background, topLeftPosition, Color.White);
			textRectangle = new Rectangle((int) topLeftPosition.X + 45, (int) topLeftPosition.Y + 110, 505, 560);
			// The date and the story are both drawn at slight rotation angles, given in radians.
			getSpriteBatch().DrawString(headerFont, currentNewspaper.Date, new Vector2(topLeftPosition.X + 45, topLeftPosition.Y + 67), new Color(0, 0, 0, 230), 0.010453292f, Vector2.Zero, 1.0f, SpriteEffects.None, 0f);
			DialogueScene.DrawWrappedLines(storyLines, TranslationManager.CurrentTranslation().NewspaperFont, textRectangle, DialogueScene.TextAlignment.TopLeft, wrappedBounds, getSpriteBatch(), Vector2.Zero, textColour, 0.011453292f);
			base.Draw(gameTime);
		}

		protected override void doBeforeHide()
		{
		}

		public override void doOnRequestHide()
		{
			// Leaves by moving down over 300 ms, the reverse of the entrance in doBeforeShow.
			MoveOutTransition transition = new MoveOutTransition();
			transition.MoveTo = "down";
			transition.Duration = 300;
			Transition = transition;
			Transition.start();
			playSound();
		}

		protected override void doBeforeShow()
		{
			setupShortcuts();
			orderedPapers.Clear();
			// The list is rebuilt on every show from the unlock progress. Each key must exist in
			// newspapers and in the translations, or the dictionary indexer throws.
			for(var index = 0; index < NewspaperUnlockProgress.getInstance().State.Progress.Count; index++)
			{
				var newspaperKey = NewspaperUnlockProgress.getInstance().State.Progress[index];
				orderedPapers.Add(newspapers[newspaperKey]);
				orderedPapers[index].Date = TranslationManager.CurrentTranslation().Translations["newspaper.date." + newspaperKey];
				// Turns the literal backslash-n pairs in the translated text into real line breaks
				// before wrapping.
				orderedPapers[index].Story = TranslationManager.CurrentTranslation().Translations["newspaper.story." + newspaperKey].Replace("\\n", "\n");
			}
			// The order comes from Newspaper's own comparison, not from the order of unlocking.
			orderedPapers.Sort();
			// currentIndex is kept from the previous showing, so the viewer reopens at the same
			// position.
			currentNewspaper = orderedPapers[currentIndex];
			storyLines = DialogueScene.WrapLines(TranslationManager.CurrentTranslation().NewspaperFont, textRectangle, currentNewspaper.Story, out wrappedBounds);
			var transition = new MoveInTransition();
			transition.StartFrom = "down";
			transition.Duration = 300;
			Transition = transition;
			Transition.start();
			playSound();
		}

		public override void handleInput(ControllerChange controllers)
		{
			var scheme = (CloverControlScheme) ControlScheme.getPreferredScheme();
			// Affirm, negate or use all close the popup.
			if(scheme.affirm(controllers) || scheme.negate(controllers) || scheme.useInstigated(controllers))
			{
				SceneManager.getInstance().requestHide(this);
				return;
			}
			if(scheme.menuLeft(controllers))
			{
				// The turn is refused, with the "Clonk Bad" cue at effects volume, on the first
				// page or while a slide is still running, so a turn never starts in the middle of
				// an animation.
				if(currentIndex - 1 < 0 || moveTimer.IsRunning())
				{
					var cue = XACTSoundManager.getInstance().PlayCue("Clonk Bad");
					cue.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
					return;
				}
				playSound();
				// Left slides the page off to the right; doAfterMoveOffToRight then steps back one
				// index.
				moveTimer.OnUpdate = updateHorizontalOffsetOffToRight;
				moveTimer.OnFinish = doAfterMoveOffToRight;
				moveTimer.Reset();
				moveTimer.Start();
				return;
			}
			if(scheme.menuRight(controllers))
			{
				if(currentIndex + 1 >= orderedPapers.Count || moveTimer.IsRunning())
				{
					var cue = XACTSoundManager.getInstance().PlayCue("Clonk Bad");
					cue.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
					return;
				}
				playSound();
				// Right slides the page off to the left; doAfterMoveOffToLeft then steps forward
				// one index.
				moveTimer.OnUpdate = updateHorizontalOffsetOffToLeft;
				moveTimer.OnFinish = doAfterMoveOffToLeft;
				moveTimer.Reset();
				moveTimer.Start();
				return;
			}
		}

		/// <summary>
		/// Steps only when there are papers. Staying inside the list is left to the checks in
		/// handleInput.
		/// </summary>
		private int nextIndex()
		{
			var index = currentIndex;
			if(orderedPapers.Count > 0)
			{
				index++;
			}
			return index;
		}

		private int previousIndex()
		{
			var index = currentIndex;
			if(orderedPapers.Count > 0)
			{
				index--;
			}
			return index;
		}

		protected virtual void setupShortcuts()
		{
			shortcuts.ClearShortcuts();
			// Rebuilt on each show, so the labels and button images follow the current language
			// and the preferred control scheme.
			shortcuts.AddShortcut(TranslationManager.CurrentTranslation().Translations["ui.label.navigate"], ((CloverControlScheme) ControlScheme.getPreferredScheme()).getMoveImage());
			shortcuts.AddShortcut(TranslationManager.CurrentTranslation().Translations["ui.label.done"], ControlScheme.getPreferredScheme().getNegate());
		}

		private void playSound()
		{
			XACTSoundManager.getInstance().PlayAndRegisterCue("Newspaper 16bit");
		}
	}
}
