using System.Collections.Generic;
using System.IO;
using System.Linq;
using CloverLibrary.Actors;
using CloverLibrary.Common;
using CloverLibrary.Save;
using CloverLibrary.Scenes;
using CommonLibrary.actors;
using CommonLibrary.actorstates;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using CommonLibrary.threadtasks;
using Microsoft.Xna.Framework;
using Xunit;

namespace Clover.Tests
{
	/// <summary>Saving the game to the storage device and resuming it from the start menu.</summary>
	public class SaveTests
	{
		/// <summary>A later start: Enter at the title (the saved settings skip the language select), then the splash.</summary>
		private const string TO_START_MENU_AGAIN = "wait 1000\nEnter\nwait 20000\n";

		/// <summary>
		/// A new game from the first start, the Apple picked up, left to the wall, back right to the Harbour paper,
		/// read it and the two lines on finding it, left to the front door and out to the Village, the Cell Guard's greeting closed.
		/// </summary>
		private const string NEW_GAME_TO_VILLAGE = GameplayTests.NEW_GAME + GameplayTests.PICK_UP_APPLE + "wait 1000\n"
			+ "Left 5000\nwait 300\nRight 700\nwait 500\nS\nwait 1500\nEnter\nwait 1000\nEnter\nwait 1000\nEnter\nwait 1000\nLeft 5000\nwait 300\nS\nwait 4000\nEnter\nwait 1500\n";

		private static CloverPlayer player()
		{
			return (CloverPlayer)MapManager.getInstance().ActiveMap.Player;
		}

		/// <summary>What a save keeps of the world: the limbo and SamsHouse's items and features, by identifier.</summary>
		private static string world()
		{
			MapState samsHouse = MapManager.getInstance().getMap("SamsHouse").MapState;
			IEnumerable<Actor> actors = samsHouse.Items.Cast<Actor>().Concat(samsHouse.Features);
			return string.Join(",", MapManager.getInstance().Limbo.Select(actor => actor.Identifier)) + " | "
				+ string.Join(",", actors.Select(actor => actor.Identifier));
		}

		/// <summary>An actor of a type that saves do not list, so a save holding it cannot be written.</summary>
		private sealed class Unlisted : CloverNonPlayerCharacter
		{
		}

		[Fact]
		public void aGameSavedInTheVillageResumesThereWithTheSameBagLimboMapsAndNewspapersAndAFailedSaveAfterItKeepsIt()
		{
			string storage = GameRun.newStorage();
			SaveTask save = null, failed = null;
			int settled = 0, savedFrame = 0, reportedFrame = 0;
			Vector2 savedAt = Vector2.Zero;
			double playTime = 0;
			string savedWorld = null;
			GameRun.run(NEW_GAME_TO_VILLAGE + "wait 6000\n", storage, (game, frame) =>
			{
				Map map = MapManager.getInstance().ActiveMap;
				// Saved as the autosave does, once the player stands in the Village.
				if (save == null && map != null && map.Name == "Village" && SceneManager.getInstance().getTopScene() is MovementScene
					&& player().State is Standing && ++settled == 30)
				{
					savedAt = player().Position;
					playTime = player().PlayTime;
					savedWorld = world();
					save = new SaveTask();
					save.start();
					savedFrame = frame;
				}
				// Once the save book has gone, a save that fails.
				else if (save != null && failed == null && save.isFinished() && !SaveManagerAbstract.getInstance().wasSaveRequested())
				{
					reportedFrame = frame;
					MapManager.getInstance().Limbo.Add(new Unlisted());
					failed = new SaveTask();
					failed.start();
				}
			});
			Assert.True(failed != null && failed.isFinished());
			// The book turns at least twice, about four seconds, before the save is reported.
			Assert.True(reportedFrame - savedFrame > 120, (reportedFrame - savedFrame).ToString());
			Assert.Contains("Harbour Paper", savedWorld.Split('|')[0]);
			Assert.DoesNotContain("Apple", savedWorld);

			string screen = GameRun.run(TO_START_MENU_AGAIN + "Down\nwait 300\nEnter\nwait 6000\nTab\nwait 1500\n", storage);

			Assert.Equal("Village", MapManager.getInstance().ActiveMap.Name);
			Assert.Equal((savedAt.X, savedAt.Y), (player().Position.X, player().Position.Y));
			Assert.Equal(savedWorld, world());
			Assert.True(player().PlayTime > playTime);
			Assert.True(NewspaperUnlockProgress.getInstance().isUnlocked("Harbour"));
			Assert.Equal(new[] { "Apple" }, player().Bag.BagState.Items.Where(item => item != null).Select(item => item.Identifier));
			Assert.EndsWith("Empty\nApple\nDone\n", screen);
		}

