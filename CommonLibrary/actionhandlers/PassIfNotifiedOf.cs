using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a PassIfNotifiedOf from map content.
	/// </summary>
	public class PassIfNotifiedOfContentReader : ContentTypeReader<PassIfNotifiedOf>
	{
		protected override PassIfNotifiedOf Read(ContentReader input, PassIfNotifiedOf existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new PassIfNotifiedOf();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Identifier = input.ReadString();
			return existingInstance;
		}
	}

	/// <summary>
	/// Gates an item drop: passes if the instigator is the item named by Identifier (the collectable
	/// dropped on the actor), fails otherwise.
	/// </summary>
	public class PassIfNotifiedOf : ActionHandler
	{
		/// <summary>
		/// The identifier of the collectable this handler expects.
		/// </summary>
		public string Identifier { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			Actor item = instigator as Actor;
			state = item != null && item.Identifier == Identifier ? HandlerState.COMPLETE : HandlerState.FAILED;
		}
	}
}
