using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;
using CommonLibrary.common;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a PassIfWithinDistance from map content.
	/// </summary>
	public class PassIfWithinDistanceContentReader : ContentTypeReader<PassIfWithinDistance>
	{
		protected override PassIfWithinDistance Read(ContentReader input, PassIfWithinDistance existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new PassIfWithinDistance();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Identifier = input.ReadString();
			existingInstance.Distance = input.ReadSingle();
			return existingInstance;
		}
	}

	/// <summary>
	/// Passes if the centre of the actor named by Identifier is within Distance of the centre of the
	/// actor acted upon, fails otherwise.
	/// </summary>
	public class PassIfWithinDistance : ActionHandler
	{
		/// <summary>
		/// The identifier of the actor, as in ObjectIndex.
		/// </summary>
		public string Identifier { get; set; }

		public float Distance { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			Actor actor = (Actor)ObjectIndex.getInstance().getObject(Identifier);
			float apart = (actor.getCentrePoint() - ((Actor)actedUpon).getCentrePoint()).Length();
			state = apart <= Distance ? HandlerState.COMPLETE : HandlerState.FAILED;
		}
	}
}
