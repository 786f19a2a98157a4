using System.IO;
using CloverLibrary.Scenes;
using CommonLibrary.scenes;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Clover.Tests
{
	/// <summary>The front end as a player goes through it: title, language, splash, start menu, options.</summary>
	public class FrontEndTests
	{
		private const string LANGUAGE_SELECT = "English\nFrench\nSpanish\nOK\n";

		/// <summary>Moves down the menu that many times, slowly enough for each move to count.</summary>
		private static string down(int times)
		{
			return string.Concat(System.Linq.Enumerable.Repeat("Down\nwait 300\n", times));
		}

		[Fact]
		public void theFirstStartReachesTheTrialStartMenuWhosePurchaseAsksForAnotherProfileUntilTheGameIsBought()
		{
			bool prompted = false;
			int framesBackOnMenu = 0;
			string screen;
			try
			{
				screen = GameRun.run(GameRun.TO_START_MENU + down(4) + "Enter\nwait 1500\nEnter\nwait 3000\n", null, (game, frame) =>
				{
					GameScene top = SceneManager.getInstance().getTopScene();
					prompted |= top is CloverConfirmationScene;
					// A second on the menu after the prompt, the purchase goes through.
					if (prompted && top is StartMenuScene && ++framesBackOnMenu == 60)
						Guide.SimulateTrialMode = false;
				});
			}
			finally
			{
				Guide.SimulateTrialMode = true;
			}

			const string TRIAL_MENU = "New Game\nResume\nHow to Play\nOptions\nPurchase Full Game\nExit Game\n";
			int title = screen.IndexOf("Press Start\n");
			int language = screen.IndexOf(LANGUAGE_SELECT);
			int menu = screen.IndexOf(TRIAL_MENU);
			int prompt = screen.IndexOf("This profile cannot buy the");
			int stillTrial = screen.IndexOf(TRIAL_MENU, prompt);
			int bought = screen.IndexOf("New Game\nResume\nHow to Play\nOptions\nGallery\nExit Game\n");
			Assert.True(0 < title && title < language && language < menu && menu < prompt && prompt < stillTrial && stillTrial < bought, screen);
		}

		[Fact]
		public void aDeclinedSignInAnsweredOKGoesOnToTheStartMenuWithoutSaving()
		{
			string storage = GameRun.newStorage();
			string screen = GameRun.run("cancel signin\nwait 1000\nEnter\nwait 2000\n" + GameRun.TO_START_MENU, storage);

			int prompt = screen.IndexOf("You are not saving.");
			int language = screen.IndexOf(LANGUAGE_SELECT);
			int menu = screen.IndexOf("Purchase Full Game\nExit Game\n");
			Assert.True(0 < prompt && prompt < language && language < menu, screen);
			Assert.False(Directory.Exists(storage));
		}

		[Fact]
		public void optionsAcceptIsSavedForTheNextStartAndBackDropsWhatWasNotAccepted()
		{
			string storage = GameRun.newStorage();
			string settings = Path.Combine(storage, "CloverACT", "PlayerSettings.xml");
			string toLanguage = down(3) + "Enter\nwait 1500\n" + down(3);

			GameRun.run(GameRun.TO_START_MENU + toLanguage + "Right\nwait 500\nDown\nwait 300\nEnter\nwait 1000\n", storage);
			Assert.Contains("<LanguageKey>French</LanguageKey>", File.ReadAllText(settings));

			string second = GameRun.run("wait 1000\nEnter\nwait 20000\n" + toLanguage + "Right\nwait 500\nEscape\nwait 1500\n", storage);
			const string FRENCH_MENU = "Nouvelle partie\nReprendre\nComment jouer\nOptions\nPurchase Full Game\nQuitter le jeu\n";
			Assert.DoesNotContain(LANGUAGE_SELECT, second);
			Assert.Contains(FRENCH_MENU, second);
			Assert.Contains("Español\nAceptar los cambios", second);
			Assert.Contains(FRENCH_MENU, second.Substring(second.LastIndexOf("--- frame")));
			Assert.Contains("<LanguageKey>French</LanguageKey>", File.ReadAllText(settings));
		}

		[Fact]
		public void aLostStorageDeviceIsAskedForAgainAndSigningOutReturnsToPressStart()
		{
			string storage = GameRun.newStorage();
			bool removed = false;
			string screen = GameRun.run(GameRun.TO_START_MENU + "wait 4000\nEnter\nwait 1000\nsignout\nwait 1500\n", storage, (game, frame) =>
			{
				if (!removed && SceneManager.getInstance().getTopScene() is StartMenuScene)
				{
					Directory.Delete(storage, true);
					removed = true;
				}
			});

			int menu = screen.IndexOf("Purchase Full Game\nExit Game\n");
			int lost = screen.IndexOf("The storage device is gone.");
			int title = screen.IndexOf("Press Start\n", menu);
			Assert.True(0 < menu && menu < lost && lost < title, screen);
			Assert.True(Directory.Exists(storage));
		}
	}
}
