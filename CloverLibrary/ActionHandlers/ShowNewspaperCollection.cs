namespace CloverLibrary.ActionHandlers {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using CommonLibrary.actionhandlers;	
	using CommonLibrary.scenes;
	using CloverLibrary.Scenes;
	
	public class ShowNewspaperCollectionContentReader : ContentTypeReader<ShowNewspaperCollection>  {
		protected override ShowNewspaperCollection Read(ContentReader input, ShowNewspaperCollection existingInstance) {
			if (existingInstance == null) {
				existingInstance = new ShowNewspaperCollection();
			}
			
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			
			return existingInstance;
		}
	}
	
	/// <summary>
	/// Somewhat special case, here we have the NewspaperCollectionScene that is being Shown, and we need to constantly check if
	/// the scene is active, if yes do nothing, if no end handling.
	/// </summary>
	public class ShowNewspaperCollection :  ActionHandler {
		public ShowNewspaperCollection() {
		}

		public override void update(GameTime gameTime) {
			// The scene entry is expected to exist because handleEvent adds it first; update must
			// not run before handleEvent.
			if (!SceneManager.getInstance().PreloadedScenes[typeof(NewspaperCollectionScene)].Enabled &&
				!SceneManager.getInstance().PreloadedScenes[typeof(NewspaperCollectionScene)].Visible) {
				//Scene should be removed, finished handling!
				state = HandlerState.FINISHED_ALIVE;
			}
		}

		public override void handleEvent(object instigator, object actedUpon) {
			//Create a new scene if it doesn't exist!
			if (!SceneManager.getInstance().PreloadedScenes.ContainsKey(typeof(NewspaperCollectionScene))) {
				GameScene scene = new NewspaperCollectionScene(SceneManager.getInstance().Game);
				scene.Initialize();
				SceneManager.getInstance().PreloadedScenes.Add(typeof(NewspaperCollectionScene), scene);
			}
			SceneManager.getInstance().requestShow(typeof(NewspaperCollectionScene));
			state = HandlerState.HANDLING;
		}
	}
}
