/*
 * Reads a handler from map content that has only the shared fields, and opens the marketplace for
 * the pad chosen through ControllerChange when an event fires.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using CommonLibrary.common;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a ShowMarketplace from map content.
	/// </summary>
	public class ShowMarketplaceContentReader : ContentTypeReader<ShowMarketplace>
	{
		protected override ShowMarketplace Read(ContentReader input, ShowMarketplace existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new ShowMarketplace();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);

			return existingInstance;
		}
	}

	/// <summary>
	/// Opens the marketplace for the player's pad.
	/// </summary>
	public class ShowMarketplace : ActionHandler
	{
		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			Guide.ShowMarketplace(ControllerChange.StaticPlayerIndex());
			// Completes in the same call that opens the marketplace, so a queue goes straight on
			// to the next handler rather than waiting on it.
			state = HandlerState.COMPLETE;
		}
	}
}
