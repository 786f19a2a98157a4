/*
 * Draws a stack of shortcut hints at the bottom-right corner of the camera view. Each hint pairs a
 * label with a button image and sits on a half-transparent highlight background. AddShortcut and
 * ClearShortcuts keep the label and image lists the same length, because Draw indexes both with
 * the same i. Camera and sprite batch come from game services in Initialize, and the font and
 * background from LoadContent, so both must run before Draw.
 */
using System;
using System.Collections.Generic;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CloverLibrary.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CloverLibrary.Scenes
{
	public class MenuShortcutComponent : DrawableGameComponent
	{
		protected Camera camera;
		private Color enabled;
		protected SpriteFont fontSmall;
		private Texture2D promptBackground;
		protected List<string> prompts;
		protected List<Texture2D> promptButtons;
		private SpriteBatch spriteBatch;
		
		
		/// <summary>
		/// Draw reads this property to decide whether to show anything.
		/// </summary>
		public bool Visible { get; set; }
		
		public MenuShortcutComponent(Game game) : base(game)
		{
			// White at half alpha, used only to tint the background strip.
			this.enabled = new Color(255, 255, 255, 128);
			prompts = new List<string>();
			promptButtons = new List<Texture2D>();
			Visible = true;
		}

		public override void Initialize()
		{
			camera = (Camera)Game.Services.GetService(typeof(Camera));
			spriteBatch = (SpriteBatch)Game.Services.GetService(typeof(SpriteBatch));
			
			base.Initialize();
		}

		protected override void LoadContent()
		{
			base.LoadContent();
			
			fontSmall = Game.Content.Load<SpriteFont>("Booter - Zero Zero (Small)");
			// This line spacing sets both the image scale and the gap between image and label.
			fontSmall.LineSpacing = 28;
			
			this.promptBackground = Game.Content.Load<Texture2D>(
				"graphics/ui/Dialogue Prompt Highlight");
		}

		public override void Draw(GameTime gameTime)
		{
			if (Visible)
			{
				
				base.Draw(gameTime);
				
				// The bottom-right corner of the view, assuming the focus point is its centre.
				Vector2 bottomRight = camera.getFocusPoint() +
					new Vector2(camera.getViewableArea().Width / 2, camera.getViewableArea().Height / 2);
				Vector2 promptBackgroundSize = new Vector2(
					promptBackground.Width, promptBackground.Height);
				
				// Row height is one background height; with three hints, i = 2, 1 and 0 sit 2, 3
				// and 4 background heights above the bottom, so the first hint added is highest.
				for (int i = prompts.Count - 1; i >= 0; i--)
				{
					
					// Scales each image to the font's line height; a 56-pixel image at spacing 28
					// gets 0.5.
					float spriteScale = (float)fontSmall.LineSpacing / promptButtons[i].Height;
					
					Vector2 buttonDimension = spriteScale * new Vector2(
						promptButtons[i].Width, promptButtons[i].Height);
					
					Vector2 textDimension = fontSmall.MeasureString(prompts[i]);
					// Row size: image width, a half-line gap, then the text width; the height is
					// the taller of the image and the text.
					Vector2 invisDimension = new Vector2(
						buttonDimension.X + fontSmall.LineSpacing / 2 + textDimension.X,
						Math.Max(buttonDimension.Y, textDimension.Y));
					// The right margin is twice the text height, so all rows end at the same X.
					float rightMargin = textDimension.Y * 2f;

					Vector2 invisPosition = new Vector2(
						bottomRight.X - textDimension.X - rightMargin,
						bottomRight.Y - promptBackgroundSize.Y * (1 + (prompts.Count - i)));
					// The image starts where the whole row must begin to end at the margin, and is
					// centred vertically against the text.
					Vector2 buttonPosition = new Vector2(
						bottomRight.X - invisDimension.X - rightMargin,
						bottomRight.Y - promptBackgroundSize.Y * (1 + (prompts.Count - i)) + (textDimension.Y - buttonDimension.Y) / 2f);
					
					// Centres the background on the row box, then lifts it by the same amount the
					// image was moved down.
					Vector2 position = (buttonPosition + invisDimension / 2f) - promptBackgroundSize / 2f;
					position = new Vector2(
						position.X, position.Y - (textDimension.Y - buttonDimension.Y) / 2f);

					spriteBatch.Draw(promptBackground, position, enabled);
					spriteBatch.Draw(promptButtons[i],
						buttonPosition, null, Color.White, 0f, Vector2.Zero,
						spriteScale, SpriteEffects.None, 0);
					spriteBatch.DrawString(fontSmall, prompts[i], invisPosition, Color.White);
				}
			}
		}
		
		public void AddShortcut(string label, Texture2D image)
		{
			prompts.Add(label);
			promptButtons.Add(image);
		}
		
		public void ClearShortcuts()
		{
			prompts.Clear();
			promptButtons.Clear();
		}
	}
}
