/*
 * Builds a MovementDisable for the content pipeline, creating one when none is passed in and
 * filling it through the shared action handler reader.
 */
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actionhandlers;

namespace CloverLibrary.ActionHandlers
{
	public class MovementDisableContentReader : ContentTypeReader<MovementDisable>
	{
		protected override MovementDisable Read(ContentReader input, MovementDisable existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new MovementDisable();
			}

            CommonLibrary.actionhandlers.ActionHandlerContentReader.populateInstance(input, existingInstance);

			return existingInstance;
		}
	}
}