		[Fact]
		public void aSaveMakesNewGameAskToReplaceItAndADamagedOneIsDeletedOnResumeBackToTheStartMenu()
		{
			string storage = GameRun.newStorage();
			string file = Path.Combine(storage, "CloverACT", "PlayerGame.xml");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, "<SaveState><Player>");
			bool failed = false;
			// New Game, Cancel on the replace prompt, Resume, then New Game on the start menu that comes back.
			string screen = GameRun.run(GameRun.TO_START_MENU + "Enter\nwait 1500\nEscape\nwait 1500\nDown\nwait 300\nEnter\nwait 3000\nEnter\nwait 1500\n", storage, (game, frame) =>
			{
				ObservableThreadTask load = SceneManager.getInstance().getThreadTask(ObservableTasks.HANDLER_TASK_LOAD_SAVE);
				failed |= load != null && load.isFailed();
			});

			Assert.True(failed);
			Assert.False(File.Exists(file));
			Assert.False(SaveManagerAbstract.getInstance().saveExists());
			const string MENU = "New Game\nResume\n";
			const string REPLACE = "A new game replaces your saved \ngame. Continue?\nOK\nCancel\n";
			int replace = screen.IndexOf(REPLACE);
			int menuAgain = screen.IndexOf(MENU, screen.IndexOf(MENU, replace) + 1);
			Assert.True(screen.IndexOf(MENU) < replace && replace < menuAgain, screen);
			Assert.DoesNotContain(REPLACE, screen.Substring(menuAgain));
			Assert.EndsWith("The game saves by itself. Do not \nswitch off while the book turns.\nOK\nCancel\n", screen);
		}

		[Fact]
		public void withTheStorageDeviceGoneAndNoneChosenANewGameHasNoSaveNoticeAndTheDiarysAutosaveWritesNothing()
		{
			string storage = GameRun.newStorage();
			// At the start menu the device is pulled out; Back on the storage prompt, OK to go on without saving.
			string screen = GameRun.run(GameRun.TO_START_MENU + "wait 4000\nEscape\nwait 1500\nEnter\nwait 1500\n"
				+ "Enter\nwait 7000\nRight 3000\nwait 300\nS\nwait 1500\nEnter\nwait 3000\n", storage, (game, frame) =>
			{
				if (SceneManager.getInstance().getTopScene() is StartMenuScene && Directory.Exists(Path.Combine(storage, "CloverACT")))
					Directory.Delete(storage, true);
				// Put back once saving is off.
				if (!SaveManagerAbstract.getInstance().SaveEnabled)
					Directory.CreateDirectory(storage);
			});

			int unplugged = screen.IndexOf("The storage device is gone.");
			Assert.True(0 < unplugged && unplugged < screen.IndexOf("You are not saving."), screen);
			Assert.Contains("Sam writes the day down in \nthe diary.\n", screen);
			Assert.DoesNotContain("The game saves by itself.", screen);
			Assert.Empty(Directory.GetFileSystemEntries(storage));
		}
	}
}
