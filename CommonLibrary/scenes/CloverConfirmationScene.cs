/*
 * Confirmation dialog drawn as a paper background with wrapped prompt text and two button rows.
 * doBeforeShow rewraps the prompt with the current translation's font, so a changed prompt or
 * language is picked up each time the scene is shown. Drawing places the background at the
 * top-left the camera gives for centring it, then draws the wrapped lines at a fixed padding
 * inside it. Below the text, the affirm and negate icons form one column and their OK and Cancel
 * labels a second column, each row one font line apart.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;
using CommonLibrary.threadtasks;
using CloverLibrary.Scenes;
using CloverLibrary.Common;
using System.Collections.Generic;

namespace CommonLibrary.scenes
{
    public class CloverConfirmationScene : AbstractConfirmationScene
    {
        public const int LEFT_PADDING = 118;
        public const int BODY_TEXT_TOP = 208;

        protected Rectangle textRectangle;
        private Rectangle wrappedBounds;
        protected List<String> wrappedText;

        public CloverConfirmationScene( Game game, string thePrompt, EventHandler onAffirmHandler, EventHandler onNegateHandler ) : base( game, thePrompt, onAffirmHandler, onNegateHandler )
        {
            // Prompt text is wrapped to an area 760 wide and 315 tall.
            textRectangle = new Rectangle( 0, 0, 760, 315 );
            wrappedText = new List<String>();
        }

        public override void Initialize()
        {
            base.Initialize();
            background = getContentManager().Load<Texture2D>( "graphics/ui/Generic Prompt Paper" );
            cueNameAffirm = "Clonk Good";
            cueNameNegate = "Clonk Bad";
        }

        protected override void drawConfirmationScene( GameTime gameTime )
        {
            Rectangle backgroundBounds = new Rectangle();
            Vector2 pauseTopLeft = camera.getTopLeftIfICentreThis( new Rectangle( 0, 0, background.Width, background.Height ) );
            getSpriteBatch().Draw( background, pauseTopLeft, Color.White );

            // Text starts 118 right of and 208 below the background's top-left corner.
            Vector2 textTopLeft = new Vector2( pauseTopLeft.X + CloverConfirmationScene.LEFT_PADDING, pauseTopLeft.Y + CloverConfirmationScene.BODY_TEXT_TOP );
            DialogueScene.DrawWrappedLines( this.wrappedText, TranslationManager.CurrentTranslation().Font, textRectangle, DialogueScene.TextAlignment.TopLeft, backgroundBounds, getSpriteBatch(), textTopLeft, Color.White, 0.0f );

            drawButtons( gameTime, pauseTopLeft );
        }

        protected override void drawButtons( GameTime gameTime, Vector2 pauseTopLeft )
        {
            CloverControlScheme preferredScheme = ( CloverControlScheme ) ControlScheme.getPreferredScheme();

            // Buttons start three font lines below the text top, and labels sit two font lines to
            // their right. With LineSpacing 50, icons are at x+118 and labels at x+218, both 150
            // below the text top.
            Vector2 topLeftButtonPosition = new Vector2( pauseTopLeft.X + CloverConfirmationScene.LEFT_PADDING, pauseTopLeft.Y + CloverConfirmationScene.BODY_TEXT_TOP + ( TranslationManager.CurrentTranslation().Font.LineSpacing * 3 ) );
            Vector2 topLeftTextPosition = new Vector2( pauseTopLeft.X + CloverConfirmationScene.LEFT_PADDING + ( TranslationManager.CurrentTranslation().Font.LineSpacing * 2 ), pauseTopLeft.Y + CloverConfirmationScene.BODY_TEXT_TOP + ( TranslationManager.CurrentTranslation().Font.LineSpacing * 3 ) );

            topLeftButtonPosition = drawButton( preferredScheme.getAffirm(), topLeftButtonPosition );
            topLeftButtonPosition = drawButton( preferredScheme.getNegate(), topLeftButtonPosition );

            topLeftTextPosition = drawText( TranslationManager.CurrentTranslation().Translations[ "ui.label.ok" ], topLeftTextPosition );
            topLeftTextPosition = drawText( TranslationManager.CurrentTranslation().Translations[ "ui.label.cancel" ], topLeftTextPosition );
        }

        protected override void doBeforeShow()
        {
            base.doBeforeShow();

            updateText();
        }

        protected void updateText()
        {
            // The wrapped block's bounds are written to wrappedBounds through the out parameter.
            this.wrappedText = DialogueScene.WrapLines( TranslationManager.CurrentTranslation().Font, this.textRectangle, this.prompt, out this.wrappedBounds );
        }

        protected Vector2 drawText( string text, Vector2 position )
        {
            // Labels, like icons, are drawn rotated 1.5 degrees about their top-left at layer
            // depth 1.
            getSpriteBatch().DrawString( TranslationManager.CurrentTranslation().Font, text, position, Color.White, MathHelper.ToRadians( 1.5f ), Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f );
            // Returns the position one line lower, which the caller feeds into the next row.
            return new Vector2( position.X, position.Y + TranslationManager.CurrentTranslation().Font.LineSpacing );
        }

        protected Vector2 drawButton( Texture2D texture, Vector2 position )
        {
            // Icons are scaled to 44 pixels high, and half the spare line height is added as a top
            // offset. With LineSpacing 60 and an 88-pixel texture, scale is 0.5 and the offset is
            // 8. A LineSpacing under 44 clamps the offset to 0.
            float areaForScale = TranslationManager.CurrentTranslation().Font.LineSpacing - 44;
            float differenceForOffset = MathHelper.Clamp( areaForScale / 2, 0, TranslationManager.CurrentTranslation().Font.LineSpacing );
            float scale = 44 / ( float ) texture.Height;

            getSpriteBatch().Draw( texture, new Vector2( position.X, position.Y + differenceForOffset ), null, Color.White, MathHelper.ToRadians( 1.5f ), Vector2.Zero, scale, SpriteEffects.None, 1.0f );

            return new Vector2( position.X, position.Y + TranslationManager.CurrentTranslation().Font.LineSpacing );
        }
    }
}
