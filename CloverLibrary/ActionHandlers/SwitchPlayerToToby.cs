/*
 * Makes the player look like the actor indexed as Toby: on its event it copies that actor's
 * animation set and texture name onto the player, reloads the player's content so the new texture
 * takes effect, and finishes at once.
 */
namespace CloverLibrary.ActionHandlers {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using CommonLibrary.actionhandlers;
	using CommonLibrary.terrain;
	using CloverLibrary.Actors;
	using CommonLibrary.scenes;
	using CommonLibrary.actors;
	using CommonLibrary.common;

	public class SwitchPlayerToTobyContentReader : ContentTypeReader<SwitchPlayerToToby>  {
		protected override SwitchPlayerToToby Read(ContentReader input, SwitchPlayerToToby existingInstance) {
			if (existingInstance == null) {
				existingInstance = new SwitchPlayerToToby();
			}
			
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			
			return existingInstance;
		}
	}
	
	public class SwitchPlayerToToby :  ActionHandler {
		public SwitchPlayerToToby() {
		}

		public override void update(GameTime gameTime) {
		}

		public override void handleEvent(object instigator, object actedUpon) {

			Actor toby = ObjectIndex.getInstance().getObject("Toby") as Actor;
			Actor player = ObjectIndex.getInstance().getObject(CloverPlayer.IDENTIFIER) as Actor;

			player.Animations = toby.Animations;
			player.TextureName = toby.TextureName;
			// Runs after both assignments so the content it loads matches the copied texture name.
			player.loadContent(SceneManager.getInstance().Game.Content);
			
			state = HandlerState.FINISHED_ALIVE;
		}
	}
}
