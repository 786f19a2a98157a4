using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.behaviours
{
	/// <summary>
	/// Reads an Inert behaviour, which has no fields.
	/// </summary>
	public class InertContentReader : ContentTypeReader<Inert>
	{
		protected override Inert Read(ContentReader input, Inert existingInstance)
		{
			return existingInstance ?? new Inert();
		}
	}
}
