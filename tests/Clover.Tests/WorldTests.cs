/*
 * Drives a game frame by frame through GameRun.run, with a script of waits and Left key presses
 * and a callback that gets each frame number, to test player movement, a baddie's hitbox, moving
 * between maps and intersect handlers. The helpers startMovement and carry set up the keyboard
 * scheme, the movement scene and the bag, and startMovement must run on frame 1 before the
 * callback reads the player. Results gather in captured locals during the run and are asserted
 * after it returns.
 */
using System;
using System.Collections.Generic;
using CloverLibrary.Actors;
using CloverLibrary.Common;
using CloverLibrary.Scenes;
using CloverLibrary.Terrain;
using CommonLibrary.actionhandlers;
using CommonLibrary.actors;
using CommonLibrary.actorstates;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Xunit;

namespace Clover.Tests
{
	/// <summary>The player, maps and actors of the world.</summary>
	public class WorldTests
	{
		/// <summary>Shows the movement scene as a new game does for a keyboard player: the scene is initialised (the player put in SamsHouse) and shown.</summary>
		internal static CloverPlayer startMovement(Game game)
		{
			ControlScheme.setPreferredScheme(new CloverKeyboardControlScheme(game));
			ControlScheme.getPreferredScheme().LoadContent();
			SceneManager scenes = SceneManager.getInstance();
			scenes.PreloadedScenes[typeof(MovementScene)].Initialize();
			((Camera)game.Services.GetService(typeof(Camera))).setSubjectArea(MapManager.getInstance().ActiveMap.MapBounds);
			scenes.requestShow(typeof(MovementScene));
			return (CloverPlayer)MapManager.getInstance().ActiveMap.Player;
		}

		/// <summary>Puts a new item of that name in the player's bag, and registers the Pendant the pendant leaves look for, which the Village's content places.</summary>
		internal static void carry(CloverPlayer player, string identifier)
		{
			// The index check makes repeated calls register the Pendant once.
			if (!ObjectIndex.getInstance().containsObject("Pendant"))
				new CloverCollectable() { Identifier = "Pendant" }.initialize(player.Game);
			CloverCollectable item = new CloverCollectable() { Identifier = identifier };
			item.initialize(player.Game);
			// The item goes to slot 1 when isSlotOccupied reports a taken slot, otherwise to slot
			// 0.
			player.Bag.pickUp(player.Bag.isSlotOccupied() ? 1 : 0, item);
		}

		[Fact]
		public void thePlayerFallsOntoTheTerrainAndWalksAtItsSpeedSlowerWithTheAnvilAndRunsOnFromThatSpeed()
		{
			CloverPlayer player = null;
			bool fell = false;
			float landedY = 0;
			float[] walked = new float[2];
			float[] slowestRun = { float.MaxValue, float.MaxValue };
			// The first wait lets the player fall and land. The first Left press walks
			// empty-handed, and the second comes after the Anvil is carried.
			GameRun.run("wait 800\nLeft 500\nwait 500\nLeft 500\nwait 300\n", null, (game, frame) =>
			{
				if (frame == 1)
					player = startMovement(game);
				// containsItem gives -1 when the Anvil is absent. Index 1 of both arrays holds the
				// values measured while carrying it.
				bool carrying = player.Bag.containsItem(new CloverCollectable() { Identifier = "Anvil" }) != -1;
				fell |= player.State is Falling;
				// Excluding Running keeps run speeds out of the walk maxima.
				if (player.State is Walking && !(player.State is Running))
					walked[carrying ? 1 : 0] = Math.Max(walked[carrying ? 1 : 0], Math.Abs(player.Velocity.X));
				else if (player.State is Running)
					slowestRun[carrying ? 1 : 0] = Math.Min(slowestRun[carrying ? 1 : 0], Math.Abs(player.Velocity.X));
				else if (walked[0] == 0 && player.State is Standing)
					landedY = player.Position.Y + player.getHeight();
				else if (walked[0] > 0 && !carrying && player.State is Standing && player.Velocity.X == 0)
					carry(player, "Anvil");
			});

			Assert.True(fell);
			Assert.Equal(40, landedY);
			// 300 empty-handed and 198 with the Anvil.
			Assert.Equal(new[] { 300f, 198f }, walked);
			// A slowestRun[1] below MaxValue shows the player ran while carrying. Both slowest
			// runs must be at least their walk speed.
			Assert.True(slowestRun[0] >= 300 && slowestRun[1] >= 198 && slowestRun[1] < float.MaxValue, string.Join(" ", slowestRun));
		}

