/*
 * Loading scene that shows a "how to play" sheet while its observable task runs. On show, it fades
 * in over FADE_DURATION, makes sure a preferred control scheme exists (defaulting to keyboard),
 * and measures the widest button image. Each Draw copies the scene's fade alpha into one tint and
 * draws the paper, a rotated heading, five control labels with matching button images, and a URL
 * line. A hide request starts a 500 ms fade.
 */
using System;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CloverLibrary.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CloverLibrary.Scenes
{
	public class LoadingHelpScene : GenericLoadingSceneWithSketches
	{
		/// <summary>
		/// Fade-in length in milliseconds, used by doBeforeShow.
		/// </summary>
		public const int FADE_DURATION = 2000;

		private Texture2D background;
		private SpriteFont headingFont;
		private SpriteFont normalFont;
		/// <summary>
		/// Width in pixels of the widest of the five shared button images, set by
		/// calculateWidestButton; the label column is offset by twice this value.
		/// </summary>
		private int widestButton;
		/// <summary>
		/// White tint whose alpha follows FadeColour, so all help content fades together with the
		/// scene.
		/// </summary>
		private Color translucent;

		private FadeInTransition hideTransition = new FadeInTransition(false);
		private FadeOutTransition showTransition = new FadeOutTransition(false);
		/// <summary>
		/// Offset of the URL text from the paper's top-left corner, and its tilt in degrees.
		/// </summary>
		private Vector2 urlPos = new Vector2(498, 445);
		private float urlRot = 0.2f;

		public LoadingHelpScene(Game game, ObservableTasks theTask, 
			EventHandler theOnBeforeHideHandler)
			: base(game, theTask, theOnBeforeHideHandler)
		{
			this.translucent = Color.White;
		}

		public override void Initialize()
		{
			base.Initialize();

            this.background = getContentManager().Load<Texture2D>("graphics/ui/Generic Prompt Paper");
			
            Texture2D arrow = getContentManager().Load<Texture2D>("graphics/buttons/B");
			headingFont = getContentManager().Load<SpriteFont>("menu");
			headingFont.LineSpacing = 62;
			
            camera = (Camera)Game.Services.GetService(typeof(Camera));
		}

		public override void Draw(GameTime gameTime)
		{
			// Must run before anything is drawn so that every element uses the current frame's
			// alpha.
			this.translucent.A = this.FadeColour.A;
			base.Draw(gameTime);
			drawHelp();
		}

		private void drawHelp()
		{
			// Top-left corner that centres the paper in the view, then moved 60 pixels down.
			Vector2 promptPosition = camera.getTopLeftIfICentreThis(new Rectangle(0, 0,
				background.Width, background.Height));

			promptPosition.Y += 60;

			getSpriteBatch().Draw(background, promptPosition, translucent);

			// The paper is drawn even while sleeping; only the text and buttons are skipped.
			if (!isSleeping())
			{
				CloverControlScheme preferredScheme = (CloverControlScheme)CloverControlScheme.getPreferredScheme();

				Vector2 headingSize = headingFont.MeasureString(TranslationManager.CurrentTranslation().Translations["ui.label.howtoplay"]);
				var buttonPosition = new Vector2(promptPosition.X+118,
					promptPosition.Y+168);
				// The label column starts past two button widths plus one line gap, which clears
				// both the keyboard-only column at X+118 and the shared column at
				// X+118+widestButton.
				var controlsPosition = new Vector2(
					(promptPosition.X+118)+(widestButton)+(widestButton)+TranslationManager.CurrentTranslation().Font.LineSpacing,
					promptPosition.Y+168);

				// Passing headingSize as both the origin and an added offset keeps the text's
				// top-left near the given point while it rotates -6.89 degrees about its
				// bottom-right corner.
				getSpriteBatch().DrawString(
					headingFont,
					TranslationManager.CurrentTranslation().Translations["ui.label.howtoplay"],
					new Vector2(promptPosition.X+118, promptPosition.Y+(headingFont.LineSpacing/2)) + headingSize, 
					translucent,
					MathHelper.ToRadians(-6.89f), 
					headingSize, 1f, SpriteEffects.None, 0);

				// Labels go one font line apart, in the same order as the images drawn at 417 to
				// 421, since drawButton also advances by one line; reordering either list breaks
				// the pairing.
				getSpriteBatch().DrawString(TranslationManager.CurrentTranslation().Font,
					TranslationManager.CurrentTranslation().Translations["ui.label.move"],
					new Vector2(controlsPosition.X,
						controlsPosition.Y), translucent, MathHelper.ToRadians(1.5f), Vector2.Zero,
					1, SpriteEffects.None, 1);
				getSpriteBatch().DrawString(TranslationManager.CurrentTranslation().Font,
					TranslationManager.CurrentTranslation().Translations["ui.label.jump"],
					new Vector2(controlsPosition.X,
						controlsPosition.Y+TranslationManager.CurrentTranslation().Font.LineSpacing), translucent, MathHelper.ToRadians(1.5f),
					Vector2.Zero, 1, SpriteEffects.None, 1);
				getSpriteBatch().DrawString(TranslationManager.CurrentTranslation().Font,
					TranslationManager.CurrentTranslation().Translations["ui.label.interact"],
					new Vector2(controlsPosition.X,
						controlsPosition.Y+(TranslationManager.CurrentTranslation().Font.LineSpacing*2)), translucent, MathHelper.ToRadians(1.5f), Vector2.Zero,
					1, SpriteEffects.None, 1);
				getSpriteBatch().DrawString(TranslationManager.CurrentTranslation().Font,
					TranslationManager.CurrentTranslation().Translations["ui.label.inventory"],
					new Vector2(controlsPosition.X,
						controlsPosition.Y+(TranslationManager.CurrentTranslation().Font.LineSpacing*3)), translucent, MathHelper.ToRadians(1.5f), Vector2.Zero,
					1, SpriteEffects.None, 1);
				getSpriteBatch().DrawString(TranslationManager.CurrentTranslation().Font,
					TranslationManager.CurrentTranslation().Translations["ui.label.pause"],
					new Vector2(controlsPosition.X,
						controlsPosition.Y+(TranslationManager.CurrentTranslation().Font.LineSpacing*4)), translucent, MathHelper.ToRadians(1.5f), Vector2.Zero,
					1, SpriteEffects.None, 1);
				
				// Keyboard players get an extra column of key images at the sheet's left edge.
				// buttonPosition is reset right after, so this column does not shift the shared one.
				if (preferredScheme is CloverKeyboardControlScheme)
				{
					CloverKeyboardControlScheme scheme = (CloverKeyboardControlScheme)preferredScheme;
					buttonPosition = drawButton(scheme.getAAndDKey(), buttonPosition);
					buttonPosition = drawButton(scheme.getWKey(), buttonPosition);
					buttonPosition = drawButton(scheme.getSKey(), buttonPosition);
					buttonPosition = drawButton(scheme.getInventoryImage(), buttonPosition);
					// The last image is drawn at its native size instead of being scaled to 44
					// pixels.
					buttonPosition = drawButton(scheme.getPauseBreakKey(), buttonPosition, false);
				}

				// The shared column starts one widestButton to the right of the keyboard column.
				buttonPosition = new Vector2(promptPosition.X+118+widestButton,
					promptPosition.Y+168);

				buttonPosition = drawButton(preferredScheme.getMoveImage(), buttonPosition);
				buttonPosition = drawButton(preferredScheme.getJumpImage(), buttonPosition);
				buttonPosition = drawButton(preferredScheme.getUseImage(), buttonPosition);
				buttonPosition = drawButton(preferredScheme.getInventoryImage(), buttonPosition);
				buttonPosition = drawButton(preferredScheme.getPauseImage(), buttonPosition, false);

				// Drawn with the heading font at urlPos, rotated urlRot degrees.
				getSpriteBatch().DrawString(
					headingFont,
					"support.example",
					promptPosition + urlPos, 
					translucent,
					MathHelper.ToRadians(urlRot), 
					Vector2.Zero, 1f, SpriteEffects.None, 0);
			}
		}
		
		public override void doOnRequestHide()
		{
			// A fresh transition is created on every hide request, so a repeated request restarts
			// the 500 ms fade.
			hideTransition = new FadeInTransition(false);
			hideTransition.Duration = 500;
			this.Transition = hideTransition;
			this.Transition.start();
		}
		
		protected override void doBeforeHide()
		{
			base.doBeforeHide();
		}
		
		protected override void doBeforeShow()
		{
			base.doBeforeShow();

			showTransition = new FadeOutTransition(false);
			showTransition.Duration = FADE_DURATION;
			this.Transition = showTransition;
			this.Transition.start();
			
			// This runs before calculateWidestButton, which reads images from the preferred
			// scheme.
			if (CloverControlScheme.getPreferredScheme() == null)
			{
				CloverControlScheme.setPreferredScheme(new CloverKeyboardControlScheme(this.Game));
				CloverControlScheme.getPreferredScheme().LoadContent();
			}

			calculateWidestButton();
		}

		public override void handleInput(ControllerChange controllers)
		{
			
		}
		
		/// <summary>
		/// Centres the loading prompt horizontally and places it 36 pixels below the top of the
		/// view.
		/// </summary>
		protected override Vector2 getLoadingPromptPosition(ref Vector2 promptDimensions)
		{
			return new Vector2(camera.getTopLeftIfICentreThis(promptDimensions).X, camera.getViewableArea().Top + 36);
		}

		protected Vector2 drawButton(Texture2D texture, Vector2 position)
		{
			return drawButton(texture, position, true);
		}
		
		protected Vector2 drawButton(Texture2D texture, Vector2 position, bool scale)
		{
			// Centres a 44-pixel-tall image in a text line; with LineSpacing 62 the offset is
			// (62-44)/2 = 9, and any spacing below 44 clamps the offset to 0.
			float spriteToLineDiff = TranslationManager.CurrentTranslation().Font.LineSpacing - 44;
			float spriteToLineCentringOffset = MathHelper.Clamp(spriteToLineDiff/2, 0, TranslationManager.CurrentTranslation().Font.LineSpacing);
			
			float buttonScaleFactor = 1;
			
			if (scale)
			{
				// Scales the image to 44 pixels high; an 88-pixel texture gets 0.5.
				buttonScaleFactor = 44f/texture.Height;
			}
			
			getSpriteBatch().Draw(texture, new Vector2(position.X,
				position.Y + spriteToLineCentringOffset), null, translucent,
			                           MathHelper.ToRadians(1.5f), Vector2.Zero, buttonScaleFactor, SpriteEffects.None, 1);
			
			// Returns the position one line lower, ready for the next image.
			return new Vector2(position.X, position.Y+TranslationManager.CurrentTranslation().Font.LineSpacing);
		}
		
		
		/// <summary>
		/// Uses the unscaled texture widths of the five shared images only; keyboard-only images
		/// are not measured.
		/// </summary>
		protected void calculateWidestButton()
		{
			CloverControlScheme scheme = (CloverControlScheme)CloverControlScheme.getPreferredScheme();
			
			widestButton = 0;
			updateWidthIfWider(scheme.getInventoryImage());
			updateWidthIfWider(scheme.getJumpImage());
			updateWidthIfWider(scheme.getMoveImage());
			updateWidthIfWider(scheme.getPauseImage());
			updateWidthIfWider(scheme.getUseImage());
		}
		
		protected void updateWidthIfWider(Texture2D texture)
		{
			if (texture.Width > widestButton)
			{
				widestButton = texture.Width;
			}
		}
	}
}
