/*
 * Builds the in-game pause menu on the zigzag menu scene, with items to return, show help, open
 * options and exit to the start screen. The menu is rebuilt in the constructor, before each show
 * and on each wake, so labels follow the current translation and the exit item follows the current
 * save setting. The rebuild always gives exactly four items, which keeps it matched to the render
 * targets the base class made in Initialize. When saving is enabled, exit first asks for
 * confirmation through a confirmation scene whose callback is handleExit; otherwise the menu item
 * calls handleExit directly. Hiding or sleeping stops all rumble.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using CommonLibrary.common;
using CommonLibrary.scenes;
using CloverLibrary.Save;
using CloverLibrary.Terrain;

using Path = CommonLibrary.common.Path;

namespace CloverLibrary.Scenes
{
    public class PauseScene : WonkyCloverMenuScene
    {
        private SinePulser pulser;

        public PauseScene(Game game)
            : base(game)
        {
            // The menu must exist before the base Initialize, which creates one render target per
            // item.
            refreshMenuItems();
            base.addComponent(new StorageMonitor(base.Game));
        }

        #region Menu event handlers

        /// <summary>
        /// Closes the pause popup on a select, with the negative click sound.
        /// </summary>
        public void handleReturn(object sender, System.EventArgs arguments)
        {
            if (wasAffirmed(arguments))
            {
                Microsoft.Xna.Framework.Audio.Cue tinkBad = XACTSoundManager.getInstance().PlayCue("Clonk Bad");
                tinkBad.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

                SceneManager.getInstance().requestHide(this);
            }
        }

        public void handleExitPrompt(object sender, System.EventArgs arguments)
        {
            if (wasAffirmed(arguments))
            {
                Microsoft.Xna.Framework.Audio.Cue tinkGood = XACTSoundManager.getInstance().PlayCue("Clonk Good");
                tinkGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

                // Passes handleExit as the confirm callback and null as the other, so only
                // confirming leaves the game.
                CloverConfirmationScene confirm = new CloverConfirmationScene(Game, TranslationManager.CurrentTranslation().Translations["ui.prompt.loseunsavedprogress"], handleExit, null);
                SceneManager.getInstance().requestShow(confirm);
            }
        }

        public void handleExit(object sender, System.EventArgs arguments)
        {
            // With saving off the menu item calls this straight, so only a select leaves; the
            // confirmation calls it with no menu input.
            if (arguments is MenuEventArgs && !wasAffirmed(arguments))
            {
                return;
            }

            Microsoft.Xna.Framework.Audio.Cue tinkBad = XACTSoundManager.getInstance().PlayCue("Clonk Bad");
            tinkBad.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

            // Requested by type, so the scene manager shows its own press-start scene instance.
            SceneManager.getInstance().requestShow(typeof(PressStartSceneAbstract));
        }

        /// <summary>
        /// Saves only when saving is enabled, then reuses handleReturn with the same arguments,
        /// whose select check therefore passes too.
        /// </summary>
        public void handleSave(object sender, System.EventArgs arguments)
        {
            if (wasAffirmed(arguments))
            {
                if (SaveManagerAbstract.getInstance().SaveEnabled)
                {
                    SaveManagerAbstract.getInstance().saveGame();
                }

                handleReturn(sender, arguments);
            }
        }

        public void handleHowToPlay(object sender, System.EventArgs arguments)
        {
            if (wasAffirmed(arguments))
            {
                Microsoft.Xna.Framework.Audio.Cue tinkGood = XACTSoundManager.getInstance().PlayCue("Clonk Good");
                tinkGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

                // Creates a new help scene on every choice, while options below is requested by
                // type.
                SceneManager.getInstance().requestShow(new HelpScene(Game));
            }
        }

        public void handleOptions(object sender, System.EventArgs arguments)
        {
            if (wasAffirmed(arguments))
            {
                Microsoft.Xna.Framework.Audio.Cue tinkGood = XACTSoundManager.getInstance().PlayCue("Clonk Good");
                tinkGood.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

                SceneManager.getInstance().requestShow(typeof(OptionsScene));
            }
        }

        #endregion

        #region Standard methods

        public override void Initialize()
        {
            base.Initialize();

            pulser = new SinePulser(Game, 1000);
            base.addComponent(pulser);
        }

        protected override void doBeforeHide()
        {
            // Stops rumble so it does not keep going once the pause menu is gone.
            rumbler.stopAll();
        }

        protected override void doBeforeShow()
        {
            // Rebuilds the menu before the base show logic, which picks planks and renders from
            // the item list.
            refreshMenuItems();
            
            base.doBeforeShow();

            ((MovementScene)(SceneManager.getInstance().PreloadedScenes[typeof(MovementScene)])).setInverseColourSaturationLevel(1f);
        }

        public override void doBeforeSleep()
        {
            rumbler.stopAll();
        }

        public override void doBeforeWake()
        {
            base.doBeforeWake();
            // Rebuilding after the base wake re-reads every label from the current translation
            // when scenes shown on top are closed.
            refreshMenuItems();
        }

        protected override void setupShortcuts()
        {
            base.setupShortcuts();

            // The hint is bound to the negate control, which the base handleInput uses to close
            // this popup.
            shortcuts.AddShortcut(TranslationManager.CurrentTranslation().Translations["ui.label.return"], ControlScheme.getPreferredScheme().getNegate());
        }

        protected void refreshMenuItems()
        {
            // A new menu replaces the old one, so its items are fresh and take their labels from
            // the translation as it is now.
            menu = new TextListMenu();

            menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.returntogame"], handleReturn));
            menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.howtoplay"], handleHowToPlay));
            menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.options"], handleOptions));
            // Both branches add one item under the same label; only the handler changes with the
            // save setting.
            if (SaveManagerAbstract.getInstance().SaveEnabled)
            {
                menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.exitfrompause"], handleExitPrompt));
            }
            else
            {
                menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.exitfrompause"], handleExit));
            }
        }

        #endregion
    }
}