		[Fact]
		public void aBaddiesHitboxIsNarrowerAndShorterThanItsDrawingAndEndsAtItsDrawnBottom()
		{
			CloverBaddie dog = new CloverBaddie() { TextureName = "people/Farm Dog", Position = new Vector2(1600, 520) };
			dog.loadContent(new Microsoft.Xna.Framework.Content.ContentManager(new GameServiceContainer()) { RootDirectory = "Content" });

			// The drawing sits at (1600, 520). The hitbox is inset by 20 and 16, and its bottom is
			// 536 + 64 = 600.
			Assert.Equal(new Rectangle(1620, 536, 60, 64), dog.getIntersectionBounds());
		}

		[Fact]
		public void movingThePlayerToAnotherMapBoundsTheCameraByThatMap()
		{
			Camera camera = null;
			CloverPlayer player = null;
			GameRun.run("wait 500\n", null, (game, frame) =>
			{
				if (frame == 1)
				{
					player = startMovement(game);
					camera = (Camera)game.Services.GetService(typeof(Camera));
				}
				else if (frame == 2)
					MapManager.getInstance().movePlayerToMap("Gaol", new Vector2(2500, 507));
			});

			MapManager maps = MapManager.getInstance();
			Assert.Equal("Gaol", maps.ActiveMap.Name);
			Assert.Same(player, maps.ActiveMap.Player);
			Assert.Null(maps.getMap("SamsHouse").Player);
			// The camera's subject area is Gaol's bounds. A 1280-wide view around x 2500 is held
			// at the right edge, so it starts at 2880 - 1280 = 1600.
			Assert.Equal(new Rectangle(0, 0, 2880, 720), camera.getSubjectArea());
			Assert.Equal(new Rectangle(1600, 0, 1280, 720), camera.getViewableArea());
			// The player was placed at 507, so the remaining frames moved it down by 3.
			Assert.Equal(510, player.Position.Y);
		}

		/// <summary>A feature that counts the frames the player overlaps it.</summary>
		private sealed class Touched : CloverTerrainFeature
		{
			internal int touches;

			public override void onPlayerIntersect(Actor player)
			{
				touches++;
				// The base call keeps the feature's own intersect handling.
				base.onPlayerIntersect(player);
			}
		}

		/// <summary>A handler that counts its runs.</summary>
		private sealed class Counted : ActionHandler
		{
			internal int runs;

			public override void handleEvent(object instigator, object actedUpon)
			{
				runs++;
				state = HandlerState.Done;
			}

			public override void update(GameTime gameTime)
			{
			}
		}

		[Fact]
		public void firstIntersectHandlersRunOnceAnOverlapWhileTheActorIsToldEveryFrame()
		{
			Counted counted = new Counted();
			Touched feature = new Touched() { Identifier = "Touched", TextureName = "features/Blank" };
			feature.PlayerFirstIntersectHandlers = new List<ActionHandler>() { counted };
			int runsBeforeLeaving = 0, touchesBeforeLeaving = 0;
			GameRun.run("wait 1000\n", null, (game, frame) =>
			{
				if (frame == 1)
				{
					CloverPlayer player = startMovement(game);
					// Placed at the player's position, the feature is overlapped from the first
					// update.
					feature.Position = player.Position;
					feature.initialize(game);
					feature.loadContent(game.Content);
					MapManager.getInstance().ActiveMap.addActor(feature);
				}
				else if (frame == 30)
				{
					(runsBeforeLeaving, touchesBeforeLeaving) = (counted.runs, feature.touches);
					// Moving 400 right ends the overlap, and frame 35 moves it back to start a
					// second one.
					feature.Position += new Vector2(400, 0);
				}
				else if (frame == 35)
					feature.Position -= new Vector2(400, 0);
			});

			// By frame 30 the handler has run once over 29 overlapping frames.
			Assert.Equal((1, 29), (runsBeforeLeaving, touchesBeforeLeaving));
			// The second overlap runs the handler a second time.
			Assert.Equal(2, counted.runs);
		}
	}
}
