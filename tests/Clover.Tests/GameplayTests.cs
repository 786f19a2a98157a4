using System.Collections.Generic;
using CloverLibrary.Actors;
using CloverLibrary.Scenes;
using CloverLibrary.Terrain;
using CommonLibrary.actors;
using CommonLibrary.actorstates;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace Clover.Tests
{
	/// <summary>A new game played by typed input on the shipped maps (where things are: the maps' lists).</summary>
	public class GameplayTests
	{
		/// <summary>New Game on the start menu, OK on the save notice, then the wait into SamsHouse.</summary>
		private const string NEW_GAME = GameRun.TO_START_MENU + "Enter\nwait 2000\nEnter\nwait 4000\n";

		/// <summary>From the start, left against the wall at the front door, and use it.</summary>
		private const string TO_VILLAGE = "Left 4500\nwait 300\nS\nwait 4000\n";

		private static CloverPlayer player()
		{
			return (CloverPlayer)MapManager.getInstance().ActiveMap.Player;
		}

		/// <summary>Moves the player once the condition holds (a walk whose length would hang on the frame rate).</summary>
		private static System.Action<CommonLibrary.CloverGame, int> placeWhen(System.Func<bool> ready, string map, Vector2 where)
		{
			bool placed = false;
			return (game, frame) =>
			{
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
			ContentManager content = new ContentManager(new GameServiceContainer()) { RootDirectory = "Content" };
			foreach (string map in new[] { "SamsHouse", "Village", "Gaol" })
			{
				Assert.NotEmpty(content.Load<List<CloverCollectable>>("maps/" + map + "Collectables"));
				Assert.NotEmpty(content.Load<List<CloverTerrainFeature>>("maps/" + map + "TerrainFeatures"));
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
			Assert.Equal(new Vector2(475, -160), player().Position);
		}

		[Fact]
		public void walkingRightThenUsingPutsTheAppleInTheBag()
		{
			string screen = GameRun.run(NEW_GAME + "Right 500\nwait 300\nS\nwait 1000\n");

			Collectable apple = (Collectable)ObjectIndex.getInstance().getObject("Apple");
			Assert.Equal(0, player().Bag.containsItem(apple));
			Assert.False(MapManager.getInstance().ActiveMap.containsActor(apple));
			Assert.Contains("\nApple\n", screen.Replace("\r", ""));
		}

		[Fact]
		public void theBakersDialogueAdvancesAndCloses()
		{
			string screen = GameRun.run(NEW_GAME + "S\nwait 1500\nEnter\nwait 1500\nEnter\nwait 1500\n", each:
				placeWhen(() => MapManager.getInstance().getMap("Village").isDynamicContentLoaded(), "Village", new Vector2(380, 380)));

			int first = screen.IndexOf("Hello, Sam! Fresh from the");
			int second = screen.IndexOf("Nothing beats warm bread.");
			Assert.True(first >= 0 && second > first);
			Assert.Contains("Next", screen.Substring(first, second - first));
			Assert.IsType<MovementScene>(SceneManager.getInstance().getTopScene());
		}

		[Fact]
		public void troubleAt100TakesThePlayerToGaolWhereTheGuardGivesTheReason()
		{
			string shakes = string.Concat(System.Linq.Enumerable.Repeat("S\nwait 300\n", 6));
			string screen = GameRun.run(NEW_GAME + TO_VILLAGE + "Enter\nwait 1500\n" + shakes + "wait 5000\nEnter\nwait 1500\nEnter\nwait 1500\nEnter\nwait 1500\n",
				each: placeWhen(() => ObjectIndex.getInstance().getObject("Cell Guard") is Actor guard && MapManager.getInstance().getMap("Gaol").containsActor(guard), "Village", new Vector2(1390, 380)));

			Assert.Equal("Gaol", MapManager.getInstance().ActiveMap.Name);
			Assert.Equal(2500, player().Position.X);
			Assert.Equal(0, player().TroubleLevel);
			int reason = screen.IndexOf("You were shaking apples off");
			Assert.True(reason >= 0 && screen.IndexOf("No time for that now.") > reason);
		}

		[Fact]
		public void theFrontDoorTakesThePlayerToTheVillage()
		{
			string screen = GameRun.run(NEW_GAME + TO_VILLAGE);

			Assert.Equal("Village", MapManager.getInstance().ActiveMap.Name);
			Assert.Equal(140, player().Position.X);
			Assert.Contains("sound: Door", screen);
		}

		[Fact]
		public void spaceOnTheGroundJumpsOnceAndASecondPressInTheAirDoesNothing()
		{
			float highest = float.MaxValue;
			string screen = GameRun.run(NEW_GAME + "Space\nwait 300\nSpace\nwait 2000\n", each: (game, frame) =>
			{
				if (SceneManager.getInstance().getTopScene() is MovementScene)
					highest = System.Math.Min(highest, player().Position.Y);
			});

			Assert.Equal(2, screen.Split("sound: Jump").Length);
			Assert.True(highest < -300);
		}

		[Fact]
		public void theAppleUsedOnTheFishermanLeavesTheBagAndHisLineFollows()
		{
			string screen = GameRun.run(NEW_GAME + "Right 500\nwait 300\nS\nwait 700\nS\nwait 1500\n", each:
				placeWhen(() => player().Bag.containsItem((Collectable)ObjectIndex.getInstance().getObject("Apple")) == 0 && MapManager.getInstance().getMap("Village").isDynamicContentLoaded(), "Village", new Vector2(790, 380)));

			Assert.Equal(-1, player().Bag.containsItem((Collectable)ObjectIndex.getInstance().getObject("Apple")));
			Assert.Contains("An apple! Thank you.", screen);
		}

		[Fact]
		public void theAppleIsDroppedAtAnEmptySpotButRefusedInTrouble()
		{
			// Placed right of the Orchard Tree, a step into the Farm Dog gives the trouble, which drains within a second.
			string screen = GameRun.run(NEW_GAME + "Right 500\nwait 300\nS\nwait 700\nRight 200\nS\nwait 2000\nS\nwait 1000\n", each:
				placeWhen(() => player().Bag.containsItem((Collectable)ObjectIndex.getInstance().getObject("Apple")) == 0 && MapManager.getInstance().getMap("Village").isDynamicContentLoaded(), "Village", new Vector2(1510, 380)));

			Collectable apple = (Collectable)ObjectIndex.getInstance().getObject("Apple");
			Assert.Equal(-1, player().Bag.containsItem(apple));
			Assert.True(MapManager.getInstance().ActiveMap.containsActor(apple));
			int refused = screen.IndexOf("sound: Clonk Bad");
			Assert.True(screen.IndexOf("sound: Dog Bark") < refused && refused < screen.IndexOf("sound: Drop"));
		}

		[Fact]
		public void theParrotDroppedRepeatsTheLastLineHeard()
		{
			string screen = GameRun.run(NEW_GAME + "S\nwait 700\nLeft 550\nwait 300\nS\nwait 1500\nEnter\nwait 1500\nEnter\nwait 1500\nRight 550\nwait 300\nS\nwait 1000\n", each:
				placeWhen(() => MapManager.getInstance().getMap("Village").isDynamicContentLoaded(), "Village", new Vector2(600, 380)));

			Assert.Equal(-1, player().Bag.containsItem((Collectable)ObjectIndex.getInstance().getObject("Parrot")));
			string dropped = screen.Substring(screen.LastIndexOf("\nParrot"));
			Assert.Contains("sound: dialogue.Baker.bread", dropped);
			Assert.Contains("Nothing beats warm bread.", dropped);
		}
	}
}
