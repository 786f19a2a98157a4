/*
 * Title screen that waits for a player to press Enter or a pad's Start button, then steps through
 * sign-in, storage selection and settings loading before moving on. handleInput drives the
 * sequence on each input call: it sets the primary controller first, then uses shouldSignIn and
 * shouldSelectStorage to choose between the abstract signInGamer and selectStorageDevice, which
 * subclasses implement and which advance those flags. The protected flags are the state shared
 * with subclasses, and resetState clears them all. loadTask is created in Initialize, which must
 * therefore run before the first input call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using CommonLibrary.scenes;
using CommonLibrary.common;
using CommonLibrary.threadtasks;
using CloverLibrary.Save;
using Microsoft.Xna.Framework.Audio;
using CloverLibrary.Common;
using CloverLibrary.ThreadTasks;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;

namespace CloverLibrary.Scenes
{
    public abstract class PressStartSceneAbstract : GameScene
    {
        //Constants
        public const string LEGAL_TWEED_COPYRIGHT = "Copyright 2008-2010 Example Studio, Clover: A Curious Tale, its logo and all related logos and slogans are copyright Example Studio.";
        public const string LEGAL_BLITZ_COPYRIGHT = "Sample Publisher, its logo and slogans are copyright Sample Publisher Limited. Sample Incubator, an initiative from Sample Publisher Limited.";
        public const string LEGAL_LOGOS_COPYRIGHT = "All other logos are copyright of their respective owners.";
        public const string LEGAL_RIGHTS_RESERVED = "ALL RIGHTS RESERVED";

        //Members.
        private SpriteFont font;
        private SpriteFont fontLegal;
        protected TextListMenu menu;
        //Cached version of the result of calling the StorageDevice async methods.
        protected IAsyncResult result;
        protected StorageDevice selectedDevice;
        /// <summary>
        /// signInRequested is cleared by resetState, by every show and by signInAgain, and set in
        /// this class only by startWithoutSave.
        /// </summary>
        protected bool signInRequested;
        protected bool gamerSignedIn;
        /// <summary>
        /// shouldSignIn and shouldSelectStorage pick the branch handleInput takes; with both false
        /// after the primary index is set, handleInput goes straight to doAfterLoading.
        /// </summary>
        protected bool shouldSignIn;
        protected bool shouldSelectStorage;
        /// <summary>
        /// Once true, Draw stops showing the press-start prompt and the legal lines.
        /// </summary>
        protected bool storageSelected;
        /// <summary>
        /// handleInput checks isFinished on this task before anything else, so it must already
        /// exist; PressStartScenePC registers and starts it.
        /// </summary>
        protected ObservableThreadTask loadTask;
        
        //Methods.
        public PressStartSceneAbstract(Game game) : base(game)
        {
            // resetState is virtual, so a subclass override runs here before the subclass
            // constructor body.
            this.resetState();
            this.menu = new TextListMenu();
            this.menu.addMenuItem(new MenuItem("Press Start", handleStart));

            this.addComponent(new FadingSketchManager(game));
        }

        /// <summary>
        /// Bog-standard XNA initialiser. Called once by the Game and only once.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.font = this.getContentManager().Load<SpriteFont>(@"menu");
            // Forces a 62-pixel line spacing on the loaded menu font for any multi-line text drawn
            // with it.
            this.font.LineSpacing = 62;
            this.fontLegal = this.getContentManager().Load<SpriteFont>(@"legal");
            // doBeforeHide stops the cue stored in Music.
            this.Music = XACTSoundManager.getInstance().GetCue("Title Theme");
            // Created unstarted; starting it is left to subclass storage code.
            this.loadTask = new LoadSettingsTask();
        }

        /// <summary>
        /// Draws the Scene.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // The prompt and legal text vanish while the scene sleeps or once storage is selected,
            // including through startWithoutSave.
            if (!this.isSleeping() && !this.storageSelected)
            {
                // Measuring the translated text lets getTopLeftIfICentreThis return the top-left
                // that centres it on the camera; the alpha comes from FadeColour so the text
                // follows the scene's fade.
                Vector2 persistentTextDimensions = font.MeasureString(TranslationManager.CurrentTranslation().Translations["ui.label.pressstart"]);
                base.getSpriteBatch().DrawString(font,
                    TranslationManager.CurrentTranslation().Translations["ui.label.pressstart"],
                    camera.getTopLeftIfICentreThis(persistentTextDimensions),
                    new Color(0, 0, 0, FadeColour.A));

                this.DrawLegal(gameTime);
            }
        }

        public override void handleAudioOnShow()
        {
            bool audioControl = MediaPlayer.GameHasControl;
        }

        protected override void doBeforeHide()
        {
            // The title music stops at once rather than fading when the scene hides.
            this.Music.Stop(AudioStopOptions.Immediate);
        }

        protected override void doBeforeShow()
        {
            // Cleared on every show, while the other flags keep their values between visits.
            signInRequested = false;
            // A new fade transition with a 600 duration is built and started on each show.
            this.Transition = new FadeOutTransition(false);
            this.Transition.Duration = 600;
            this.Transition.start();
        }

        public override void handleInput(ControllerChange controllers)
        {
            // Once the load task reports finished, this branch wins over every other, whatever the
            // flags say.
            if (this.loadTask.isFinished())
            {
                this.doAfterLoading(this, null);
            }
            else if (!controllers.isPrimaryIndexSet())
            {
               // Until a controller claims the primary index, only Enter and the pads' Start
               // buttons are listened for.
               this.ascertainPrimaryIndex(controllers);
            }
            else if (this.shouldSignIn)
            {
                //Handle Signed-in gamer selection.
                this.signInGamer(controllers);
            }
            else if (this.shouldSelectStorage)
            {
                //Handle the case of the Storage device being selected.
                this.selectStorageDevice(controllers);
            }
            else if (!this.shouldSignIn && !this.shouldSelectStorage)
            {
                // Reached only with both flags false, which after the primary index is set means
                // sign-in and storage have been handled or skipped.
                this.doAfterLoading(this, null);
            }
        }

        protected abstract void selectStorageDevice(ControllerChange controllers);
        protected abstract void signInGamer(ControllerChange controllers);

        /// <summary>
        /// Puts every sign-in and storage flag back to false; it also runs from the base
        /// constructor.
        /// </summary>
        public virtual void resetState()
        {
            this.gamerSignedIn = false;
            this.signInRequested = false;
            this.storageSelected = false;
            this.shouldSignIn = false;
            this.shouldSelectStorage = false;
        }

        /// <summary>
        /// Called from handleInput, and passed by PressStartScenePC as the loading scene's
        /// before-hide handler, so the start menu is requested when loading ends.
        /// </summary>
        public virtual void doAfterLoading(object sender, EventArgs arguments)
        {
            SceneManager.getInstance().requestShow(new StartMenuScene(this.Game));
        }

        /// <summary>
        /// Answer wired up by showNoSignInPrompt: re-arms the sign-in step so handleInput calls
        /// signInGamer again.
        /// </summary>
        public virtual void signInAgain(object sender, EventArgs arguments)
        {
            this.signInRequested = false;
            this.shouldSignIn = true;
        }

        /// <summary>
        /// The other answer: marks sign-in and storage as done so handleInput and Draw skip those
        /// steps, switches saving off, then requests language selection instead of the start menu
        /// and hides this scene.
        /// </summary>
        public virtual void startWithoutSave(object sender, EventArgs arguments)
        {
            this.gamerSignedIn = true;
            this.signInRequested = true;
            this.storageSelected = true;
            this.shouldSelectStorage = false;
            SaveManagerAbstract.getInstance().SaveEnabled = false;
            SceneManager.getInstance().requestShow(new LanguageSelectScene(this.Game));
            SceneManager.getInstance().requestHide(this);
        }

        public void handleStart(object sender, EventArgs arguments)
        {
            //Nothing.
        }

        /// <summary>
        /// Draws four legal lines, each centred horizontally on the camera focus point and stacked
        /// upward from the viewable bottom: with a LineSpacing of 20 and a bottom of 720, they sit
        /// at Y 620, 640, 660 and 680.
        /// </summary>
        protected void DrawLegal(GameTime gameTime)
        {
            Vector2 position = new Vector2();
            Vector2 copyrightTextDimensions = fontLegal.MeasureString(LEGAL_TWEED_COPYRIGHT);
            position.X = camera.getFocusPoint().X - copyrightTextDimensions.X / 2;
            position.Y = camera.getViewableArea().Bottom - fontLegal.LineSpacing * 5;
            base.getSpriteBatch().DrawString(fontLegal,
                LEGAL_TWEED_COPYRIGHT,
                position,
                new Color(0, 0, 0, FadeColour.A));

            copyrightTextDimensions = fontLegal.MeasureString(LEGAL_BLITZ_COPYRIGHT);
            position.X = camera.getFocusPoint().X - copyrightTextDimensions.X / 2;
            position.Y = camera.getViewableArea().Bottom - fontLegal.LineSpacing * 4;
            base.getSpriteBatch().DrawString(fontLegal,
                LEGAL_BLITZ_COPYRIGHT,
                position,
                new Color(0, 0, 0, FadeColour.A));

            copyrightTextDimensions = fontLegal.MeasureString(LEGAL_LOGOS_COPYRIGHT);
            position.X = camera.getFocusPoint().X - copyrightTextDimensions.X / 2;
            position.Y = camera.getViewableArea().Bottom - fontLegal.LineSpacing * 3;
            base.getSpriteBatch().DrawString(fontLegal,
                LEGAL_LOGOS_COPYRIGHT,
                position,
                new Color(0, 0, 0, FadeColour.A));

            copyrightTextDimensions = fontLegal.MeasureString(LEGAL_RIGHTS_RESERVED);
            position.X = camera.getFocusPoint().X - copyrightTextDimensions.X / 2;
            position.Y = camera.getViewableArea().Bottom - fontLegal.LineSpacing * 2;
            base.getSpriteBatch().DrawString(fontLegal,
                LEGAL_RIGHTS_RESERVED,
                position,
                new Color(0, 0, 0, FadeColour.A));
        }

        private void ascertainPrimaryIndex(ControllerChange controllers)
        {
            // Enter picks the keyboard scheme and assigns PlayerIndex.One, but the pad loop below
            // still runs in the same call.
            if (controllers.wasPressed(Keys.Enter))
            {
                ControlScheme.setPreferredScheme(new CloverKeyboardControlScheme(this.Game));
                ControlScheme.getPreferredScheme().LoadContent();
                controllers.PrimaryIndex = PlayerIndex.One;
                this.shouldSignIn = true;

                Cue clonk = XACTSoundManager.getInstance().PlayCue("Clonk Good");
                clonk.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            }

            // A pad pressing Start overrides a keyboard choice made just above; if several pads
            // hold Start at once, the last one checked, the highest index, becomes primary, and
            // the confirm sound plays once for each.
            for (PlayerIndex x = PlayerIndex.One; x <= PlayerIndex.Four; x++)
            {
                if (GamePad.GetState(x).Buttons.Start == ButtonState.Pressed)
                {
                    controllers.PrimaryIndex = x;
                    ControlScheme.setPreferredScheme(new CloverPadControlScheme(this.Game));
                    ControlScheme.getPreferredScheme().LoadContent();
                    this.shouldSignIn = true;

                    Cue clonk = XACTSoundManager.getInstance().PlayCue("Clonk Good");
                    clonk.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
                }
            }
        }

        /// <summary>
        /// Offers to start without a save or to retry sign-in, wiring the two answers to
        /// startWithoutSave and signInAgain; protected, so only this class and subclasses can raise
        /// it.
        /// </summary>
        protected void showNoSignInPrompt()
        {
            CloverConfirmationScene scene = new CloverConfirmationScene(this.Game,
                TranslationManager.CurrentTranslation().Translations["ui.prompt.nosignin"],
                this.startWithoutSave, this.signInAgain);

            SceneManager.getInstance().requestShow(scene);
        }
    }
}
