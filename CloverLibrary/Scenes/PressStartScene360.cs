/*
 * Runs the Xbox 360 start-screen steps: sign a gamer in, choose a storage device, then load
 * settings. signInGamer and selectStorageDevice do nothing until a primary controller is set, and
 * they are written to be called repeatedly. Flags record what has already been asked for, so the
 * Guide opens once, and the asynchronous device selector is polled through result until it
 * completes. A chosen device leads to doLoadingStuff; no device leads to a prompt whose retry
 * path, selectDeviceAgain, clears the flags so the selector opens again.
 */
using System;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace CloverLibrary.Scenes
{
	public class PressStartScene360 : PressStartSceneAbstract
	{
		/// <summary>
		/// True from the moment the device selector is opened until it is answered or reset.
		/// </summary>
		protected bool storageSelectorRequested;
		private TranslationManager translations;

		public PressStartScene360(Game game) : base(game)
		{
			storageSelectorRequested = false;
		}

		public PressStartScene360(Game game, ControllerChange controllers) : base(game)
		{
			storageSelectorRequested = false;
		}

		public override void Initialize()
		{
			base.Initialize();
			translations = (TranslationManager) Game.Services.GetService(typeof(TranslationManager));
		}

		public override void resetState()
		{
			base.resetState();
			storageSelectorRequested = false;
		}

		protected override void selectStorageDevice(ControllerChange controllers)
		{
			if(!controllers.isPrimaryIndexSet())
				return;
			if(!gamerSignedIn || storageSelected)
				return;
			// Opens the selector only when no Guide screen is showing and the scene is not
			// sleeping.
			if(!Guide.IsVisible && !isSleeping() && !storageSelectorRequested)
			{
				storageSelectorRequested = true;
				result = Guide.BeginShowStorageDeviceSelector(controllers.PrimaryIndex, null, null);
			}
			if(!storageSelectorRequested || !result.IsCompleted)
				return;
			// A null result means no device was chosen.
			selectedDevice = Guide.EndShowStorageDeviceSelector(result);
			if(selectedDevice != null)
			{
				storageSelected = true;
				doLoadingStuff(selectedDevice);
			}
			else
			{
				showNoSavePrompt();
			}
		}

		protected override void signInGamer(ControllerChange controllers)
		{
			if(!controllers.isPrimaryIndexSet())
				return;
			// If a gamer is now signed in, record it, name the save after the gamertag and move on
			// to storage. If nobody is signed in after asking, stop and show the no-sign-in
			// prompt. If nobody has been asked yet, open the sign-in Guide once.
			var signedInGamer = Gamer.SignedInGamers[controllers.PrimaryIndex];
			if(signedInGamer != null && !gamerSignedIn)
			{
				gamerSignedIn = true;
				Save.SaveManagerAbstract.getInstance().Filename = signedInGamer.Gamertag;
				shouldSignIn = false;
				shouldSelectStorage = true;
			}
			else if(signedInGamer == null && signInRequested && !Guide.IsVisible)
			{
				shouldSignIn = false;
				showNoSignInPrompt();
			}
			else if(!gamerSignedIn && !Guide.IsVisible && !signInRequested)
			{
				// Shows one sign-in pane and does not require an online profile.
				Guide.ShowSignIn(1, false);
				signInRequested = true;
				shouldSelectStorage = true;
			}
		}

		public void selectDeviceAgain(object sender, EventArgs arguments)
		{
			storageSelectorRequested = false;
			storageSelected = false;
			result = null;
		}

		/// <summary>
		/// Enables saving on the chosen device. If a settings file exists, it loads the settings,
		/// applies their language and goes to the splash scene; otherwise it goes to language
		/// selection. Both paths hide this scene, and the loadTask check stops this from running
		/// once loading has begun.
		/// </summary>
		protected void doLoadingStuff(StorageDevice selectedDevice)
		{
			Save.SaveManagerAbstract.getInstance().SaveEnabled = true;
			var saveManager = (Save.SaveManager360) Save.SaveManagerAbstract.getInstance();
			saveManager.Device = selectedDevice;
			storageSelectorRequested = false;
			shouldSelectStorage = false;
			if(!loadTask.isStarted() && Save.SaveManagerAbstract.getInstance().SaveEnabled)
			{
				if(saveManager.settingsFileExists())
				{
					saveManager.loadSettingsFromDisk();
					TranslationManager.SetCurrentTranslation(translations.getTranslation(((Common.CloverSettingsState) Settings.getInstance().State).LanguageKey));
					SceneManager.getInstance().requestShow(new GarviZaSplashScene(Game, new ThreadTasks.InitialiseMovementSceneTask()));
					SceneManager.getInstance().requestHide(this);
				}
				else
				{
					SceneManager.getInstance().requestShow(new LanguageSelectScene(Game));
					SceneManager.getInstance().requestHide(this);
				}
			}
		}

		protected void showNoSavePrompt()
		{
			storageSelectorRequested = false;
			// The prompt has two callbacks: carry on without saving, or call selectDeviceAgain to
			// retry.
			var scene = new CloverConfirmationScene(Game, TranslationManager.CurrentTranslation().Translations["ui.prompt.nosignin"], startWithoutSave, selectDeviceAgain);
			SceneManager.getInstance().requestShow(scene);
		}
	}
}
