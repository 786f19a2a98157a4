using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads the fields every ActionHandler shares. Each handler's reader calls populateInstance
	/// first, then reads its own fields. The shared fields, in order: Blocks (ReadBoolean), then
	/// OnFailure (ReadObject of List&lt;ActionHandler&gt;, "null" for none).
	/// </summary>
	/// <summary>
	/// Reads a ActionHandler from map content.
	/// </summary>
	public class ActionHandlerContentReader : ContentTypeReader<ActionHandler>
	{
		/// <summary>
		/// An ActionHandler is always read as its own type; this reads nothing.
		/// </summary>
		protected override ActionHandler Read(ContentReader input, ActionHandler existingInstance)
		{
			return existingInstance;
		}

		public static void populateInstance(ContentReader input, ActionHandler existingInstance)
		{
			existingInstance.Blocks = input.ReadBoolean();
			existingInstance.OnFailure = input.ReadObject<List<ActionHandler>>();
		}
	}
}
