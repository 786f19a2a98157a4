/*
 * Rebuilds a PanCameraTo from compiled content, reusing an instance if one is supplied. The shared
 * action-handler fields come first, then the Vector2 Destination, then the Int32 Duration in
 * milliseconds, and this order has to match the stored data.
 */
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
	public class PanCameraToContentReader : ContentTypeReader<PanCameraTo>
	{
		protected override PanCameraTo Read(ContentReader input, PanCameraTo existingInstance)
		{
			// If no existing instance has been provided, create a new one.
			if(existingInstance == null)
			{
				existingInstance = new PanCameraTo();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.Destination = input.ReadVector2();
			existingInstance.Duration = input.ReadInt32();
			return existingInstance;
		}
	}
}
