/*
 * Confirmation scene that shows a prompt on paper, with OK and Cancel button rows and an embedded
 * saving prompt. The prompt is word-wrapped once per show, in doBeforeShow, to a 760 by 315 box,
 * and then drawn every frame. drawConfirmationScene centres the paper, draws the text from a fixed
 * padding, then calls drawButtons. drawButtons places the affirm and negate images in one column,
 * with matching labels two line spacings to the right, five lines below the top of the body text.
 */
using System;
using System.Collections.Generic;
using CloverLibrary.Actors;
using CloverLibrary.Common;
using CloverLibrary.Scenes;
using CommonLibrary.actors;
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CommonLibrary.scenes
{
	public class SaveInformationScene : AbstractConfirmationScene
	{
		public const int LEFT_PADDING = 118;
		public const int BODY_TEXT_TOP = 108;
		
		/// <summary>
		/// Empty until doBeforeShow wraps the prompt, so nothing is drawn before the first show.
		/// </summary>
		protected List<string> wrappedText;

        protected CloverLibrary.Scenes.SavingPrompt savePrompt;

		protected Rectangle textRectangle = new Rectangle(0, 0, 760, 315);
		/// <summary>
		/// Replaced by the bounds that WrapLines reports each time the prompt is wrapped.
		/// </summary>
		protected Rectangle wrappedBounds = new Rectangle(0, 0, 760, 315);
		
		public SaveInformationScene(Game game, string thePrompt, EventHandler onAffirmHandler, 
			EventHandler onNegateHandler) : base(game, thePrompt, onAffirmHandler, onNegateHandler)
		{
			this.textRectangle = new Rectangle(0, 0, 760, 315);
			this.wrappedText = new List<string>();

            savePrompt = new CloverLibrary.Scenes.SavingPrompt(game);
            savePrompt.ForceShow = true;
            savePrompt.Offset = new Vector2(180, 50);
		}

		public override void Initialize()
		{
			base.Initialize();
			
			background = getContentManager().Load<Texture2D>("graphics/ui/Generic Prompt Paper");
			// Set after base.Initialize so that these cue names are the ones in place afterwards.
			cueNameAffirm = "Clonk Good";
			cueNameNegate = "Clonk Bad";

            this.addComponent(savePrompt);
		}

		protected override void drawConfirmationScene(GameTime gameTime)
		{
			Rectangle wrapUsed = new();
			
			Vector2 promptPosition = camera.getTopLeftIfICentreThis(new Rectangle(0, 0,
				background.Width, background.Height));

			getSpriteBatch().Draw(background, promptPosition, Color.White);
			
			Vector2 textPosition = new Vector2(promptPosition.X+LEFT_PADDING,
				promptPosition.Y+BODY_TEXT_TOP);

			DialogueScene.DrawWrappedLines(wrappedText, TranslationManager.CurrentTranslation().Font,
				textRectangle, DialogueScene.TextAlignment.TopLeft, wrapUsed, getSpriteBatch(), textPosition, Color.White, 0);
            
            drawButtons(gameTime, promptPosition);
		}
		
		protected override void drawButtons(GameTime gameTime, Vector2 pauseTopLeft)
		{
			CloverControlScheme scheme = (CloverControlScheme)CloverControlScheme.getPreferredScheme();
			
			// Both columns start five line spacings below the top of the body text; the images at
			// the left padding and the labels two line spacings further right.
			Vector2 buttonPosition = new Vector2(pauseTopLeft.X + LEFT_PADDING,
				pauseTopLeft.Y + BODY_TEXT_TOP + (TranslationManager.CurrentTranslation().Font.LineSpacing * 5));
			
			Vector2 textPosition = new Vector2(
				pauseTopLeft.X + LEFT_PADDING + (TranslationManager.CurrentTranslation().Font.LineSpacing*2),
				pauseTopLeft.Y + BODY_TEXT_TOP + (TranslationManager.CurrentTranslation().Font.LineSpacing * 5));
			
			// Affirm is drawn before negate, matching the OK then Cancel label order below; each
			// call returns the next row.
			buttonPosition = drawButton(scheme.getAffirm(),
				buttonPosition);
			buttonPosition = drawButton(scheme.getNegate(),
				buttonPosition);
              
			textPosition = drawText(TranslationManager.CurrentTranslation().Translations["ui.label.ok"],
				textPosition);
			textPosition = drawText(TranslationManager.CurrentTranslation().Translations["ui.label.cancel"],
				textPosition);
				
			// Drawn after the buttons so that it appears over them.
			savePrompt.Draw(gameTime);
		}
		
		protected override void doBeforeShow()
		{
			base.doBeforeShow();
			// Uses the translation font current at show time; a language change while shown is not
			// re-wrapped.
			wrappedText = DialogueScene.WrapLines(TranslationManager.CurrentTranslation().Font,
				textRectangle, prompt, out wrappedBounds);
		}

		protected Vector2 drawText(string text, Vector2 position)
		{
			getSpriteBatch().DrawString(TranslationManager.CurrentTranslation().Font,
				text, position, Color.White, MathHelper.ToRadians(1.5f), Vector2.Zero, 1, SpriteEffects.None, 1);
			
			
			return new Vector2(position.X, position.Y+TranslationManager.CurrentTranslation().Font.LineSpacing);
		}
		
		protected Vector2 drawButton(Texture2D texture, Vector2 position)
		{
			// Centres a 44-pixel image in a line; a spacing of 40 gives -2, which clamps to 0.
			float spriteToLineDiff = TranslationManager.CurrentTranslation().Font.LineSpacing - 44;
			float spriteToLineCentringOffset = MathHelper.Clamp(spriteToLineDiff/2, 0, TranslationManager.CurrentTranslation().Font.LineSpacing);
			
			// Unlike the loading scene's version, every image here is scaled to 44 pixels high.
			float buttonScaleFactor = 44f/texture.Height;
			
			getSpriteBatch().Draw(texture, new Vector2(position.X,
				position.Y + spriteToLineCentringOffset), null, Color.White,
			                           MathHelper.ToRadians(1.5f), Vector2.Zero, buttonScaleFactor, SpriteEffects.None, 1);
			return new Vector2(position.X, position.Y+TranslationManager.CurrentTranslation().Font.LineSpacing);
		}
	}
}
