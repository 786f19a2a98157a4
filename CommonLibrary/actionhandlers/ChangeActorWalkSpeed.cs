using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;
using CommonLibrary.common;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a ChangeActorWalkSpeed from map content.
	/// </summary>
	public class ChangeActorWalkSpeedContentReader : ContentTypeReader<ChangeActorWalkSpeed>
	{
		protected override ChangeActorWalkSpeed Read(ContentReader input, ChangeActorWalkSpeed existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new ChangeActorWalkSpeed();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Identifier = input.ReadString();
			existingInstance.WalkSpeed = input.ReadInt32();
			return existingInstance;
		}
	}

	/// <summary>
	/// Sets the walk speed of the actor named by Identifier.
	/// </summary>
	public class ChangeActorWalkSpeed : ActionHandler
	{
		/// <summary>
		/// The identifier of the actor, as in ObjectIndex.
		/// </summary>
		public string Identifier { get; set; }

		public int WalkSpeed { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			((Actor)ObjectIndex.getInstance().getObject(Identifier)).WalkSpeed = WalkSpeed;
			state = HandlerState.COMPLETE;
		}
	}
}
