using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads the fields every ActionHandler shares. Each handler's reader calls populateInstance
	/// first, then reads its own fields. The shared fields, in order: Blocks (ReadBoolean), then
	/// OnFailure (ReadObject of List&lt;ActionHandler&gt;, "null" for none).
	/// </summary>
	public static class ActionHandlerContentReader
	{
		public static void populateInstance(ContentReader input, ActionHandler existingInstance)
		{
			existingInstance.Blocks = input.ReadBoolean();
			existingInstance.OnFailure = input.ReadObject<List<ActionHandler>>();
		}
	}
}
