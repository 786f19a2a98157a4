/*
 * Re-enables the player's trouble consequence when its event fires, so reaching maximum trouble
 * again starts the gaol sequence in the player's update; it finishes in the same call.
 */
namespace CloverLibrary.ActionHandlers {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using CommonLibrary.actionhandlers;
	using CommonLibrary.terrain;
	
	using CloverLibrary.Actors;
	
	
	public class TroubleConsequenceEnableContentReader : ContentTypeReader<TroubleConsequenceEnable>  {
		protected override TroubleConsequenceEnable Read(ContentReader input, TroubleConsequenceEnable existingInstance) {
			if (existingInstance == null) {
				existingInstance = new TroubleConsequenceEnable();
			}
			
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			
			return existingInstance;
		}
	}
	
	public class TroubleConsequenceEnable :  ActionHandler {
		public TroubleConsequenceEnable() {
		}

		public override void update(GameTime gameTime) {
		}

		public override void handleEvent(object instigator, object actedUpon) {

			// The player is taken from the active map rather than the object index and cast to the
			// game's player type, which holds the consequence flag.
			CloverPlayer player = MapManager.getInstance().ActiveMap.Player as CloverPlayer;
			player.enableTroubleConsequence();

			state = HandlerState.FINISHED_ALIVE;
		}
	}
}
