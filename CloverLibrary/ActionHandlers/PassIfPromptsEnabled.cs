/*
 * Acts as a branch in a handler sequence: when its event fires it reads the input-prompt flag from
 * the game's settings and finishes alive if prompts are on, dead otherwise. No work happens over
 * time, so update is empty. The reader creates an instance when none is supplied and fills the
 * shared handler fields from the content stream.
 */
namespace CloverLibrary.ActionHandlers {
	using System.Collections.Generic;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using CommonLibrary.actionhandlers;
	using CommonLibrary.actors;
	using CommonLibrary.common;
	using CommonLibrary.scenes;
	using CommonLibrary.terrain;
	using CloverLibrary.Common;
	using CloverLibrary.Actors;
	using CloverLibrary.Dialogue;
	using CloverLibrary.Newspapers;
	using CommonLibrary.behaviours;
	using System.Xml.Serialization;
	


	public class PassIfPromptsEnabledContentReader : ContentTypeReader<PassIfPromptsEnabled>  {
		protected override PassIfPromptsEnabled Read(ContentReader input, PassIfPromptsEnabled existingInstance) {
			if (existingInstance == null) {
				existingInstance = new PassIfPromptsEnabled();
			}
			
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			
			return existingInstance;
		}
	}
	
	public class PassIfPromptsEnabled :  ActionHandler {
		private int totalNewspapers;

		public PassIfPromptsEnabled() {
		}

		public override void update(GameTime gameTime) {
			
		}
		


		/// <summary>
		/// Passes if input prompts are enabled in the settings, fails otherwise.
		/// </summary>
		/// <param name="instigator"></param>
		/// <param name="actedUpon"></param>
		public override void handleEvent(object instigator, object actedUpon) {
			// The settings state is cast to the game-specific type, and the flag is read at event
			// time, so a change in settings affects every later firing.
			if (((CloverSettingsState)Settings.getInstance().State).UsePrompts) {
				state = HandlerState.FINISHED_ALIVE;
			} else {
				state = HandlerState.FINISHED_DEAD;
			}
			
		}

		private void ascertainTotalNewspapers() {
			Dictionary<string, Newspaper> newspapers = SceneManager.getInstance().Game.Services.GetService
				(typeof(Dictionary<string, Newspaper>)) as Dictionary<string, Newspaper>;

			totalNewspapers = newspapers.Count;
		}
	}
}
