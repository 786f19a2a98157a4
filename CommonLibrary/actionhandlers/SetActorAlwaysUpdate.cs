using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;
using CommonLibrary.common;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a SetActorAlwaysUpdate from map content.
	/// </summary>
	public class SetActorAlwaysUpdateContentReader : ContentTypeReader<SetActorAlwaysUpdate>
	{
		protected override SetActorAlwaysUpdate Read(ContentReader input, SetActorAlwaysUpdate existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new SetActorAlwaysUpdate();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Identifier = input.ReadString();
			existingInstance.AlwaysUpdate = input.ReadBoolean();
			return existingInstance;
		}
	}

	/// <summary>
	/// Sets whether the actor named by Identifier is updated even while off screen.
	/// </summary>
	public class SetActorAlwaysUpdate : ActionHandler
	{
		/// <summary>
		/// The identifier of the actor, as in ObjectIndex.
		/// </summary>
		public string Identifier { get; set; }

		public bool AlwaysUpdate { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			((Actor)ObjectIndex.getInstance().getObject(Identifier)).AlwaysUpdate = AlwaysUpdate;
			state = HandlerState.COMPLETE;
		}
	}
}
