using Microsoft.Xna.Framework;

namespace CommonLibrary.common
{
	/// <summary>
	/// Gives the translation of each language and holds the current one. A game service; the game
	/// calls Initialize, which makes the default language ("British English") current before any
	/// language is chosen.
	/// <para>
	/// Each language is the content asset <c>translations/&lt;language key&gt;</c> (e.g.
	/// <c>Content/translations/British English.txt</c>), read by TranslationContentReader:
	/// </para>
	/// <code>
	/// CommonLibrary.common.Translation
	/// &lt;font asset name&gt;
	/// &lt;newspaper font asset name&gt;
	/// Dictionary
	/// &lt;number of texts&gt;
	/// string
	/// &lt;key, e.g. ui.label.pressstart&gt;
	/// string
	/// &lt;text&gt;
	/// ... (a string line and a key line, a string line and a text line, for each text)
	/// </code>
	/// The two fonts are SpriteFont assets loaded through the game's ContentManager.
	/// </summary>
	public class TranslationManager
	{
		private const string DEFAULT_LANGUAGE = "British English";

		private static Translation current;

		private readonly Game game;

		public TranslationManager(Game game)
		{
			this.game = game;
		}

		public void Initialize()
		{
			SetCurrentTranslation(this.getTranslation(DEFAULT_LANGUAGE));
		}

		/// <summary>
		/// The translation of a language, loaded the first time it is asked for.
		/// </summary>
		public Translation getTranslation(string languageKey)
		{
			Translation translation = this.game.Content.Load<Translation>("translations/" + languageKey);
			translation.load(languageKey, this.game.Content);
			return translation;
		}

		public static Translation CurrentTranslation()
		{
			return current;
		}

		public static void SetCurrentTranslation(Translation translation)
		{
			current = translation;
		}
	}
}
