/*
 * Pops up a newspaper page whose date and story text come from the current translation. The story
 * is wrapped once, in the constructor, to a 505 × 560 box. Each Draw places the page background
 * through the camera, adds the popup's offsets, and draws the date and the pre-wrapped lines at a
 * slight rotation. Affirm, negate or use input asks SceneManager to hide the popup. Showing and
 * hiding slide the page in from and out to the bottom over 300 ms, each with a sound.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using CloverLibrary.Common;
using CommonLibrary.common;
using CommonLibrary.scenes;

namespace CloverLibrary.Scenes
{
    public class NewspaperScene : GameScenePopup
    {
        private Texture2D        background;
        private string           date;
        private SpriteFont       headerFont;
 
        /// <summary>
        /// Replaced by the out argument of WrapLines in the constructor; Draw passes it back when
        /// drawing the lines.
        /// </summary>
        private Rectangle        wrappedBounds = new Rectangle(0, 0, 505, 560);

        protected MenuShortcutComponent    shortcuts;
        
        private string           story;
        private List<string>     storyLines;
        private Color            textColour    = new Color(0, 0, 0, 180);
        private Rectangle        textRectangle = new Rectangle(0, 0, 505, 560);

        public NewspaperScene(Game game, string identifier) : base(game)
        {
            // Text comes from the translations keyed by identifier.
            this.date = TranslationManager.CurrentTranslation().Translations["newspaper.date." + identifier];
            this.story = TranslationManager.CurrentTranslation().Translations["newspaper.story." + identifier];
            // Turns each literal backslash-n pair in the translated text into a real newline
            // before wrapping.
            this.story = this.story.Replace("\\n", "\n");

            this.shortcuts = new MenuShortcutComponent(game);

            // Draw later rebuilds textRectangle at a new position but keeps the same 505 × 560
            // size used here.
            storyLines = DialogueScene.WrapLines(TranslationManager.CurrentTranslation().NewspaperFont, this.textRectangle, this.story, out this.wrappedBounds);
        }

        public void handleReturn(Object sender, EventArgs arguments)
        {
            SceneManager.getInstance().requestHide(this);
        }
        
        public override void Initialize()
        {
            base.Initialize();

            this.setupShortcuts();
            this.addComponent(this.shortcuts);

            headerFont = this.getContentManager().Load<SpriteFont>("intrepid");

            background = this.getContentManager().Load<Texture2D>("graphics/Intrepid Fox 682");

            // Draw reads camera every frame, so Initialize must run before the first Draw.
            this.camera = (Camera)Game.Services.GetService(typeof(Camera));
            this.addComponent(new CloverLibrary.Save.StorageMonitor(Game));
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Vector2 position = camera.getTopLeftIfICentreThis(new Rectangle(0, 0, background.Width, background.Height));

            position.X += this.OffsetLeft;
            position.Y += this.OffsetTop;
            
            // A half-transparent black copy, 10 pixels right and down, acts as a drop shadow under
            // the page.
            this.getSpriteBatch().Draw(background, new Vector2(position.X + 10, position.Y + 10), new Color(0, 0, 0, 128));
            this.getSpriteBatch().Draw(background, position, Color.White);
            // The text box sits 45 pixels right and 110 down from the page's top-left; the date is
            // drawn at 45, 67.
            this.textRectangle = new Rectangle((int)position.X + 45, (int)position.Y + 110, 505, 560);

            // Rotation is in radians, so 0.010453292 is about 0.6 degrees, a slight tilt.
            this.getSpriteBatch().DrawString(headerFont, this.date, new Vector2(position.X + 45, position.Y + 67), new Color(0, 0, 0, 230), 0.010453292f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
            DialogueScene.DrawWrappedLines(storyLines, TranslationManager.CurrentTranslation().NewspaperFont, this.textRectangle, DialogueScene.TextAlignment.TopLeft, wrappedBounds, this.getSpriteBatch(), Vector2.Zero, textColour, 0.011453292f);
        }

        protected override void doBeforeHide()
        {
        }

        public override void doOnRequestHide()
        {
            MoveOutTransition moveTransition;

            moveTransition = new MoveOutTransition();
            moveTransition.MoveTo = "down";
            moveTransition.Duration = 300;

            this.Transition = moveTransition;

            this.Transition.start();

            this.playSound();
        }

        protected override void doBeforeShow()
        {
            // Rebuilt before each show so the Done label follows the current preferred controls
            // and translation.
            this.setupShortcuts();
            
            MoveInTransition moveTransition;

            moveTransition = new MoveInTransition();
            moveTransition.StartFrom = "down";
            moveTransition.Duration = 300;

            this.Transition = moveTransition;

            this.Transition.start();

            this.playSound();
        }

        public override void handleInput(ControllerChange controllers)
        {
            CloverControlScheme preferredControls;

            preferredControls = (CloverControlScheme)ControlScheme.getPreferredScheme();

            if (preferredControls.affirm(controllers) || preferredControls.negate(controllers) || preferredControls.useInstigated(controllers))
            {
                SceneManager.getInstance().requestHide(this);
            }
        }

        protected virtual void setupShortcuts()
        {
            // Clearing first stops the label from being added twice, since both Initialize and
            // doBeforeShow call this.
            shortcuts.ClearShortcuts();
            
            // Only negate gets a label, although handleInput also closes the popup on affirm and
            // use.
            shortcuts.AddShortcut(TranslationManager.CurrentTranslation().Translations["ui.label.done"], ControlScheme.getPreferredScheme().getNegate());
        }

        private void playSound()
        {
            XACTSoundManager.getInstance().PlayCue(@"Newspaper 16bit");
        }
    }
}
