using System.Collections.Generic;
using Microsoft.Xna.Framework;
using CommonLibrary.actionhandlers;

namespace CommonLibrary.actions
{
	/// <summary>
	/// Runs a list of ActionHandlers in order. Each starts with handleEvent and gets update every
	/// frame while it is RUNNING. A success starts the next; a failure drops the rest of the list
	/// and runs the failed handler's OnFailure list the same way. A handler already INVALID is
	/// skipped, so it acts only once. Nothing starts before the first update; the owner calls
	/// update every frame until isFinished.
	/// </summary>
	public class HandlerQueue
	{
		private List<ActionHandler> handlers;
		private readonly object instigator;
		private readonly object actedUpon;
		private readonly bool honourBlocks;
		private int current;
		private bool started;

		/// <summary>
		/// Handlers that do not block, still RUNNING beside the list.
		/// </summary>
		private readonly List<ActionHandler> unblocked = new List<ActionHandler>();

		/// <param name="honourBlocks">True (lists from content): a RUNNING handler whose Blocks
		/// is false keeps running beside the list while the next one starts. False (sequences
		/// built in code, such as the player's Gaol queue): every handler blocks.</param>
		public HandlerQueue(List<ActionHandler> handlers, object instigator, object actedUpon, bool honourBlocks)
		{
			this.handlers = handlers;
			this.instigator = instigator;
			this.actedUpon = actedUpon;
			this.honourBlocks = honourBlocks;
		}

		public void update(GameTime gameTime)
		{
			for (int i = unblocked.Count - 1; i >= 0; i--)
			{
				unblocked[i].update(gameTime);
				if (unblocked[i].getState() != HandlerState.RUNNING)
				{
					unblocked.RemoveAt(i);
				}
			}

			while (handlers != null && current < handlers.Count)
			{
				ActionHandler handler = handlers[current];
				if (started)
				{
					handler.update(gameTime);
				}
				else if (handler.getState() != HandlerState.INVALID)
				{
					handler.handleEvent(instigator, actedUpon);
				}

				HandlerState state = handler.getState();
				if (state == HandlerState.RUNNING)
				{
					if (handler.Blocks || !honourBlocks)
					{
						started = true;
						return;
					}
					unblocked.Add(handler);
				}

				started = false;
				if (state == HandlerState.FAILED)
				{
					handlers = handler.OnFailure;
					current = 0;
				}
				else
				{
					current++;
				}
			}
		}

		/// <summary>
		/// True once the list (or the OnFailure list it went on to) is through and no handler is
		/// still running.
		/// </summary>
		public bool isFinished()
		{
			return (handlers == null || current >= handlers.Count) && unblocked.Count == 0;
		}
	}
}
