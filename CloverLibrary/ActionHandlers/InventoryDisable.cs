/*
 * Turns off the inventory through the static movement interaction scheme as soon as its event
 * fires and finishes in the same call, so update has nothing to do; the reader fills the shared
 * handler fields from compiled content.
 */
namespace CloverLibrary.ActionHandlers {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using CommonLibrary.actionhandlers;
	using CommonLibrary.terrain;
	using CloverLibrary.Scenes;

	public class InventoryDisableContentReader : ContentTypeReader<InventoryDisable>  {
		protected override InventoryDisable Read(ContentReader input, InventoryDisable existingInstance) {
			if (existingInstance == null) {
				existingInstance = new InventoryDisable();
			}
			
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			
			return existingInstance;
		}
	}
	
	public class InventoryDisable :  ActionHandler {
		public override void update(GameTime gameTime) {
		}

		public override void handleEvent(object instigator, object actedUpon) {
			CloverMovementInteractionScheme.disableInventory();
			state = HandlerState.FINISHED_ALIVE;
		}
	}
}
