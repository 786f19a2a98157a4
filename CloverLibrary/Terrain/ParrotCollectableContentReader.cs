/*
 * Builds a parrot collectable from compiled content by filling its actor fields and then its
 * collectable fields from the same stream.
 */
namespace CloverLibrary.Terrain {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using CommonLibrary.actions;
	using CommonLibrary.actionhandlers;
	using CommonLibrary.actions.details;
	using CommonLibrary.actors;
	using CommonLibrary.behaviours;
	using CommonLibrary.scenes;
	using CommonLibrary.terrain;
	
	public class ParrotCollectableContentReader : ContentTypeReader<ParrotCollectable>  {
		protected override ParrotCollectable Read(ContentReader input, ParrotCollectable existingInstance) {
			if (existingInstance == null) {
				existingInstance = new ParrotCollectable();
			}
			
			// Both readers consume the stream in turn, so this order must match the order the
			// fields were written.
			ActorContentReader.populateInstance(input, existingInstance);
			CollectableContentReader.populateInstance(input, existingInstance);
			
			return existingInstance;
		}
	}
}
