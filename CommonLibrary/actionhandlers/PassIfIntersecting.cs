using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;
using CommonLibrary.common;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a PassIfIntersecting from map content.
	/// </summary>
	public class PassIfIntersectingContentReader : ContentTypeReader<PassIfIntersecting>
	{
		protected override PassIfIntersecting Read(ContentReader input, PassIfIntersecting existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new PassIfIntersecting();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Identifier = input.ReadString();
			return existingInstance;
		}
	}

	/// <summary>
	/// Passes if the actor named by Identifier overlaps the actor acted upon, fails otherwise.
	/// </summary>
	public class PassIfIntersecting : ActionHandler
	{
		/// <summary>
		/// The identifier of the actor, as in ObjectIndex.
		/// </summary>
		public string Identifier { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			Actor actor = (Actor)ObjectIndex.getInstance().getObject(Identifier);
			bool overlaps = actor.getIntersectionBounds().Intersects(((Actor)actedUpon).getIntersectionBounds());
			state = overlaps ? HandlerState.COMPLETE : HandlerState.FAILED;
		}
	}
}
