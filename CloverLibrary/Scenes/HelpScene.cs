/*
 * Popup scene listing the controls: a paper background centred on the camera, a tilted heading, a
 * column of translated action labels, and one or two columns of control images from the preferred
 * scheme beside them. doBeforeShow measures the widest scheme image, and Draw places the label
 * column using that width, so the layout depends on the popup having been shown first. Each row
 * steps down by the translation font's line spacing, keeping labels and images paired. Affirm or
 * negate plays a sound and requests the popup be hidden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using CommonLibrary.scenes;
using CommonLibrary.common;
using CloverLibrary.Common;
using Microsoft.Xna.Framework.Input;

namespace CloverLibrary.Scenes
{
    /// <summary>
    /// Display help to the user
    /// </summary>
    public class HelpScene : GameScenePopup
    {
        /// <summary>
        /// X distance the text sits from the left, not including the parent scene's position.
        /// </summary>
        public const int LEFT_PADDING = 118;

        /// <summary>
        /// Top padding
        /// </summary>
        public const int BODY_TEXT_TOP = 168;

        /// <summary>
        /// Offset of the address text from the top-left corner of the background, in pixels.
        /// </summary>
        private Vector2 urlPos = new Vector2(498, 445);
        private float urlRot = 0.2f;

        /// <summary>
        /// Background content
        /// </summary>
        private Texture2D background;

        /// <summary>
        /// Fonts
        /// </summary>
        private SpriteFont headingFont, normalFont;

        /// <summary>
        /// Track useful components.
        /// </summary>
        protected MenuShortcutComponent shortcuts;

        /// <summary>
        /// Track the widest button
        /// </summary>
        private int widestButton;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game">Game</param>
        public HelpScene(Game game) : base(game)
        {
            // Created here but attached as a child component only in Initialize, after
            // setupShortcuts has filled it.
            shortcuts = new MenuShortcutComponent(game);
        }

        /// <summary>
        /// Load content
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.setupShortcuts();
            this.addComponent(shortcuts);

            background = this.getContentManager().Load<Texture2D>(@"graphics/ui/Generic Prompt Paper");

            headingFont = this.getContentManager().Load<SpriteFont>("menu");
            // Changing LineSpacing alters the loaded font object itself; ContentManager returns
            // the same cached asset for the same name, so other users of that font from this
            // manager also see 62. Draw uses it to push the heading down by half, 31 pixels.
            headingFont.LineSpacing = 62;

            // Camera from the game services, used by Draw to centre the background on screen.
            camera = (Camera)this.Game.Services.GetService(typeof(Camera));
        }

        /// <summary>
        /// Draw content
        /// </summary>
        /// <param name="gameTime">Game time</param> 
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // The background is drawn even while sleeping; everything else waits until the popup
            // is awake.
            Vector2 topLeftOfBackground = camera.getTopLeftIfICentreThis(new Rectangle(0, 0, background.Width, background.Height));
            this.getSpriteBatch().Draw(background, topLeftOfBackground, Color.White);

            if (!this.isSleeping())
            {
                // The preferred scheme must be a CloverControlScheme, since a direct cast throws
                // otherwise and the image getters come from that type.
                CloverControlScheme scheme = (CloverControlScheme)ControlScheme.getPreferredScheme();

                /* Heading */
                Vector2 headingSize = headingFont.MeasureString(TranslationManager.CurrentTranslation().Translations["ui.label.howtoplay"]);
                Vector2 controllerStartPos = new Vector2(topLeftOfBackground.X + LEFT_PADDING, topLeftOfBackground.Y + BODY_TEXT_TOP);
                // The label column sits past two button-column widths plus one line spacing of
                // gap; with widestButton 80 and LineSpacing 40 it starts 118 + 160 + 40 = 318
                // pixels from the left edge of the background.
                Vector2 controlsStartPos = new Vector2(topLeftOfBackground.X + LEFT_PADDING + widestButton + widestButton + TranslationManager.CurrentTranslation().Font.LineSpacing, topLeftOfBackground.Y + BODY_TEXT_TOP);

                // The origin is the heading's full size, so its bottom-right corner lands at start
                // plus size: unrotated, the top-left falls on the start point, and the -6.89
                // degree tilt pivots about the bottom-right corner.
                this.getSpriteBatch().DrawString(
                    headingFont,
                    TranslationManager.CurrentTranslation().Translations["ui.label.howtoplay"],
                    new Vector2(topLeftOfBackground.X + LEFT_PADDING, topLeftOfBackground.Y + (headingFont.LineSpacing / 2)) + headingSize,
                    Color.White,
                    MathHelper.ToRadians(-6.89f),
                    headingSize,
                    1.0f,
                    0,
                    0
                );

                // Each drawText returns the point one line lower, so the five labels line up with
                // the five image rows drawn below.
                controlsStartPos = drawText(TranslationManager.CurrentTranslation().Translations["ui.label.move"], controlsStartPos);
                controlsStartPos = drawText(TranslationManager.CurrentTranslation().Translations["ui.label.jump"], controlsStartPos);
                controlsStartPos = drawText(TranslationManager.CurrentTranslation().Translations["ui.label.interact"], controlsStartPos);
                controlsStartPos = drawText(TranslationManager.CurrentTranslation().Translations["ui.label.inventory"], controlsStartPos);
                controlsStartPos = drawText(TranslationManager.CurrentTranslation().Translations["ui.label.pause"], controlsStartPos);

                // Keyboard schemes get an extra leading column of key images at LEFT_PADDING,
                // drawn before the scheme's own images.
                if (scheme is CloverKeyboardControlScheme)
                {
                    CloverKeyboardControlScheme kbControlScheme = (CloverKeyboardControlScheme)scheme;
                    controllerStartPos = drawButton(kbControlScheme.getAAndDKey(), controllerStartPos);
                    controllerStartPos = drawButton(kbControlScheme.getWKey(), controllerStartPos);
                    controllerStartPos = drawButton(kbControlScheme.getSKey(), controllerStartPos);
                    controllerStartPos = drawButton(kbControlScheme.getInventoryImage(), controllerStartPos);
                    // The last image is passed with scale false, so it keeps its native size
                    // instead of being fitted to 44 pixels.
                    controllerStartPos = drawButton(kbControlScheme.getPauseBreakKey(), controllerStartPos, false);
                }

                // Restarts at the top, one widestButton to the right, for the column of the
                // scheme's own images; for schemes other than the keyboard one this is the only
                // image column.
                controllerStartPos = new Vector2(topLeftOfBackground.X + LEFT_PADDING + widestButton, topLeftOfBackground.Y + BODY_TEXT_TOP);
                controllerStartPos = drawButton(scheme.getMoveImage(), controllerStartPos);
                controllerStartPos = drawButton(scheme.getJumpImage(), controllerStartPos);
                controllerStartPos = drawButton(scheme.getUseImage(), controllerStartPos);
                controllerStartPos = drawButton(scheme.getInventoryImage(), controllerStartPos);
                controllerStartPos = drawButton(scheme.getPauseImage(), controllerStartPos, false);

                // Fixed address text in the heading font, placed at urlPos from the background's
                // corner and tilted by urlRot degrees.
                this.getSpriteBatch().DrawString(
                    headingFont,
                    "forums.studio.example",
                    topLeftOfBackground + urlPos,
                    Color.White,
                    MathHelper.ToRadians(urlRot),
                    Vector2.Zero,
                    1.0f,
                    0,
                    0
                );
            }
        }

        /// <summary>
        /// Do before hide
        /// </summary>
        protected override void doBeforeHide()
        {
            
        }

        /// <summary>
        /// Do before show
        /// </summary>
        protected override void doBeforeShow()
        {
            // Recomputed on each show, so a change of preferred scheme between showings updates
            // the column spacing.
            this.calculateWidestButton();
        }

        /// <summary>
        /// Handle controller input
        /// </summary>
        /// <param name="controllers">Controller changes</param>
        public override void handleInput(ControllerChange controllers)
        {
            ControlScheme scheme = ControlScheme.getPreferredScheme();
            // Either affirm or negate closes the popup, and both play the same sound.
            if (scheme.affirm(controllers) || scheme.negate(controllers))
            {
                Cue theCue = XACTSoundManager.getInstance().PlayCue("Clonk Bad");
                theCue.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
                SceneManager.getInstance().requestHide(this);
            }
        }

        /// <summary>
        /// Draw a block of text, returning the position for the next block.
        /// </summary>
        /// <param name="text">Text to draw</param>
        /// <param name="position">Position</param>
        /// <returns>New position</returns>
        protected Vector2 drawText(string text, Vector2 position)
        {
            // Text is tilted 1.5 degrees, matching the button images, with no origin offset, so it
            // pivots about its top-left.
            this.getSpriteBatch().DrawString(
                TranslationManager.CurrentTranslation().Font,
                text,
                new Vector2(position.X, position.Y),
                Color.White,
                MathHelper.ToRadians(1.5f),
                Vector2.Zero,
                1.0f,
                SpriteEffects.None,
                1.0f
            );

            // The next row starts exactly one translation-font line spacing lower, the same step
            // drawButton uses.
            return new Vector2(position.X, position.Y + TranslationManager.CurrentTranslation().Font.LineSpacing);
        }

        /// <summary>
        /// Draw an image, returning the position for the next one
        /// </summary>
        /// <param name="texture">Texture to draw</param>
        /// <param name="position">Position to draw it</param>
        /// <returns>New position</returns>
        protected Vector2 drawButton(Texture2D texture, Vector2 position)
        {
            return drawButton(texture, position, true);
        }

        /// <summary>
        /// Draw an image, returning the position for the next one
        /// </summary>
        /// <param name="texture">Texture to draw</param>
        /// <param name="position">Position to draw it</param>
        /// <returns>New position</returns>
        protected Vector2 drawButton(Texture2D texture, Vector2 position, bool scale)
        {
            // Spare vertical room when a 44-pixel image sits in one text line; half of it becomes
            // the top offset, clamped to between 0 and LineSpacing. LineSpacing 60 gives padding
            // 16 and offset 8, while LineSpacing 30 gives -14, clamped to 0.
            float padding = TranslationManager.CurrentTranslation().Font.LineSpacing - 44;
            float offset = MathHelper.Clamp(padding / 2, 0, TranslationManager.CurrentTranslation().Font.LineSpacing);

            float scaleAmount = 1.0f;
            if (scale)
            {
                // Fits the image to 44 pixels tall, keeping its aspect ratio, so an 88-pixel
                // texture is drawn at 0.5.
                scaleAmount = 44.0f / texture.Height;
            }

            this.getSpriteBatch().Draw(
                texture,
                new Vector2(position.X, position.Y + offset),
                null,
                Color.White,
                MathHelper.ToRadians(1.5f),
                Vector2.Zero,
                scaleAmount,
                SpriteEffects.None,
                1.0f
            );

            return new Vector2(position.X, position.Y + TranslationManager.CurrentTranslation().Font.LineSpacing);
        }

        /// <summary>
        /// Figure out how wide the widest control image is
        /// </summary>
        protected void calculateWidestButton()
        {
            CloverControlScheme scheme = (CloverControlScheme)ControlScheme.getPreferredScheme();
            // Reset to 0 so the width can shrink as well as grow when the scheme changes.
            widestButton = 0;

            // Only these five scheme images are measured; the keyboard key images in the leading
            // column do not affect widestButton.
            this.updateWidthIfWider(scheme.getInventoryImage());
            this.updateWidthIfWider(scheme.getJumpImage());
            this.updateWidthIfWider(scheme.getMoveImage());
            this.updateWidthIfWider(scheme.getPauseImage());
            this.updateWidthIfWider(scheme.getUseImage());
        }

        /// <summary>
        /// Peeks at the texture width and does required maintenance
        /// </summary>
        /// <param name="texture">Texture</param>
        protected void updateWidthIfWider(Texture2D texture)
        {
            if (texture.Width > widestButton)
            {
                widestButton = texture.Width;
            }
        }

        /// <summary>
        /// Setup the keyboard shortcuts
        /// </summary>
        protected virtual void setupShortcuts()
        {
            // A single done shortcut bound to the scheme's negate control; subclasses can override
            // this method to register different ones.
            shortcuts.AddShortcut(TranslationManager.CurrentTranslation().Translations["ui.label.done"], ControlScheme.getPreferredScheme().getNegate());
        }
    }
}
