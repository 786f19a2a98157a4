using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;
using CommonLibrary.terrain;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a PassIfCollectableIntersecting from map content.
	/// </summary>
	public class PassIfCollectableIntersectingContentReader : ContentTypeReader<PassIfCollectableIntersecting>
	{
		protected override PassIfCollectableIntersecting Read(ContentReader input, PassIfCollectableIntersecting existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new PassIfCollectableIntersecting();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Identifier = input.ReadString();
			return existingInstance;
		}
	}

	/// <summary>
	/// Passes if the collectable named by Identifier lies on the active map over the actor acted upon,
	/// fails otherwise.
	/// </summary>
	public class PassIfCollectableIntersecting : ActionHandler
	{
		/// <summary>
		/// The identifier of the collectable.
		/// </summary>
		public string Identifier { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			Collectable item = MapManager.getInstance().ActiveMap.getItemAt(((Actor)actedUpon).getIntersectionBounds());
			state = item != null && item.Identifier == Identifier ? HandlerState.COMPLETE : HandlerState.FAILED;
		}
	}
}
