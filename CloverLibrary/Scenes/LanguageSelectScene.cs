/*
 * Menu scene where the player picks a language. The constructor makes sure a preferred control
 * scheme exists, defaulting to a keyboard scheme. It then builds a three-entry menu labelled from
 * the current translation. Initialize fetches the TranslationManager service that the handlers
 * use. Each handler sets the current translation and stores its key in the settings state.
 * handleAccept then plays a sound, saves settings when saving is enabled and requests a hide.
 * Hiding queues a splash scene that runs the movement-scene setup task.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CloverLibrary.Save;
using CloverLibrary.ThreadTasks;
using CloverLibrary.Common;

namespace CloverLibrary.Scenes
{
    public class LanguageSelectScene : WonkyCloverMenuScene
    {
        private SinePulser pulser;
        private TranslationManager translations;

        public LanguageSelectScene( Game game ) : base( game )
        {
            // With no preferred scheme yet, a keyboard scheme is created and its content loaded,
            // because setupShortcuts casts and reads the preferred scheme.
            if( ControlScheme.getPreferredScheme() == null )
            {
                ControlScheme.setPreferredScheme( new CloverKeyboardControlScheme( Game ) );
                ControlScheme.getPreferredScheme().LoadContent();
            }

            this.menu = new TextListMenu();

            // Labels are read once here, so they stay in whatever translation was current when the
            // scene was built.
            this.menu.addMenuItem( new MenuItem( TranslationManager.CurrentTranslation().Translations[ "ui.label.languageenglish" ], this.handleEnglish ) );
            this.menu.addMenuItem( new MenuItem( TranslationManager.CurrentTranslation().Translations[ "ui.label.languagefrench" ], this.handleFrench ) );
            this.menu.addMenuItem( new MenuItem( TranslationManager.CurrentTranslation().Translations[ "ui.label.languagespanish" ], this.handleSpanish ) );

            addComponent( new StorageMonitor( Game ) );
        }

        public void handleAccept( Object sender, EventArgs args )
        {
            Cue c = XACTSoundManager.getInstance().PlayCue( "Clonk" );
            // The effects volume from settings is applied to this cue only.
            c.SetVariable( "Volume", Settings.getInstance().State.EffectsVolume );

            if( SaveManagerAbstract.getInstance().SaveEnabled )
            {
                SaveManagerAbstract.getInstance().saveSettings();
            }

            SceneManager.getInstance().requestHide( this );
        }

        protected void changeWindowSize( Object observable, EventArgs e )
        {
            SceneManager.getInstance().setClientBounds( Game.Window.ClientBounds );
            camera.calculateScaleMatrix();
        }

        public void handleEnglish( Object sender, EventArgs args )
        {
            // translations is assigned in Initialize, so this and the other language handlers
            // depend on Initialize having run before a choice is made.
            TranslationManager.SetCurrentTranslation( translations.getTranslation( "British English" ) );
            
            ( ( CloverSettingsState ) Settings.getInstance().State ).LanguageKey = "British English";

            // Nulls are passed because handleAccept does not read its arguments.
            handleAccept( null, null );
        }

        public void handleFrench( Object sender, EventArgs args )
        {
            TranslationManager.SetCurrentTranslation( translations.getTranslation( "French" ) );
            ( ( CloverSettingsState ) Settings.getInstance().State ).LanguageKey = "French";
            handleAccept( null, null );
        }

        public void handleItalian( Object sender, EventArgs args )
        {
            TranslationManager.SetCurrentTranslation( translations.getTranslation( "Italian" ) );
            ( ( CloverSettingsState ) Settings.getInstance().State ).LanguageKey = "Italian";
            handleAccept( null, null );
        }

        public void handleGerman( Object sender, EventArgs args )
        {
            TranslationManager.SetCurrentTranslation( translations.getTranslation( "German" ) );
            ( ( CloverSettingsState ) Settings.getInstance().State ).LanguageKey = "German";
            handleAccept( null, null );
        }

        public void handleSpanish( Object sender, EventArgs args )
        {
            TranslationManager.SetCurrentTranslation( translations.getTranslation( "Spanish" ) );
            ( ( CloverSettingsState ) Settings.getInstance().State ).LanguageKey = "Spanish";
            handleAccept( null, null );
        }

        public override void Initialize()
        {
            base.Initialize();
            pulser = new SinePulser( Game, 1000 );
            addComponent( pulser );

            translations = ( TranslationManager ) Game.Services.GetService( typeof( TranslationManager ) );
        }

        protected override void doBeforeHide()
        {
            // Music volume is read from the settings state, which the chosen handler may just have
            // changed and saved; any rumble is stopped as the scene hides.
            SceneManager.getInstance().requestShow( new GarviZaSplashScene( Game, new InitialiseMovementSceneTask() ) );
            XACTSoundManager.getInstance().SetMusicVolume( Settings.getInstance().State.MusicVolume );
            rumbler.stopAll();
        }

        public override void doBeforeSleep()
        {
            rumbler.stopAll();
        }

        protected override void setupShortcuts()
        {
            base.setupShortcuts();
            // The cast to CloverControlScheme throws if a scheme of another type is preferred.
            shortcuts.AddShortcut( TranslationManager.CurrentTranslation().Translations[ "ui.label.ok" ], ( ( CloverControlScheme ) ControlScheme.getPreferredScheme() ).getAffirm() );
        }
    }
}
