/*
 * Drives the game through GameRun.run with InputFeed scripts of key holds and waits, optionally a
 * storage folder and a per-frame callback, and checks the text drawn. Most checks chain IndexOf
 * positions with <, so screens must show in that order; starting the chain with 0 < also fails it
 * when a screen never shows, as IndexOf then gives -1.
 */
using System.IO;
using CloverLibrary.Scenes;
using CommonLibrary.scenes;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Clover.Tests
{
	/// <summary>The front end as a player goes through it: title, language, splash, start menu, options, pause menu.</summary>
	public class FrontEndTests
	{
		private const string LANGUAGE_SELECT = "English\nFrench\nSpanish\nOK\n";

		/// <summary>
		/// The trial start menu; once the game is bought, Gallery takes the place of Purchase Full
		/// Game.
		/// </summary>
		private const string START_MENU = "New Game\nResume\nHow to Play\nOptions\nPurchase Full Game\nExit Game\n";

		/// <summary>Moves down the menu that many times, slowly enough for each move to count.</summary>
		private static string down(int times)
		{
			// Each step holds Down 100 ms, InputFeed's default, then 50 ms released, then waits
			// 300 ms.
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
				// Four Downs reach Purchase Full Game, the fifth item; the first Enter brings up
				// the prompt, the second answers it.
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
				// Set back to true even when the run throws, so later tests start in trial mode.
				Guide.SimulateTrialMode = true;
			}

			int title = screen.IndexOf("Press Start\n");
			int language = screen.IndexOf(LANGUAGE_SELECT);
			int menu = screen.IndexOf(START_MENU);
			int prompt = screen.IndexOf("This profile cannot buy the");
			// Searched from the prompt on, so this is the trial menu drawn again after it.
			int stillTrial = screen.IndexOf(START_MENU, prompt);
			int bought = screen.IndexOf("New Game\nResume\nHow to Play\nOptions\nGallery\nExit Game\n");
			Assert.True(0 < title && title < language && language < menu && menu < prompt && prompt < stillTrial && stillTrial < bought, screen);
		}

		[Fact]
		public void aDeclinedSignInAnsweredOKGoesOnToTheStartMenuWithoutSavingWhereThePauseMenusExitLeavesOnlyOnSelect()
		{
			// Nothing is saved in this run, so the folder must still not exist at the end.
			string storage = GameRun.newStorage();
			// A new game, then on the pause menu's Exit to Title: Left and Back, then again and Enter.
			string toExit = "Escape\nwait 1500\n" + down(3);
			// cancel signin makes the player close the sign-in selector and Enter answers the
			// not-saving prompt; the later Enter starts a new game.
			string screen = GameRun.run("cancel signin\nwait 1000\nEnter\nwait 2000\n" + GameRun.TO_START_MENU + "Enter\nwait 8000\n"
				+ toExit + "Left\nwait 1500\nEscape\nwait 1500\n" + toExit + "Enter\nwait 3000\n", storage);

			int prompt = screen.IndexOf("You are not saving.");
			int language = screen.IndexOf(LANGUAGE_SELECT);
			int menu = screen.IndexOf("Purchase Full Game\nExit Game\n");
			Assert.True(0 < prompt && prompt < language && language < menu, screen);
			Assert.False(Directory.Exists(storage));
			const string PAUSE = "Return to Game\nHow to Play\nOptions\nExit to Title\n";
			int pause = screen.IndexOf(PAUSE, menu);
			int again = screen.IndexOf(PAUSE, pause + 1);
			Assert.True(menu < pause && pause < again && again < screen.IndexOf(START_MENU, again), screen);
			Assert.DoesNotContain("will be lost", screen);
		}

		[Fact]
		public void optionsAcceptIsSavedForTheNextStartAndBackDropsWhatWasNotAccepted()
		{
			string storage = GameRun.newStorage();
			string settings = Path.Combine(storage, "CloverACT", "PlayerSettings.xml");
			string toOptions = down(3) + "Enter\nwait 1500\n";
			string toLanguage = toOptions + down(3);

			// The effects volume, the first item, up past its top, down twice and up once, then the language.
			string first = GameRun.run(GameRun.TO_START_MENU + toOptions + "Right\nwait 300\nLeft\nwait 300\nLeft\nwait 300\nRight\nwait 300\n" + down(3)
				+ "Right\nwait 500\nDown\nwait 300\nEnter\nwait 1000\n", storage);
			// From the top of 10, Right keeps 10, Left gives 9 then 8, and Right 9 again.
			int quieter = first.IndexOf("Effects Volume: 8\n");
			Assert.True(0 < quieter && quieter < first.IndexOf("Effects Volume: 9\n", quieter), first);
			Assert.DoesNotContain("Effects Volume: 11", first);
			Assert.Contains("<LanguageKey>French</LanguageKey>", File.ReadAllText(settings));

			// With a language saved there is no language selector, so Enter alone reaches the
			// menu; Right then picks Spanish before Back.
			string second = GameRun.run("wait 1000\nEnter\nwait 20000\n" + toLanguage + "Right\nwait 500\nEscape\nwait 1500\n", storage);
			const string FRENCH_MENU = "Nouvelle partie\nReprendre\nComment jouer\nOptions\nPurchase Full Game\nQuitter le jeu\n";
			Assert.DoesNotContain(LANGUAGE_SELECT, second);
			Assert.Contains(FRENCH_MENU, second);
			Assert.Contains("Español\nAceptar los cambios", second);
			// The text after the last frame marker shows the start menu in French again, so Back
			// dropped Spanish.
			Assert.Contains(FRENCH_MENU, second.Substring(second.LastIndexOf("--- frame")));
			Assert.Contains("<LanguageKey>French</LanguageKey>", File.ReadAllText(settings));
			// The 9 accepted in the first run reads back as 0.9, to three decimals.
			Assert.Equal(0.9f, CommonLibrary.common.Settings.getInstance().State.EffectsVolume, 3);
		}

		[Fact]
		public void aLostStorageDeviceIsAskedForAgainAndSigningOutReturnsToPressStart()
		{
			string storage = GameRun.newStorage();
			bool removed = false;
			// Deletes the folder once, the first frame the start menu is on top; StorageDevice
			// takes a missing folder as unplugged.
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
			// Choosing a device again made the folder anew, as StorageDevice's constructor creates
			// it.
			Assert.True(Directory.Exists(storage));
		}

		[Fact]
		public void howToPlayShowsTheControlsUntilBack()
		{
			string screen = GameRun.run(GameRun.TO_START_MENU + down(2) + "Enter\nwait 1500\nEscape\nwait 1500\n");

			int sheet = screen.IndexOf("How to Play\nMove\nJump\nInteract\nInventory\nPause\n");
			// The sound after the sheet marks it closing; the start menu must follow.
			int closed = screen.IndexOf("sound: Clonk Bad\n", sheet);
			Assert.True(0 < sheet && sheet < closed && closed < screen.IndexOf(START_MENU, closed), screen);
		}

		[Fact]
		public void exitGameEndsTheGame()
		{
			// Up after the exit would move on the menu, were the game still running.
			string screen = GameRun.run(GameRun.TO_START_MENU + down(5) + "Enter\nwait 1000\nUp\nwait 1000\n");

			// Exit Game is the sixth item; the output must end on these two sound lines.
			Assert.EndsWith("sound: Clonk\nsound: Clonk Bad\n", screen);
		}

		[Fact]
		public void escapeInPlayShowsThePauseMenuWhoseExitToTitleAsksBeforeReturningToTheStartMenu()
		{
			// After NEW_GAME, Escape pauses, three Downs reach Exit to Title, and two Enters open
			// the question and answer OK.
			string screen = GameRun.run(GameplayTests.NEW_GAME + "Escape\nwait 1500\n" + down(3) + "Enter\nwait 1500\nEnter\nwait 3000\n");

			int pause = screen.IndexOf("Return to Game\nHow to Play\nOptions\nExit to Title\n");
			int question = screen.IndexOf("Progress since your last save \nwill be lost. Exit?\nOK\nCancel\n");
			Assert.True(0 < pause && pause < question && question < screen.LastIndexOf(START_MENU), screen);
		}
	}
}
