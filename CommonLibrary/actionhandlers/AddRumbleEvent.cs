using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.common;
using CommonLibrary.scenes;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a AddRumbleEvent from map content.
	/// </summary>
	public class AddRumbleEventContentReader : ContentTypeReader<AddRumbleEvent>
	{
		protected override AddRumbleEvent Read(ContentReader input, AddRumbleEvent existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new AddRumbleEvent();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Duration = input.ReadInt32();
			existingInstance.Left = input.ReadSingle();
			existingInstance.Right = input.ReadSingle();
			return existingInstance;
		}
	}

	/// <summary>
	/// Rumbles the pad through the top scene: Left and Right motor strengths for Duration
	/// milliseconds.
	/// </summary>
	public class AddRumbleEvent : ActionHandler
	{
		public int Duration { get; set; }

		public float Left { get; set; }

		public float Right { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			SceneManager.getInstance().getTopScene().getRumbler().addEvent(new RumbleEvent(Duration, Left, Right));
			state = HandlerState.COMPLETE;
		}
	}
}
