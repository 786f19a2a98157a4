using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.scenes;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a ShowSceneTransition from map content.
	/// </summary>
	public class ShowSceneTransitionContentReader : ContentTypeReader<ShowSceneTransition>
	{
		protected override ShowSceneTransition Read(ContentReader input, ShowSceneTransition existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new ShowSceneTransition();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Transition = input.ReadObject<SceneTransition>();
			return existingInstance;
		}
	}

	/// <summary>
	/// Plays Transition on the top scene and runs until it has finished.
	/// </summary>
	public class ShowSceneTransition : ActionHandler
	{
		public SceneTransition Transition { get; set; }

		public override void update(GameTime gameTime)
		{
			if (Transition.Finished)
			{
				state = HandlerState.COMPLETE;
			}
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			// Reset so the same transition can be played again.
			Transition.reset();
			SceneManager.getInstance().getTopScene().Transition = Transition;
			Transition.start();
			state = HandlerState.RUNNING;
		}
	}
}
