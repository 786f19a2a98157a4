// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.SpriteFont.
using System.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Font whose every character has the same width.
	/// </summary>
	public class SpriteFont
	{
		private readonly float charWidth;

		/// <summary>Made by the content reader from a font asset's two values.</summary>
		internal SpriteFont(int lineSpacing, float charWidth)
		{
			LineSpacing = lineSpacing;
			this.charWidth = charWidth;
		}

		/// <summary>Distance between lines; changing it changes it for every user of the font.</summary>
		public int LineSpacing { get; set; }

		/// <summary>Widest line times the character width, by the number of lines times LineSpacing; empty text measures zero.</summary>
		public Vector2 MeasureString(string text)
		{
			if (text.Length == 0)
				return Vector2.Zero;
			string[] lines = text.Replace("\r", "").Split('\n');
			return new Vector2(lines.Max(line => line.Length) * charWidth, lines.Length * LineSpacing);
		}
	}
}
