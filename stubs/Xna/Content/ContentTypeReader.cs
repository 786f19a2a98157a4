// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Content.ContentTypeReader<T>.
namespace Microsoft.Xna.Framework.Content
{
	/// <summary>
	/// Reads a <typeparamref name="T"/> from content. Every non-abstract subclass in the loaded assemblies is
	/// found by <see cref="ContentReader"/> and used for the objects whose type line names <typeparamref name="T"/>
	/// (or a class derived from it that has no reader of its own).
	/// </summary>
	public abstract class ContentTypeReader<T>
	{
		/// <summary>Reads one object; <paramref name="existingInstance"/> is always the default (null) here.</summary>
		protected abstract T Read(ContentReader input, T existingInstance);

		/// <summary>Read with no existing instance, for callers that do not know T.</summary>
		internal object read(ContentReader input)
		{
			return Read(input, default(T));
		}
	}
}
