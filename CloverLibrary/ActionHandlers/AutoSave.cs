/*
 * Starts a save on a background task when its event fires, then stays handling until update sees
 * the task finished. The reader fills the shared handler fields from compiled content.
 */
namespace CloverLibrary.ActionHandlers {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	
	using CommonLibrary.actionhandlers;
	using CommonLibrary.scenes;
	using CommonLibrary.threadtasks;
	
	
	public class AutoSaveContentReader : ContentTypeReader<AutoSave>  {
		protected override AutoSave Read(ContentReader input, AutoSave existingInstance) {
			if (existingInstance == null) {
				existingInstance = new AutoSave();
			}
			
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			
			return existingInstance;
		}
	}
	
	public class AutoSave :  ActionHandler {
		private ObservableThreadTask saveTask;

		public AutoSave() {
		}

		public override void update(GameTime gameTime) {
			// Polled each frame, the handler moves to finished only on the first update after the
			// save thread reports done.
			if (saveTask.isFinished()) {
				state = HandlerState.FINISHED_ALIVE;
			}
		}

		public override void handleEvent(object instigator, object actedUpon) {
			saveTask = new SaveTask();
			saveTask.start();
			state = HandlerState.HANDLING;
		}
	}
}
