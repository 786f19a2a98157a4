// Stand-in for XNA 3.1: not an XNA type. What the stand-in keeps of a drawing surface's pixels.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The text a back buffer or render target shows: each string drawn on it, and the text of each texture drawn on
	/// it (a texture drawn again before the next clear adds nothing more, as its pixels land on themselves).
	/// </summary>
	internal sealed class Surface
	{
		internal readonly List<string> Text = new List<string>();
		private readonly HashSet<Texture2D> drawn = new HashSet<Texture2D>();

		internal void clear()
		{
			Text.Clear();
			drawn.Clear();
		}

		/// <summary>Puts a string, or a texture's text, on the surface.</summary>
		internal void add(object item)
		{
			Texture2D texture = item as Texture2D;
			if (texture == null)
				Text.Add((string)item);
			else if (texture.text != null && drawn.Add(texture))
				Text.AddRange(texture.text);
		}
	}
}
