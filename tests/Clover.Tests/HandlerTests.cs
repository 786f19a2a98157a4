/*
 * These tests run action handlers through HandlerQueue inside a real game from GameRun.run. The
 * per-update callback is where the game, its player and its services exist. Handlers are either
 * built by hand or read from Data/Handlers. WorldTests.startMovement and carry prepare the player,
 * and SceneTests.tick gives each update a fixed elapsed time. The handler states are read directly
 * to see which handlers ran, failed or never started.
 */
using System.Collections.Generic;
using CloverLibrary.ActionHandlers;
using CloverLibrary.Actors;
using CloverLibrary.Common;
using CloverLibrary.Newspapers;
using CloverLibrary.Scenes;
using CommonLibrary.actionhandlers;
using CommonLibrary.actions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Clover.Tests
{
	/// <summary>Action handlers read from content and run through handler queues.</summary>
	public class HandlerTests
	{
		/// <summary>
		/// A new ContentManager is made each call because a ContentManager gives back its cached
		/// object for a repeated asset name. That would hand the second queue handlers already
		/// spent.
		/// </summary>
		private static List<ActionHandler> readHandlers()
		{
			return new ContentManager(new GameServiceContainer()) { RootDirectory = "Data" }.Load<List<ActionHandler>>("Handlers");
		}

		[Fact]
		public void aQueueRunsItsHandlersInOrderAndEndsWithMovementEnabled()
		{
			// The Wait blocks for 200 ms between the trouble step and re-enabling movement.
			List<ActionHandler> handlers = new List<ActionHandler>() { new MovementDisable(), new IncrementPlayerTrouble(), new Wait() { Duration = 200, Blocks = true }, new MovementEnable() };
			HandlerQueue queue = null;
			int waitingFrames = 0;
			// The 400 ms script outlasts the 200 ms wait, so the queue can finish before input
			// ends.
			GameRun.run("wait 400\n", null, (game, frame) =>
			{
				if (frame == 1)
				{
					CloverPlayer player = WorldTests.startMovement(game);
					player.setHandlerQueue(queue = new HandlerQueue(handlers, player, player, true));
				}
				else if (!queue.isFinished() && !CloverMovementInteractionScheme.isEnabled() && handlers[1].getState() == HandlerState.DONE && handlers[3].getState() == HandlerState.Idle)
					waitingFrames++;
			});

			// Frames counted mid-queue show the blocking Wait held back the last handler after the
			// trouble step.
			Assert.True(waitingFrames > 0);
			Assert.True(queue.isFinished());
			Assert.Equal(HandlerState.FINISHED, handlers[3].getState());
			Assert.True(CloverMovementInteractionScheme.isEnabled());
		}

		[Fact]
		public void aFailingPassIfCarryingRunsItsOnFailureInsteadOfTheRest()
		{
			// With an empty script, all the checks run inside frame 1 and later frames return at
			// once.
			GameRun.run("", null, (game, frame) =>
			{
				if (frame > 1)
					return;
				CloverPlayer player = WorldTests.startMovement(game);
				List<ActionHandler> handlers = readHandlers();
				// Movement is disabled first, so the later check shows the failure path turned it
				// back on.
				CloverMovementInteractionScheme.disable();
				HandlerQueue queue = new HandlerQueue(handlers, player, player, true);
				// A single 16 ms update is enough to finish the whole queue here.
				queue.update(SceneTests.tick(16));

				Assert.True(queue.isFinished());
				Assert.Equal(HandlerState.FAILED, handlers[0].getState());
				Assert.True(CloverMovementInteractionScheme.isEnabled());
				// The handler after the failing one never started.
				Assert.Equal(HandlerState.Idle, handlers[1].getState());

				WorldTests.carry(player, "Anvil");
				// The handlers are reread for fresh instances, so the states below come from the
				// carrying run alone.
				handlers = readHandlers();
				new HandlerQueue(handlers, player, player, true).update(SceneTests.tick(16));
				Assert.Equal(HandlerState.DONE, handlers[1].getState());
				Assert.Equal(HandlerState.Idle, handlers[0].OnFailure[0].getState());
			});
		}

		[Fact]
		public void theCompleteEndingNeedsThePapersAndBothItems()
		{
			GameRun.run("", null, (game, frame) =>
			{
				if (frame > 1)
					return;
				CloverPlayer player = WorldTests.startMovement(game);
				// The paper names are the keys of the newspaper dictionary the game registers as a
				// service.
				List<string> papers = new List<string>(((Dictionary<string, Newspaper>)game.Services.GetService(typeof(Dictionary<string, Newspaper>))).Keys);
				// Every paper but one counts as all of them (PassIfAllPapersCollected).
				for (int i = 1; i < papers.Count; i++)
					NewspaperUnlockProgress.getInstance().unlockPaper(papers[i]);
				// The same instance is checked three times, and each handleEvent overwrites its
				// state.
				PassIfCompleteEnding ending = new PassIfCompleteEnding();

				WorldTests.carry(player, "Shipbuilders Report");
				ending.handleEvent(player, null);
				Assert.Equal(HandlerState.FAILED, ending.getState());

				WorldTests.carry(player, "Gunpowder Recipe");
				ending.handleEvent(player, null);
				Assert.Equal(HandlerState.COMPLETE, ending.getState());

				// Clearing the papers makes it fail again even with both items carried.
				NewspaperUnlockProgress.getInstance().resetToDefault();
				ending.handleEvent(player, null);
				Assert.Equal(HandlerState.FAILED, ending.getState());
			});
		}

		[Fact]
		public void passIfFullGameFailsInTrialMode()
		{
			// No game is needed. With trial mode on by default, the check fails.
			PassIfFullGame full = new PassIfFullGame();
			full.handleEvent(null, null);
			Assert.Equal(HandlerState.FAILED, full.getState());

			Guide.SimulateTrialMode = false;
			try
			{
				full.handleEvent(null, null);
				Assert.Equal(HandlerState.COMPLETE, full.getState());
			}
			finally
			{
				Guide.SimulateTrialMode = true;
			}
		}
	}
}
