using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;
using CommonLibrary.common;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a SetActorBehaviour from map content.
	/// </summary>
	public class SetActorBehaviourContentReader : ContentTypeReader<SetActorBehaviour>
	{
		protected override SetActorBehaviour Read(ContentReader input, SetActorBehaviour existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new SetActorBehaviour();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Identifier = input.ReadString();
			existingInstance.Behaviour = input.ReadObject<Behaviour>();
			return existingInstance;
		}
	}

	/// <summary>
	/// Gives the actor named by Identifier a new Behaviour.
	/// </summary>
	public class SetActorBehaviour : ActionHandler
	{
		/// <summary>
		/// The identifier of the actor, as in ObjectIndex.
		/// </summary>
		public string Identifier { get; set; }

		public Behaviour Behaviour { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			((Actor)ObjectIndex.getInstance().getObject(Identifier)).Behaviour = Behaviour;
			state = HandlerState.COMPLETE;
		}
	}
}
