using System;
using System.Collections.Generic;
using System.Linq;

using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.menu;

using CloverLibrary.Common;
using CloverLibrary.Save;
using CloverLibrary.Terrain;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace CloverLibrary.Scenes
{
    /// <summary>
    /// The options menu for volumes, use hints and language. Changes take effect straight away but
    /// are only saved on accept; when the scene is hidden without accepting, the language and saved
    /// settings are restored.
    /// </summary>
    public class OptionsScene : WonkyCloverMenuScene
    {
        /// <summary>
        /// The translation manager this scene relies on. This is handled through a
        /// sometimes iffy lookup within the game's services.
        /// </summary>
        private TranslationManager translations;

        /// <summary>
        /// The graphics device manager, looked up from the game's services.
        /// </summary>
        private GraphicsDeviceManager graphics;

        /// <summary>
        /// The menu item that relates to the toggle of the use hints prompts.
        /// </summary>
        private BoolMenuItem useHints;

        /// <summary>
        /// The menu item dealing with options to set the display.
        /// </summary>
        private MultiHandlerMenuItem screenOptionsMenuItem;

        /// <summary>
        /// The menu items we'll hand off to our screen options.
        /// </summary>
        private List<MenuItem> screenOptions;

        /// <summary>
        /// The menu item offering choices regarding language.
        /// </summary>
        private MultiHandlerMenuItem languageOptionsMenuItem;

        /// <summary>
        /// The items we'll hand off to our languageOptions.
        /// </summary>
        private List<MenuItem> languageOptions;

        /// <summary>
        /// The previous language we are using in the scene. This allows us to
        /// backtrack on selections that weren't accepted.
        /// </summary>
        private int previousLanguage;

        /// <summary>
        /// The previous display we were set to.
        /// </summary>
        private int previousScreenHandler;

        /// <summary>
        /// A sine pulser we are using to pulse the light-colored attributes of the menu.
        /// Instantiates inside Initialize, so its instance variable is not immediately
        /// available after the constructor has run, if we decided to insert that
        /// sort of code here.
        /// </summary>
        private SinePulser pulser;

        /// <summary>
        /// Constructor. Takes a game for this scene to work off of.
        /// </summary>
        /// <param name="game">The game this scene works inside of.</param>
        public OptionsScene(Game game) : base(game)
        {
            // The menu is built here, so its items exist before Initialize runs. Translations are
            // read through the static CurrentTranslation, so this does not depend on the
            // translations field, which is still unset at this point.
            this.refreshMenu();

            this.addComponent(new StorageMonitor(this.Game));
        }

        /// <summary>
        /// Handles the accept menu item interaction, which takes the scene back
        /// a step from its current options.
        /// </summary>
        /// <param name="sender">Not important.</param>
        /// <param name="args">Not important.</param>
        public void handleAccept(Object sender, EventArgs args)
        {
            if (args is MenuEventArgs)
            {
                MenuEventArgs menuArgs = (MenuEventArgs)args;
                if (menuArgs.getInput() == MenuEventArgs.Input.Enter)
                {
                    // Before going back to the last scene, try to save our settings.
                    Cue soundEffect = XACTSoundManager.getInstance().PlayCue("Clonk");
                    // Every menu sound is given the effects volume as its Volume variable, so the
                    // feedback matches the current setting.
                    soundEffect.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

                    // The current language is copied into the settings state right before saving,
                    // so it is stored together with the other settings.
                    if (SaveManagerAbstract.getInstance().SaveEnabled)
                    {
                        ((CloverSettingsState)Settings.getInstance().State).LanguageKey =
                            TranslationManager.CurrentTranslation().Language;
                        SaveManagerAbstract.getInstance().saveSettings();
                    }

                    // Endure that nobody can go back into this page and arbitrarily decide we've
                    // switched language or whatever else without confirming.
                    this.previousLanguage = this.languageOptionsMenuItem.getCurrentlySelected();

                    // Settings are saved before previousLanguage is updated and before hiding,
                    // because doBeforeHide compares against previousLanguage and reloads settings
                    // from disk.
                    SceneManager.getInstance().requestHide(this);
                }
            }
        }

        /// <summary>
        /// Handles the rumble menu item interaction.
        /// </summary>
        /// <param name="sender">Not important.</param>
        /// <param name="args">Not important.</param>
        public void handleRumble(Object sender, EventArgs args)
        {
            if (args is MenuEventArgs)
            {
                MenuEventArgs menuArgs = (MenuEventArgs)args;
                if (menuArgs.getInput() == MenuEventArgs.Input.West ||
                    menuArgs.getInput() == MenuEventArgs.Input.East ||
                    menuArgs.getInput() == MenuEventArgs.Input.Enter)
                {
                    Settings.getInstance().State.Rumble = !Settings.getInstance().State.Rumble;
                    // The item updated is whichever one is selected, so this handler assumes it is
                    // attached to the selected BoolMenuItem.
                    BoolMenuItem subject = (BoolMenuItem)menu.getMenuItems()[menu.getSelectedIndex()];
                    subject.setValue(Settings.getInstance().State.Rumble);
                    // Left, right and Enter all toggle the value, so any of these inputs flips it.
                    Cue clonk = XACTSoundManager.getInstance().PlayCue("Clonk");
                    clonk.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
                }
            }
        }

        /// <summary>
        /// Handles the use prompts interactions.
        /// </summary>
        /// <param name="sender">Not important.</param>
        /// <param name="args">Not important.</param>
        public void handleUsePrompts(Object sender, EventArgs args)
        {
            if (args is MenuEventArgs)
            {
                MenuEventArgs menuArgs = (MenuEventArgs)args;
                if (menuArgs.getInput() == MenuEventArgs.Input.West ||
                    menuArgs.getInput() == MenuEventArgs.Input.East ||
                    menuArgs.getInput() == MenuEventArgs.Input.Enter)
                {
                    ((CloverSettingsState)Settings.getInstance().State).UsePrompts = !((CloverSettingsState)Settings.getInstance().State).UsePrompts;
                    BoolMenuItem subject = (BoolMenuItem)menu.getMenuItems()[menu.getSelectedIndex()];
                    subject.setValue(((CloverSettingsState)Settings.getInstance().State).UsePrompts);
                    Cue clonk = XACTSoundManager.getInstance().PlayCue("Clonk");
                    clonk.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
                }
            }
        }

        /// <summary>
        /// Display confirmation hook. The display mode is fixed, so this does nothing.
        /// </summary>
        public void showDisplayConfirmation()
        {
        }

        /// <summary>
        /// Display timeout hook. The display mode is fixed, so this does nothing.
        /// </summary>
        /// <param name="sender">Unimportant.</param>
        /// <param name="args">Unimportant.</param>
        public void handleDisplayTimeout(Object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Display confirmation hook. The display mode is fixed, so this does nothing.
        /// </summary>
        /// <param name="sender">Unimportant.</param>
        /// <param name="args">Unimportant.</param>
        public void handleDisplayAffirm(Object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Handler for the fullscreen option. The display mode is fixed, so this does nothing.
        /// </summary>
        /// <param name="sender">Unimportant.</param>
        /// <param name="args">Unimportant.</param>
        public void handleFullscreen(Object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Handler for the fit window option. The display mode is fixed, so this does nothing.
        /// </summary>
        /// <param name="sender">Unimportant.</param>
        /// <param name="args">Unimportant.</param>
        public void handleFitWindow(Object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Handler for the default window option. The display mode is fixed, so this does nothing.
        /// </summary>
        /// <param name="sender">Unimportant.</param>
        /// <param name="args">Unimportant.</param>
        public void handleDefaultWindow(Object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Window size change hook. The display mode is fixed, so this does nothing.
        /// </summary>
        protected void changeWindowSize(Object observable, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the menu interaction with the effects volume.
        /// </summary>
        /// <param name="sender">Unimportant.</param>
        /// <param name="args">Unimportant.</param>
        public void handleEffects(Object sender, EventArgs args)
        {
            if (args is MenuEventArgs)
            {
                MenuEventArgs menuArgs = (MenuEventArgs)args;
                if (menuArgs.getInput() == MenuEventArgs.Input.West)
                {
                    Settings.getInstance().State.EffectsVolume -= 0.1f;
                }
                else if (menuArgs.getInput() == MenuEventArgs.Input.East)
                {
                    Settings.getInstance().State.EffectsVolume += 0.1f;
                }
                // Repeated presses stop at zero and one.
                Settings.getInstance().State.EffectsVolume = MathHelper.Clamp(Settings.getInstance().State.EffectsVolume, 0f, 1f);

                FloatMenuItem subject = (FloatMenuItem)menu.getMenuItems()[menu.getSelectedIndex()];
                // The menu shows the volume on a 0 to 10 scale; for example, 0.7 is shown as 7.
                subject.setValue((float)Math.Round(Settings.getInstance().State.EffectsVolume * 10, 0));

                // The test sound is played with the newly changed effects volume, so the new level
                // can be heard.
                Cue test = XACTSoundManager.getInstance().PlayCue("Clonk");
                test.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            }
        }

        /// <summary>
        /// Handles the music volume being adjusted.
        /// </summary>
        /// <param name="sender">Unimportant.</param>
        /// <param name="args">Unimportant.</param>
        public void handleMusic(Object sender, EventArgs args)
        {
            if (args is MenuEventArgs)
            {
                MenuEventArgs menuArgs = (MenuEventArgs)args;
                if (menuArgs.getInput() == MenuEventArgs.Input.West)
                {
                    Settings.getInstance().State.MusicVolume -= 0.1f;

                }
                else if (menuArgs.getInput() == MenuEventArgs.Input.East)
                {
                    Settings.getInstance().State.MusicVolume += 0.1f;

                }
                Settings.getInstance().State.MusicVolume = MathHelper.Clamp(Settings.getInstance().State.MusicVolume, 0f, 1f);
                // The playing music takes the new level at once.
                XACTSoundManager.getInstance().SetMusicVolume(Settings.getInstance().State.MusicVolume);

                FloatMenuItem subject = (FloatMenuItem)menu.getMenuItems()[menu.getSelectedIndex()];
                subject.setValue((float)Math.Round(Settings.getInstance().State.MusicVolume * 10, 0));
                Cue test = XACTSoundManager.getInstance().PlayCue("Clonk");
                // The feedback sound uses the effects volume, not the music volume.
                test.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            }
        }

        /// <summary>
        /// Handles the language change to English.
        /// </summary>
        /// <param name="sender">Whatever.</param>
        /// <param name="args">Whatever.</param>
        public void handleEnglish(Object sender, EventArgs args)
        {
            Cue soundEffect = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            soundEffect.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            // Switching translation requires rebuilding the menu so every label is shown in the
            // new language.
            TranslationManager.SetCurrentTranslation(translations.getTranslation("British English"));
            this.refreshMenu();
            // The new menu starts on its first item, so the language item is re-selected and then
            // the cursor moves down three times to reach it: effects, then music, then hints, then
            // language.
            this.setLanguageOnChange();
            this.menu.selectNext();
            this.menu.selectNext();
            this.menu.selectNext();
            this.setupShortcuts();
        }

        /// <summary>
        /// Handles the language change to French.
        /// </summary>
        /// <param name="sender">Whatever.</param>
        /// <param name="args">Whatever.</param>
        public void handleFrench(Object sender, EventArgs args)
        {
            Cue soundEffect = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            soundEffect.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            TranslationManager.SetCurrentTranslation(translations.getTranslation("French"));
            this.refreshMenu();
            this.setLanguageOnChange();
            this.menu.selectNext();
            this.menu.selectNext();
            this.menu.selectNext();
            this.setupShortcuts();
        }

        /// <summary>
        /// Handles the language change to Italian.
        /// </summary>
        /// <param name="sender">Whatever.</param>
        /// <param name="args">Whatever.</param>
        public void handleItalian(Object sender, EventArgs args)
        {
            Cue soundEffect = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            soundEffect.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            // These languages are not in the menu list, and this handler does not rebuild the
            // menu, so labels keep the previous language until the next refresh.
            TranslationManager.SetCurrentTranslation(translations.getTranslation("Italian"));
        }

        /// <summary>
        /// Handles the language change to German.
        /// </summary>
        /// <param name="sender">Whatever.</param>
        /// <param name="args">Whatever.</param>
        public void handleGerman(Object sender, EventArgs args)
        {
            Cue soundEffect = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            soundEffect.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            TranslationManager.SetCurrentTranslation(translations.getTranslation("German"));
        }

        /// <summary>
        /// Handles the language change to Spanish.
        /// </summary>
        /// <param name="sender">Whatever.</param>
        /// <param name="args">Whatever.</param>
        public void handleSpanish(Object sender, EventArgs args)
        {
            Cue soundEffect = XACTSoundManager.getInstance().PlayCue("Clonk Good");
            soundEffect.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
            TranslationManager.SetCurrentTranslation(translations.getTranslation("Spanish"));
            this.refreshMenu();
            this.setLanguageOnChange();
            this.menu.selectNext();
            this.menu.selectNext();
            this.menu.selectNext();
            this.setupShortcuts();
        }

        /// <summary>
        /// Standard initializer.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The pulser cycles with a period of 1000.
            this.pulser = new SinePulser(this.Game, 1000);
            this.addComponent(this.pulser);
            
            this.graphics = (GraphicsDeviceManager)this.Game.Services.GetService(
                typeof(GraphicsDeviceManager));
            // Looked up from the game services, so it is only available after Initialize; the
            // language handlers rely on it.
            this.translations = (TranslationManager)this.Game.Services.GetService(
                typeof(TranslationManager));
        }

        /// <summary>
        /// Handles things that need to be done just before the scene fades out,
        /// restoring the language and settings if changes were never accepted.
        /// </summary>
        protected override void doBeforeHide()
        {
            // Rumble is stopped before the scene hides so it does not carry on afterwards.
            this.rumbler.stopAll();

            // If the language differs from the last accepted one, it should not have been
            // applied, so reset it to its previous confirmed state.
            if (this.previousLanguage != this.languageOptionsMenuItem.getCurrentlySelected())
            {
                this.languageOptionsMenuItem.select(this.previousLanguage);
                this.languageOptionsMenuItem.OnInteract.Invoke(this, null);
            }

            if (SaveManagerAbstract.getInstance().SaveEnabled)
            {
                // Reloading from disk discards any volume or hint changes made without accepting.
                SaveManagerAbstract.getInstance().loadSettingsFromDisk();
                this.setDisplayFromSettings();
                screenOptionsMenuItem.invoke(null, null);
            }
            // The music volume is re-applied after the reload, so the level heard matches the
            // restored settings.
            XACTSoundManager.getInstance().SetMusicVolume(Settings.getInstance().State.MusicVolume);
        }

        /// <summary>
        /// Steals the opportunity to update the screen settings for the scene;
        /// sort of shotgunning the screen option menu item.
        /// </summary>
        protected override void doBeforeShow()
        {
            base.doBeforeShow();
            // The menu is rebuilt on every show so labels and values match the current language
            // and settings.
            this.refreshMenu();
            this.setLanguageFromSettings();
            this.setDisplayFromSettings();
        }

        private void setDisplayFromSettings()
        {
        }

        private void setLanguageFromSettings()
        {
            string language = TranslationManager.CurrentTranslation().Language;

            // The indices follow the order of languageOptions in refreshMenu. Any language not
            // listed here leaves the selection and previousLanguage unchanged.
            if (language == "British English")
            {
                this.previousLanguage = 0;
                this.languageOptionsMenuItem.select(0);
            }
            else if (language == "French")
            {
                this.previousLanguage = 1;
                this.languageOptionsMenuItem.select(1);
            }
            else if (language == "Spanish")
            {
                this.previousLanguage = 2;
                this.languageOptionsMenuItem.select(2);
            }
        }

        private void setLanguageOnChange()
        {
            // Same mapping as setLanguageFromSettings, but previousLanguage is left alone, so the
            // change still counts as unaccepted.
            string language = TranslationManager.CurrentTranslation().Language;

            if (language == "British English")
            {
                this.languageOptionsMenuItem.select(0);
            }
            else if (language == "French")
            {
                this.languageOptionsMenuItem.select(1);
            }
            else if (language == "Spanish")
            {
                this.languageOptionsMenuItem.select(2);
            }
        }

        /// <summary>
        /// Deal with rumble pack rumbling, basically.
        /// </summary>
        public override void doBeforeSleep()
        {
            this.rumbler.stopAll();
        }

        /// <summary>
        /// Standard method to set up the controls the bottom of the screen shows for
        /// the user.
        /// </summary>
        protected override void setupShortcuts()
        {
            base.setupShortcuts();
            this.shortcuts.AddShortcut(TranslationManager.CurrentTranslation().Translations["ui.label.setvalue"],
                ((CloverControlScheme)ControlScheme.getPreferredScheme()).getMoveImage());
            this.shortcuts.AddShortcut(TranslationManager.CurrentTranslation().Translations["ui.label.cancel"],
                ((CloverControlScheme)ControlScheme.getPreferredScheme()).getNegate());
        }

        /// <summary>
        /// Reloads the stuff on the menu.
        /// </summary>
        private void refreshMenu()
        {
            // A whole new menu replaces the old one, so its selection starts over and callers have
            // to re-select an item afterwards.
            this.menu = new TextListMenu();

            #region SCREEN OPTIONS

            // The screen options item is built but never added to the menu, though doBeforeHide
            // still invokes it.
            screenOptions = new List<MenuItem>();
            this.screenOptions.Add(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.fullscreen"],
                this.handleFullscreen));
            this.screenOptions.Add(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.fit"],
                this.handleFitWindow));
            this.screenOptions.Add(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.onetoone"],
                this.handleDefaultWindow));
            this.screenOptionsMenuItem = new MultiHandlerMenuItem(
                TranslationManager.CurrentTranslation().Translations["ui.label.display"] + ": ",
                    screenOptions, true);

            #endregion

            #region LANGUAGE

            this.languageOptions = new List<MenuItem>();
            this.languageOptions.Add(new MenuItem(
                TranslationManager.CurrentTranslation().Translations["ui.label.languageenglish"],
                    this.handleEnglish));
            this.languageOptions.Add(new MenuItem(
                TranslationManager.CurrentTranslation().Translations["ui.label.languagefrench"],
                    this.handleFrench));
            this.languageOptions.Add(new MenuItem(
                TranslationManager.CurrentTranslation().Translations["ui.label.languagespanish"],
                    this.handleSpanish));
            this.languageOptionsMenuItem = new MultiHandlerMenuItem("",
                languageOptions, true);

            #endregion

            #region USE HINTS

            this.useHints = new BoolMenuItem(
                TranslationManager.CurrentTranslation().Translations["ui.label.usehints"] + ": ",
                this.handleUsePrompts,
                true,
                ((CloverSettingsState)Settings.getInstance().State).UsePrompts);

            #endregion

            #region EFFECTS VOLUME / MUSIC VOLUME

            this.menu.addMenuItem(new FloatMenuItem(
                TranslationManager.CurrentTranslation().Translations["ui.label.effectsvolume"] + ": ",
                this.handleEffects,
                true,
                (float)Math.Round(Settings.getInstance().State.EffectsVolume * 10, 0)));

            this.menu.addMenuItem(new FloatMenuItem(
                TranslationManager.CurrentTranslation().Translations["ui.label.musicvolume"] + ": ",
                this.handleMusic,
                true,
                (float)Math.Round(Settings.getInstance().State.MusicVolume * 10, 0)));

            #endregion

            // Adding order sets each item's index: effects 0, music 1, hints 2, language 3, accept
            // 4. The three selectNext calls in the language handlers rely on this order.
            this.menu.addMenuItem(this.useHints);
            this.menu.addMenuItem(this.languageOptionsMenuItem);
            this.menu.addMenuItem(new MenuItem(TranslationManager.CurrentTranslation().Translations["ui.label.acceptchanges"], this.handleAccept));
        }

    }
}
