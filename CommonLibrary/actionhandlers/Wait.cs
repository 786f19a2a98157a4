using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a Wait from map content.
	/// </summary>
	public class WaitContentReader : ContentTypeReader<Wait>
	{
		protected override Wait Read(ContentReader input, Wait existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new Wait();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Duration = input.ReadInt32();
			return existingInstance;
		}
	}

	/// <summary>
	/// Does nothing for Duration milliseconds, so the handlers after it wait.
	/// </summary>
	public class Wait : ActionHandler
	{
		private double elapsedTime;

		public int Duration { get; set; }

		public override void update(GameTime gameTime)
		{
			elapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;
			if (elapsedTime >= Duration)
			{
				state = HandlerState.COMPLETE;
			}
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			elapsedTime = 0;
			state = HandlerState.RUNNING;
		}
	}
}
