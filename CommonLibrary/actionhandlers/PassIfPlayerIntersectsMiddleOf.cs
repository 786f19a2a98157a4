using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;
using CommonLibrary.common;
using CommonLibrary.terrain;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a PassIfPlayerIntersectsMiddleOf from map content.
	/// </summary>
	public class PassIfPlayerIntersectsMiddleOfContentReader : ContentTypeReader<PassIfPlayerIntersectsMiddleOf>
	{
		protected override PassIfPlayerIntersectsMiddleOf Read(ContentReader input, PassIfPlayerIntersectsMiddleOf existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new PassIfPlayerIntersectsMiddleOf();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Identifier = input.ReadString();
			return existingInstance;
		}
	}

	/// <summary>
	/// Passes if the player overlaps the vertical middle line of the actor named by Identifier, fails
	/// otherwise.
	/// </summary>
	public class PassIfPlayerIntersectsMiddleOf : ActionHandler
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
			Rectangle middle = ((Actor)ObjectIndex.getInstance().getObject(Identifier)).getIntersectionBounds();
			middle.X += middle.Width / 2;
			middle.Width = 1;
			bool overlaps = MapManager.getInstance().ActiveMap.Player.getIntersectionBounds().Intersects(middle);
			state = overlaps ? HandlerState.COMPLETE : HandlerState.FAILED;
		}
	}
}
