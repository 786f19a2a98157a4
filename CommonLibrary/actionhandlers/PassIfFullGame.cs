using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a PassIfFullGame from map content.
	/// </summary>
	public class PassIfFullGameContentReader : ContentTypeReader<PassIfFullGame>
	{
		protected override PassIfFullGame Read(ContentReader input, PassIfFullGame existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new PassIfFullGame();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);

			return existingInstance;
		}
	}

	/// <summary>
	/// Passes in the full game and fails in the trial.
	/// </summary>
	public class PassIfFullGame : ActionHandler
	{
		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			state = Guide.IsTrialMode ? HandlerState.FAILED : HandlerState.COMPLETE;
		}
	}
}
