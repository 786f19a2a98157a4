/*
 * Each test plays a new game by running GameRun.run with a typed input script, then reads the
 * shared instances (MapManager, SceneManager, ObjectIndex, the unlock progress) and the printed
 * frames and sounds that the run left behind. The next run clears that state when it starts, so it
 * is still readable after a run ends. Where a walk's length would depend on the frame rate,
 * placeWhen builds a per-update callback that moves the player once. Several such callbacks are
 * joined with + into one delegate. Tests that turn trial mode off turn it back on in finally,
 * because other tests expect it on.
 */
using System.Collections.Generic;
using CloverLibrary.Actors;
using CloverLibrary.Common;
using CloverLibrary.Scenes;
using CloverLibrary.Terrain;
using CommonLibrary.actors;
using CommonLibrary.actorstates;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Clover.Tests
{
	/// <summary>A new game played by typed input on the shipped maps (where things are: the maps' lists).</summary>
	public class GameplayTests
	{
		/// <summary>New Game on the start menu, OK on the save notice, then the wait into SamsHouse while the save book turns.</summary>
		internal const string NEW_GAME = GameRun.TO_START_MENU + "Enter\nwait 2000\nEnter\nwait 6000\n";

		/// <summary>From the start, left against the wall at the front door, and use it.</summary>
		private const string TO_VILLAGE = "Left 4500\nwait 300\nS\nwait 4000\n";

		/// <summary>From the start, right to the Apple, and use it.</summary>
		internal const string PICK_UP_APPLE = "Right 340\nwait 300\nS\n";

		/// <summary>
		/// This only works after a run, because it reads the map that the run left active.
		/// </summary>
		private static CloverPlayer player()
		{
			return (CloverPlayer)MapManager.getInstance().ActiveMap.Player;
		}

		private static Collectable item(string identifier)
		{
			return (Collectable)ObjectIndex.getInstance().getObject(identifier);
		}

		/// <summary>
		/// This is the placement condition for tests that start in SamsHouse, so the player is not
		/// moved into the Village before its content is in memory.
		/// </summary>
		private static bool villageLoaded()
		{
			return MapManager.getInstance().getMap("Village").isDynamicContentLoaded();
		}

		/// <summary>
		/// This is false while no object named Cell Guard is indexed or it is not an Actor. It
		/// turns true once the Gaol map holds the guard.
		/// </summary>
		private static bool gaolLoaded()
		{
			return ObjectIndex.getInstance().getObject("Cell Guard") is Actor guard && MapManager.getInstance().getMap("Gaol").containsActor(guard);
		}

		/// <summary>Moves the player once the condition holds (a walk whose length would hang on the frame rate).</summary>
		private static System.Action<CommonLibrary.CloverGame, int> placeWhen(System.Func<bool> ready, string map, Vector2 where)
		{
			// The captured flag makes each returned callback move the player at most once. Without
			// it, every later frame would snap the player back to the spot.
			bool placed = false;
			return (game, frame) =>
			{
				// The MovementScene check runs first. This keeps the move out of menus, dialogue
				// and the splash, and ready() is only evaluated once play is on screen.
				if (!placed && SceneManager.getInstance().getTopScene() is MovementScene && ready())
				{
					placed = true;
					MapManager.getInstance().movePlayerToMap(map, where);
				}
			};
		}

		[Fact]
		public void everyMapListLoadsThroughTheGamesReaders()
		{
			// An empty service container is enough here because only data lists are read, through
			// the content readers the game registers.
			ContentManager content = new ContentManager(new GameServiceContainer()) { RootDirectory = "Content" };
			foreach (string map in new[] { "SamsHouse", "Village", "Gaol" })
			{
				Assert.NotEmpty(content.Load<List<CloverCollectable>>("maps/" + map + "Collectables"));
				Assert.NotEmpty(content.Load<List<CloverTerrainFeature>>("maps/" + map + "TerrainFeatures"));
				// Actors are only required to load, unlike the other three lists, so a map without
				// NPCs still passes.
				content.Load<List<CloverNonPlayerCharacter>>("maps/" + map + "Actors");
				Assert.NotEmpty(content.Load<List<SpotEffectCreator>>("maps/" + map + "EffectCreators"));
			}
		}

		[Fact]
		public void aNewGameStartsInSamsHouseWithThePlayerStanding()
		{
			GameRun.run(NEW_GAME);

			Assert.Equal("SamsHouse", MapManager.getInstance().ActiveMap.Name);
			Assert.IsType<MovementScene>(SceneManager.getInstance().getTopScene());
			Assert.IsType<Standing>(player().State);
			// This is the start spot that PICK_UP_APPLE's walk of 340 ms to the right is measured
			// from.
			Assert.Equal(new Vector2(475, -160), player().Position);
		}

		[Fact]
		public void walkingRightThenUsingPutsTheAppleInTheBag()
		{
			string screen = GameRun.run(NEW_GAME + PICK_UP_APPLE + "wait 1000\n");

			Collectable apple = item("Apple");
			// containsItem gives the slot index, so 0 means the first slot. The apple tests below
			// use -1 to mean not in the bag.
			Assert.Equal(0, player().Bag.containsItem(apple));
			Assert.False(MapManager.getInstance().ActiveMap.containsActor(apple));
			// Carriage returns are stripped so that "\nApple\n" matches a line printed as exactly
			// Apple, whatever the line endings.
			Assert.Contains("\nApple\n", screen.Replace("\r", ""));
		}

		[Fact]
		public void theBakersDialogueAdvancesAndCloses()
		{
			string screen = GameRun.run(NEW_GAME + "S\nwait 1500\nEnter\nwait 1500\nEnter\nwait 1500\n", each:
				placeWhen(villageLoaded, "Village", new Vector2(380, 380)));

			int first = screen.IndexOf("Hello, Sam! Fresh from the");
			int second = screen.IndexOf("Nothing beats warm bread.");
			// The second line must appear after the first, so the first Enter advanced the
			// dialogue instead of closing it.
			Assert.True(first >= 0 && second > first);
			// The Next label printed between the two lines shows the first page offered to
			// advance.
			Assert.Contains("Next", screen.Substring(first, second - first));
			Assert.IsType<MovementScene>(SceneManager.getInstance().getTopScene());
		}

		[Fact]
		public void troubleAt100TakesThePlayerToGaolWhereTheGuardGivesTheReason()
		{
			// There are six uses of S, 300 ms apart. They follow the Enter that closes the
			// greeting on arrival.
			string shakes = string.Concat(System.Linq.Enumerable.Repeat("S\nwait 300\n", 6));
			// After the shakes, 5000 ms covers the trip to the Gaol, and the three Enters go
			// through the guard's lines.
			string screen = GameRun.run(NEW_GAME + TO_VILLAGE + "Enter\nwait 1500\n" + shakes + "wait 5000\nEnter\nwait 1500\nEnter\nwait 1500\nEnter\nwait 1500\n",
				each: placeWhen(gaolLoaded, "Village", new Vector2(1390, 380)));

			Assert.Equal("Gaol", MapManager.getInstance().ActiveMap.Name);
			// The player arrives in the Gaol at x 2500 with the trouble level drained to 0.
			Assert.Equal(2500, player().Position.X);
			Assert.Equal(0, player().TroubleLevel);
			int reason = screen.IndexOf("You were shaking apples off");
			// The reason must be printed before the guard's closing line.
			Assert.True(reason >= 0 && screen.IndexOf("No time for that now.") > reason);
		}

		[Fact]
		public void theFrontDoorTakesThePlayerToTheVillage()
		{
			// TO_VILLAGE walks left for 4.5 s into the wall, so the player always stops at the
			// door, however many frames pass.
			string screen = GameRun.run(NEW_GAME + TO_VILLAGE);

			Assert.Equal("Village", MapManager.getInstance().ActiveMap.Name);
			// The player arrives in the Village at x 140, and the door's sound was played.
			Assert.Equal(140, player().Position.X);
			Assert.Contains("sound: Door", screen);
		}

		[Fact]
		public void theGalleryFrameOpensTheGalleryOnlyInTheFullGameWhereLockedArtworkBrowsesAndWraps()
		{
			string use = NEW_GAME + "S\nwait 5000\n";
			// With trial mode on by default, using the frame prints no locked artwork, so the
			// gallery never opened.
			Assert.DoesNotContain("Locked", GameRun.run(use, each: placeWhen(() => true, "SamsHouse", new Vector2(240, -160))));

			string screen;
			Guide.SimulateTrialMode = false;
			try
			{
				// Left from artwork 1 wraps to 30, and Right wraps back to 1. Enter on a locked
				// piece is refused, and Escape leaves the gallery.
				screen = GameRun.run(use + "Left\nwait 3000\nRight\nwait 3000\nEnter\nwait 1000\nEscape\nwait 2000\n",
					each: placeWhen(() => true, "SamsHouse", new Vector2(240, -160)));
			}
			finally
			{
				Guide.SimulateTrialMode = true;
			}

			int first = screen.IndexOf("\n1: Locked\n");
			// Each search starts after an Artwork2 sound, so 30 and the second 1 must each follow
			// a browse sound.
			int last = screen.IndexOf("\n30: Locked\n", screen.IndexOf("sound: Artwork2", first + 1));
			int back = screen.IndexOf("\n1: Locked\n", screen.IndexOf("sound: Artwork2", last + 1));
			Assert.True(first >= 0 && last > first && back > last, screen);
			// The refusal sound must come after returning to artwork 1, which is where Enter was
			// pressed.
			Assert.Contains("sound: Clonk Bad", screen.Substring(back));
			Assert.IsType<MovementScene>(SceneManager.getInstance().getTopScene());
		}

		[Fact]
		public void afterTheHarbourPaperTheCollectionShowsItAndRefusesToBrowsePastEitherEnd()
		{
			// Two placements are joined. Each one fires once, when its object has gone into limbo.
			string screen = GameRun.run(NEW_GAME + "S\nwait 1500\nEnter\nwait 1500\nEnter\nwait 1500\nEnter\nwait 1500\nS\nwait 1500\nLeft\nwait 1000\nRight\nwait 1000\nEnter\nwait 1500\n", each:
				placeWhen(() => MapManager.getInstance().isInLimbo(ObjectIndex.getInstance().getObject("Newspaper Collection")), "SamsHouse", new Vector2(-140, -160))
				+ placeWhen(() => MapManager.getInstance().isInLimbo(ObjectIndex.getInstance().getObject("Harbour Paper")), "SamsHouse", new Vector2(475, -160))).Replace("\r", "");

			// The collection page prints the paper's last line followed by the Done and Navigate
			// labels.
			int collection = screen.IndexOf("the ships.\nDone\nNavigate\n");
			Assert.True(collection >= 0, screen);
			// Left and Right are both refused at the ends before Enter opens the paper with its
			// sound.
			Assert.Contains("sound: Clonk Bad\nsound: Clonk Bad\nsound: Newspaper 16bit", screen.Substring(collection));
		}

		[Fact]
		public void theEaselUnlocksArtWithTheUpsellInTrialAndTheDiarysSaveKeepsIt()
		{
			// A storage folder is passed in so that run keeps it, and the saved settings can be
			// read afterwards.
			string storage = GameRun.newStorage();
			// The first placement acts at once. The second waits until artwork 0 is unlocked
			// before moving the player to x 800.
			string screen = GameRun.run(NEW_GAME + "S\nwait 1500\nEnter\nwait 5000\nEnter\nwait 1500\nS\nwait 1500\nEnter\nwait 3000\n", storage,
				placeWhen(() => true, "SamsHouse", new Vector2(40, -160)) + placeWhen(() => ArtUnlockProgress.getInstance().isUnlocked(0), "SamsHouse", new Vector2(800, -160)));

			int easel = screen.IndexOf("A half-finished painting of");
			int upsell = screen.IndexOf("Buy the full game to see this");
			Assert.True(easel >= 0 && upsell > easel && screen.IndexOf("Sam writes the day down in") > upsell, screen);
			// The regex allows any whitespace between Progress and the first boolean, so it checks
			// that the first saved entry is true.
			Assert.Matches("<Progress>\\s*<boolean>true</boolean>", System.IO.File.ReadAllText(System.IO.Path.Combine(storage, "CloverACT", "PlayerSettings.xml")));
		}

		[Fact]
		public void theCaptainEndsACompleteGameWithThePlayTimeTheQuotesAndTheTitle()
		{
			// given guards the setup so the papers and items are added on a single frame only.
			bool given = false;
			// The 75 s wait lets the whole ending play out and return to the title.
			string screen = GameRun.run(NEW_GAME + TO_VILLAGE + "Enter\nwait 1500\nS\nwait 1500\nEnter\nwait 75000\n", each: placeWhen(gaolLoaded, "Village", new Vector2(4840, 380)) + ((game, frame) =>
			{
				if (!given && gaolLoaded())
				{
					given = true;
					// Two papers and the two items are set up here. These are the conditions that
					// theCompleteEndingNeedsThePapersAndBothItems checks.
					NewspaperUnlockProgress.getInstance().unlockPaper("Harbour");
					NewspaperUnlockProgress.getInstance().unlockPaper("Fair");
					player().Bag.pickUp(0, item("Shipbuilders Report"));
					player().Bag.pickUp(1, item("Gunpowder Recipe"));
				}
			})).Replace("\r", "");

			int playTime = screen.IndexOf("Total play time: 0hrs 0mins ");
			int quote = screen.IndexOf("Every quarrel begins with a small word.");
			int charity = screen.IndexOf("Thank you for playing.");
			// 0 < playTime also rules out index 0. New Game after the closing line shows the run
			// came back to the start menu.
			Assert.True(0 < playTime && playTime < quote && quote < charity && screen.IndexOf("\nNew Game\n", charity) > charity, screen);
		}

		[Fact]
		public void spaceOnTheGroundJumpsOnceAndASecondPressInTheAirDoesNothing()
		{
			// Y is smaller higher up, so the minimum Y seen during movement is the top of the
			// jump.
			float highest = float.MaxValue;
			string screen = GameRun.run(NEW_GAME + "Space\nwait 300\nSpace\nwait 2000\n", each: (game, frame) =>
			{
				if (SceneManager.getInstance().getTopScene() is MovementScene)
					highest = System.Math.Min(highest, player().Position.Y);
			});

			// Two pieces from Split mean exactly one "sound: Jump", so the second press in the air
			// made no jump.
			Assert.Equal(2, screen.Split("sound: Jump").Length);
			// From the start at Y -160, the jump rose more than 140 units.
			Assert.True(highest < -300);
		}

		[Fact]
		public void theAppleUsedOnTheFishermanLeavesTheBagAndHisLineFollows()
		{
			// The move waits for the apple to be in slot 0 and the Village to be loaded, so the
			// next S uses the apple at that spot.
			string screen = GameRun.run(NEW_GAME + PICK_UP_APPLE + "wait 700\nS\nwait 1500\n", each:
				placeWhen(() => player().Bag.containsItem(item("Apple")) == 0 && villageLoaded(), "Village", new Vector2(790, 380)));

			// -1 is containsItem's answer for an item that is not in the bag.
			Assert.Equal(-1, player().Bag.containsItem(item("Apple")));
			Assert.Contains("An apple! Thank you.", screen);
		}

		[Fact]
		public void theAppleIsDroppedAtAnEmptySpotButRefusedInTrouble()
		{
			// Placed right of the Orchard Tree, a step into the Farm Dog gives the trouble, which drains within a second.
			string screen = GameRun.run(NEW_GAME + PICK_UP_APPLE + "wait 700\nRight 200\nS\nwait 2000\nS\nwait 1000\n", each:
				placeWhen(() => player().Bag.containsItem(item("Apple")) == 0 && villageLoaded(), "Village", new Vector2(1510, 380)));

			// The first S is refused while the dog's trouble lasts. The wait drains it, and the
			// second S drops the apple.
			Collectable apple = item("Apple");
			Assert.Equal(-1, player().Bag.containsItem(apple));
			Assert.True(MapManager.getInstance().ActiveMap.containsActor(apple));
			int refused = screen.IndexOf("sound: Clonk Bad");
			// The order must be: bark, then refusal, then drop.
			Assert.True(screen.IndexOf("sound: Dog Bark") < refused && refused < screen.IndexOf("sound: Drop"));
		}

		[Fact]
		public void theParrotDroppedRepeatsTheLastLineHeard()
		{
			string screen = GameRun.run(NEW_GAME + "S\nwait 700\nLeft 420\nwait 300\nS\nwait 1500\nEnter\nwait 1500\nEnter\nwait 1500\nRight 420\nwait 300\nS\nwait 1000\n", each:
				placeWhen(villageLoaded, "Village", new Vector2(600, 380)));

			Assert.Equal(-1, player().Bag.containsItem(item("Parrot")));
			// Only text after the last Parrot line is searched, so the repeat is checked after the
			// drop and not in the earlier dialogue.
			string dropped = screen.Substring(screen.LastIndexOf("\nParrot"));
			Assert.Contains("sound: dialogue.Baker.bread", dropped);
			Assert.Contains("Nothing beats warm bread.", dropped);
		}
	}
}
