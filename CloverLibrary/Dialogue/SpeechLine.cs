using System;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

namespace CloverLibrary.Dialogue
{
    /// <summary>
    /// Used to define a speech line.
    /// </summary>
    [XmlInclude(typeof(NPCSpeechLine))]
    [XmlInclude(typeof(NarratorSpeechLine))]
    [XmlInclude(typeof(ErrorMessageSpeechLine))]
    public abstract class SpeechLine
    {
        /// <summary>
        /// Asset name used by speech lines that do not override getFontName.
        /// </summary>
        public const String DEFAULT_FONT_NAME = "dialogue";

        #region Properties

        /// <summary>
        /// The identifier of the cue to be played along with (and synchronised with) this speech line.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public String CueName { get; set; }

        /// <summary>
        /// A "lookup code" to refer to text files containing speech lines.
        /// </summary>
        public String LineID { get; set; }

        #endregion

        #region Constructors

        public SpeechLine() { }

        public SpeechLine(String theLine)
        {
            LineID = theLine;
        }

        #endregion

        /// <summary>
        /// Returns the name of the font to display speech lines with.
        /// </summary>
        /// <returns>An Asset name.</returns>
        public virtual String getFontName()
        {
            return DEFAULT_FONT_NAME;
        }
    }
}
