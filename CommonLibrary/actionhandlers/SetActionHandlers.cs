using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;
using CommonLibrary.common;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a SetActionHandlers from map content.
	/// </summary>
	public class SetActionHandlersContentReader : ContentTypeReader<SetActionHandlers>
	{
		protected override SetActionHandlers Read(ContentReader input, SetActionHandlers existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new SetActionHandlers();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Identifier = input.ReadString();
			existingInstance.EventType = input.ReadString();
			existingInstance.NewHandlers = input.ReadObject<List<ActionHandler>>();
			return existingInstance;
		}
	}

	/// <summary>
	/// Replaces the handler list that the actor named by Identifier runs for the event EventType.
	/// </summary>
	public class SetActionHandlers : ActionHandler
	{
		/// <summary>
		/// The identifier of the actor, as in ObjectIndex.
		/// </summary>
		public string Identifier { get; set; }

		/// <summary>
		/// The event whose list is replaced: "on" and the name of the list without "Handlers",
		/// e.g. "onPlayerFirstIntersect" for PlayerFirstIntersectHandlers.
		/// </summary>
		public string EventType { get; set; }

		public List<ActionHandler> NewHandlers { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			Actor actor = (Actor)ObjectIndex.getInstance().getObject(Identifier);
			actor.GetType().GetProperty(EventType.Substring(2) + "Handlers").SetValue(actor, NewHandlers, null);
			state = HandlerState.COMPLETE;
		}
	}
}
