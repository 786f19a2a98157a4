/*
 * Runs the title menu: it builds six menu entries and sends each choice through click sounds,
 * confirmation prompts and background tasks. New game and resume each register a task with the
 * scene manager under a key, then show a GenericLoadingScene for that key with the next step as
 * its callback. These steps chain until this scene hides and the movement scene is shown. The menu
 * is rebuilt at construction and on each wake, and each rebuild records trial mode and whether a
 * save exists. Update watches trial mode so the scene can replace itself once the full game is
 * unlocked.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;


using CommonLibrary.actors;
using CommonLibrary.actionhandlers;
using CommonLibrary.debug;
using CommonLibrary.scenes;
using CommonLibrary.appdata;
using CommonLibrary.common;
using CommonLibrary.terrain;
using CommonLibrary.parallax;
using CommonLibrary.interfaces;
using CommonLibrary.eventtrigger;
using CommonLibrary.serialization;
using CommonLibrary.threadtasks;

using CloverLibrary.Actors;
using CloverLibrary.Save;
using CloverLibrary.Common;
using CloverLibrary.Terrain;
using CloverLibrary.ThreadTasks;
using CloverLibrary.ActionHandlers;

namespace CloverLibrary.Scenes
{
    public class StartMenuScene : WonkyCloverMenuScene
    {
        /// <summary>
        /// Trial-mode value captured at the last menu rebuild; Update compares it with the live
        /// value to detect an unlock.
        /// </summary>
        private bool wasTrialMode;
        private SinePulser pulser;

        /// <summary>
        /// The menu is built here, before Initialize, so the scene has items from the start; a
        /// storage monitor component is also attached.
        /// </summary>
        public StartMenuScene(Game game) : base(game)
        {
            refreshMenuItems();
            this.addComponent(new StorageMonitor(this.Game));
        }

        /// <summary>
        /// Final step of the new-game chain, reached either directly or as the continuation of the
        /// save-information and replace prompts.
        /// </summary>
        public void handleStart(Object sender, EventArgs arguments)
        {
            Cue startGood = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            startGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

            // Assume there's no save to load so no need to check for one (Clover
            // has now ever been played). However, do check whether the RAM save
            // exists. If it does, load it. If it doesn't, don't -- never save to
            // disk until there's stuff to save!
            SceneManager.getInstance().addThreadTask(ObservableTasks.HANDLER_TASK_LOAD_SAVE_FROM_MEMORY, new LoadRAMSaveTask());
            // The loading scene watches the task registered under the same key and receives
            // handleStartInner as its continuation.
            SceneManager.getInstance().requestShow(new GenericLoadingScene(this.Game, ObservableTasks.HANDLER_TASK_LOAD_SAVE_FROM_MEMORY, new EventHandler(handleStartInner)));
        }

        public void handleStartInner(Object sender, EventArgs arguments)
        {
            // Show the movement scene if there is a RAM save (it will be present if we came from the movement scene)
            // Else the RAM save will load. If it doesn't exist, start a new game.
            if (SceneManager.getInstance().threadTaskExists(ObservableTasks.HANDLER_TASK_ASSEMBLE_WORLD_MAP_MINI)) // could be any task. Doesn't have to be this one.
            {
                // A task registered under the world-map key triggers a second loading pass, which
                // calls showMovementSceneForNewGame when it finishes.
                SceneManager.getInstance().requestShow(new GenericLoadingScene(this.Game, ObservableTasks.HANDLER_TASK_ASSEMBLE_WORLD_MAP_MINI, new EventHandler(showMovementSceneForNewGame)));
            }
            else
            {
                // With no task under that key, the game goes straight to the new game, passing
                // this scene as sender and no arguments.
                showMovementSceneForNewGame(this, null);
            }
        }

        public void showMovementSceneForNewGame(Object sender, EventArgs args)
        {
            // A new game always starts on the map named Village.
            LoadMapContentTask populateWorldTask = new LoadMapContentTask("Village");
            populateWorldTask.start();
            SceneManager.getInstance().addThreadTask(ObservableTasks.HANDLER_TASK_ASSEMBLE_WORLD_MAP_MINI, populateWorldTask);  // add this so we don't load saved data.

            this.resetMusic();
            // Hiding starts doOnRequestHide's long fade while the movement scene is requested.
            SceneManager.getInstance().requestHide(this);
            // The camera's subject area comes from whichever map is active at this moment.
            camera.setSubjectArea(MapManager.getInstance().ActiveMap.MapBounds);
            SceneManager.getInstance().requestShow(typeof(MovementScene));
        }

        /// <summary>
        /// Used for New Game when a save already exists, so the player must confirm before the
        /// save-information step runs.
        /// </summary>
        public void handleStartReplace(Object sender, EventArgs arguments)
        {
            Cue startReplace = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            startReplace.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

            string message = TranslationManager.CurrentTranslation().Translations["ui.prompt.startreplace"];
            // Confirming leads to showSaveInfo; the second handler is passed as null.
            CloverConfirmationScene confirmReplace = new CloverConfirmationScene(this.Game, message, new EventHandler(showSaveInfo), null);
            SceneManager.getInstance().requestShow(confirmReplace);
        }

        /// <summary>
        /// Shows the save-information notice when saving is enabled and otherwise goes straight on,
        /// so both paths end in handleStart.
        /// </summary>
        public void showSaveInfo(Object sender, EventArgs arguments)
        {
            Cue startGood = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            startGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

            if (SaveManagerAbstract.getInstance().SaveEnabled)
            {
                string message = TranslationManager.CurrentTranslation().Translations["ui.prompt.saveb0rk"];
                // handleStart is passed in as the notice's continuation.
                SaveInformationScene saveInfo = new SaveInformationScene(this.Game, message, new EventHandler(handleStart), null);
                SceneManager.getInstance().requestShow(saveInfo);
            }
            else
            {
                handleStart(sender, arguments);
            }
        }

        public void handleExit(Object sender, EventArgs arguments)
        {
            Cue startBad = XACTSoundManager.getInstance().PlayCue("Clonk Bad");
            startBad.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

            // The negative click is started just before the game is asked to exit.
            this.Game.Exit();
        }

        /// <summary>
        /// Resume chain: load from disk, then load the content for the last location, then show the
        /// movement scene, with each step made of a task plus a loading scene.
        /// </summary>
        public void handleResume(Object sender, EventArgs arguments)
        {
            Cue startGood = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            startGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

            SceneManager.getInstance().addThreadTask(ObservableTasks.HANDLER_TASK_LOAD_SAVE, new LoadSaveTask());
            SceneManager.getInstance().requestShow(new GenericLoadingScene(this.Game, ObservableTasks.HANDLER_TASK_LOAD_SAVE, new EventHandler(doAfterLoadFromDiskTask)));
            this.resetMusic();
        }

        public void doAfterLoadFromDiskTask(Object sender, EventArgs args)
        {
            ObservableThreadTask task = SceneManager.getInstance().getThreadTask(ObservableTasks.HANDLER_TASK_LOAD_SAVE);
            // A missing or failed disk-load task sends the player back to a fresh menu instead of
            // going on.
            if (task != null && !task.isFailed())
            {
                // Load the Map in memory based on the last loaded location (or default location if there's no save).
                SceneManager.getInstance().addThreadTask(ObservableTasks.HANDLER_TASK_LOAD_LAST_LOADED_SAVE, new LoadLastLoadedSaveTask());
                SceneManager.getInstance().requestShow(new GenericLoadingScene(this.Game, ObservableTasks.HANDLER_TASK_LOAD_LAST_LOADED_SAVE, new EventHandler(doAfterLoadSaveContent)));
            }
            else
            {
                // A new StartMenuScene takes this one's place.
                SceneManager.getInstance().requestHide(this);
                // The new scene rebuilds its menu, so its items match the save state after the
                // failed load.
                SceneManager.getInstance().requestShow(new StartMenuScene(this.Game));
            }
        }


        /// <summary>
        /// Last step of the resume chain.
        /// </summary>
        public void doAfterLoadSaveContent(Object sender, EventArgs arguments)
        {
            SceneManager.getInstance().requestHide(this);
            SceneManager.getInstance().requestShow(typeof(MovementScene));
        }

        public void handleHowToPlay(Object sender, EventArgs arguments)
        {
            Cue startGood = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            startGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            SceneManager.getInstance().requestShow(new HelpScene(this.Game));
        }

        public void handleOptions(Object sender, EventArgs arguments)
        {
            Cue startGood = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            startGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            // Options is requested by type, whereas the help screen above is created as a new
            // instance each time.
            SceneManager.getInstance().requestShow(typeof(OptionsScene));
        }

        /// <summary>
        /// Opens the marketplace only for a gamer signed in to Live who has purchase rights; anyone
        /// else gets a notice instead.
        /// </summary>
        public void handlePurchase(Object sender, EventArgs arguments)
        {
            // A gamer must be signed in at StaticPlayerIndex, because the indexer gives null for
            // an empty slot and the property reads below would then throw.
            SignedInGamer gamer = Gamer.SignedInGamers[ControllerChange.StaticPlayerIndex()];
            if (gamer.IsSignedInToLive == true && gamer.Privileges.AllowPurchaseContent == true)
            {
                // The Guide cannot open while it is already visible, so the marketplace call is
                // skipped in that case.
                if (!Guide.IsVisible)
                {
                    Guide.ShowMarketplace(ControllerChange.StaticPlayerIndex());
                }
            }
            else
            {
                string message = TranslationManager.CurrentTranslation().Translations["ui.prompt.childprofile"];
                // Both handlers are null, so the notice only informs the player.
                CloverConfirmationScene purchase = new CloverConfirmationScene(this.Game, message, null, null);
                SceneManager.getInstance().requestShow(purchase);
            }
        }

        public void handleGallery(Object sender, EventArgs arguments)
        {
            Cue startGood = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            startGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

            // The gallery is prepared by a background task first, and the callback then shows the
            // gallery scene by type.
            SceneManager.getInstance().addThreadTask(ObservableTasks.HANDLER_TASK_INIT_GALLERY, new InitialiseGallerySceneTask());
            SceneManager.getInstance().requestShow(new GenericLoadingScene(this.Game, ObservableTasks.HANDLER_TASK_INIT_GALLERY, new EventHandler(handleGalleryCallback)));
        }


        public void handleGalleryCallback(Object sender, EventArgs arguments)
        {
            SceneManager.getInstance().requestShow(typeof(GalleryScene));
        }

        public override void Initialize()
        {
            base.Initialize();
            pulser = new SinePulser(this.Game, 1000);
            this.addComponent(pulser);
            // The title cue is only fetched here; handleAudioOnShow is what starts it.
            this.Music = XACTSoundManager.getInstance().GetCue("Title Theme");
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Fires once when a trial becomes a full game: the flag is cleared first, then a fresh
            // scene replaces this one, and its menu shows Gallery instead of Purchase.
            if (wasTrialMode && !Guide.IsTrialMode)
            {
                this.wasTrialMode = false;
                SceneManager.getInstance().requestHide(this);
                SceneManager.getInstance().requestShow(new StartMenuScene(SceneManager.getInstance().Game));
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Nothing is drawn while the scene is asleep or in the middle of a transition.
            if (!this.isSleeping() && !this.isTransitioning())
            {
                base.Draw(gameTime);
            }
        }


        public override void handleAudioOnShow()
        {
            // Skipped when the title music is already the current track, so showing the menu again
            // does not restart it.
            if (this.Music != null
                && XACTSoundManager.getInstance().getMusicName() != this.Music.Name)
            {
                // Means not playing or paused; the cue returned by PlayMusic replaces the stored
                // one.
                if (!this.Music.IsPlaying || (this.Music.IsPlaying && this.Music.IsPaused))
                {
                    this.Music = XACTSoundManager.getInstance().PlayMusic(this.Music);
                }
            }
        }

        public override void doOnRequestHide()
        {
            // Hiding fades over 2000 and showing over 250 in doBeforeShow; each time the current
            // transition is replaced, not queued.
            FadeInTransition transition = new FadeInTransition(false);
            transition.Duration = 2000;
            this.Transition = transition;
            this.Transition.start();
        }

        protected override void doBeforeHide()
        {
            // Rumbles are stopped whenever the scene hides or sleeps, so no queued vibration keeps
            // running after it.
            this.rumbler.stopAll();
        }

        protected override void doBeforeShow()
        {
            base.doBeforeShow();
            FadeOutTransition transition = new FadeOutTransition(false);
            transition.Duration = 250;
            this.Transition = transition;
            this.Transition.start();
        }

        public override void doBeforeSleep()
        {
            this.rumbler.stopAll();
        }

        public override void doBeforeWake()
        {
            base.doBeforeWake();
            // Rebuilding on wake lets the menu pick up save or trial changes made while other
            // scenes were on top.
            this.refreshMenuItems();
        }

        public override void handleInput(ControllerChange controllers)
        {
            ControlScheme scheme = ControlScheme.getPreferredScheme();

            // Because of the else-if, down wins when both directions register in the same frame.
            if (scheme.menuDown(controllers))
            {
                this.menu.selectNext();
                this.rumbler.addEvent(new RumbleEvent(100, 1.0f, 1.0f));
                Cue cue = XACTSoundManager.getInstance().PlayCue("Clonk");
                cue.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            }
            else if (scheme.menuUp(controllers))
            {
                this.menu.selectPrevious();
                this.rumbler.addEvent(new RumbleEvent(100, 1.0f, 1.0f));
                Cue cue = XACTSoundManager.getInstance().PlayCue("Clonk");
                cue.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            }

            // Checked separately from movement, so a move and an affirm in one frame act on the
            // newly selected item.
            if (scheme.affirm(controllers))
            {
                this.menu.handleSelected();
            }
        }

        /// <summary>
        /// Always builds six items in a fixed order: New Game, Resume, How to Play, Options,
        /// Purchase in trial mode or Gallery otherwise, then Exit.
        /// </summary>
        public void refreshMenuItems()
        {
            this.wasTrialMode = Guide.IsTrialMode;
            bool saveExists = SaveManagerAbstract.getInstance().saveExists();

            // A new menu replaces the old one, so earlier items and the earlier selection are
            // dropped.
            this.menu = new TextListMenu();

            // With a save, New Game asks for confirmation first; without one it goes straight to
            // the save-information step.
            if (saveExists) {
                this.menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.newgame"], new EventHandler(handleStartReplace)));
            } else {
                this.menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.newgame"], new EventHandler(showSaveInfo)));
            }
            // Resume takes saveExists as its third argument, which ties it to whether a save was
            // found during this rebuild.
            this.menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.resume"], new EventHandler(handleResume), saveExists));
            this.menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.howtoplay"], new EventHandler(handleHowToPlay)));
            this.menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.options"], new EventHandler(handleOptions)));
            if (wasTrialMode)
            {
                // gamerPresent is false when nobody is signed in at the controller's player index,
                // and it is passed with the Purchase item.
                bool gamerPresent = !(Gamer.SignedInGamers[ControllerChange.StaticPlayerIndex()] == null);
                this.menu.addMenuItem(new MenuItem("Purchase Full Game", new EventHandler(handlePurchase), gamerPresent));
            }
            else
            {
                this.menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.gallery"], new EventHandler(handleGallery)));
            }
            this.menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.exitfromstart"], new EventHandler(handleExit)));
        }

        private void resetMusic()
        {
        }
    }
}
