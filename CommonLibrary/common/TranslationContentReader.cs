using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.common
{
	/// <summary>
	/// Reads a Translation: the font asset name, the newspaper font asset name, then the texts as a
	/// Dictionary of string to string.
	/// </summary>
	public class TranslationContentReader : ContentTypeReader<Translation>
	{
		protected override Translation Read(ContentReader input, Translation existingInstance)
		{
			string fontName = input.ReadString();
			string newspaperFontName = input.ReadString();
			return new Translation(fontName, newspaperFontName, input.ReadObject<Dictionary<string, string>>());
		}
	}
}
