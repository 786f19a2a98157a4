using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CommonLibrary.common
{
	/// <summary>
	/// One language: its texts by key and the two fonts they are drawn with. There is one
	/// instance per language, so its fonts are shared by every scene that draws with them.
	/// </summary>
	public class Translation
	{
		private readonly string fontName;
		private readonly string newspaperFontName;

		public Translation(string fontName, string newspaperFontName, Dictionary<string, string> translations)
		{
			this.fontName = fontName;
			this.newspaperFontName = newspaperFontName;
			this.Translations = translations;
		}

		/// <summary>
		/// The key this translation was got by, e.g. "British English".
		/// </summary>
		public string Language { get; private set; }

		public SpriteFont Font { get; private set; }

		public SpriteFont NewspaperFont { get; private set; }

		/// <summary>
		/// The texts by key. A text may hold a literal "\n", which callers turn into a line break.
		/// </summary>
		public Dictionary<string, string> Translations { get; private set; }

		/// <summary>
		/// Names the translation and loads its fonts, the first time only.
		/// </summary>
		internal void load(string language, ContentManager content)
		{
			if (this.Font == null)
			{
				this.Language = language;
				this.Font = content.Load<SpriteFont>(this.fontName);
				this.NewspaperFont = content.Load<SpriteFont>(this.newspaperFontName);
			}
		}
	}
}
