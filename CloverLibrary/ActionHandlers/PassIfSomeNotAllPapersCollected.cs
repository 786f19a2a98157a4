/*
 * Builds and evaluates an event handler that passes only while some, but not nearly all,
 * newspapers have been unlocked. The content reader fills either the instance it is given or a new
 * one through ActionHandlerContentReader.populateInstance. On each event, the handler compares the
 * count of unlocked paper identifiers in NewspaperUnlockProgress with the number of entries in the
 * newspaper dictionary registered as a game service. It then sets state to PASSED or FAILED;
 * update does nothing.
 */
using System;
using CommonLibrary.actionhandlers;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using CloverLibrary.Common;
using CloverLibrary.Newspapers;
using Microsoft.Xna.Framework;
using CommonLibrary;
using CommonLibrary.scenes;

namespace CloverLibrary.ActionHandlers
{
	public class PassIfSomeNotAllPapersCollectedContentReader : ContentTypeReader<PassIfSomeNotAllPapersCollected>
	{
		protected override PassIfSomeNotAllPapersCollected Read(ContentReader input, 
			PassIfSomeNotAllPapersCollected existingInstance)
		{
			if (existingInstance == null){
				existingInstance = new PassIfSomeNotAllPapersCollected();
			}
			
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			
			return existingInstance;
		}
	}
	
	public class PassIfSomeNotAllPapersCollected : ActionHandler
	{
		/// <summary>
		/// Zero means not yet looked up, so it is filled lazily on the first event.
		/// </summary>
		private int totalNewspapers = 0;

		public override void update(GameTime gameTime)
		{
		}
		
		public override void handleEvent(Object instigator, Object actedUpon)
		{
			bool passed = false;
			
			// If the service dictionary is empty, the total stays 0 and is looked up again on
			// every event.
			if (totalNewspapers == 0) {
				ascertainTotalNewspapers();
			}
			
			int completedPapers = NewspaperUnlockProgress.getInstance().State.Progress.Count;
			// With 10 newspapers this passes for 1 to 8 unlocked, and fails for 0, 9 and 10.
			passed = ((completedPapers < totalNewspapers-1) && (completedPapers > 0));

			if (passed)
			{
				this.state = HandlerState.PASSED;
			}else{
				this.state = HandlerState.FAILED;
			}
		}

		private void ascertainTotalNewspapers()
		{
			Dictionary<string, Newspaper> newspapers =
				(Dictionary<string, Newspaper>)SceneManager.getInstance().Game.Services.GetService(
					typeof(Dictionary<string, Newspaper>));

			this.totalNewspapers = newspapers.Count;
		}
	}
}
