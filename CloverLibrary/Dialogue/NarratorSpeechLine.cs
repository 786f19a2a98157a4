using System;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

namespace CloverLibrary.Dialogue
{
    /// <summary>
    /// A speech line that presents itself on the screen.
    /// </summary>
    public class NarratorSpeechLine : SpeechLine
    {
        /// <summary>
        /// Asset name of the font used for narrator lines, in place of the default dialogue font.
        /// </summary>
        public const String fontName = "Booter - Zero Zero";

        #region Constructors

        public NarratorSpeechLine() { }
        
        public NarratorSpeechLine(String theLine)
            : base(theLine)
        { }

        #endregion

        /// <summary>
        /// Returns the name of the font to display speech lines with.
        /// </summary>
        /// <returns>An Asset name.</returns>
        public override String getFontName()
        {
            return fontName;
        }
    }
}
