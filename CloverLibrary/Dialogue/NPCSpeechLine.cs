/*
 * Speech line type for NPC dialogue that reports the same fixed font name from getFontName
 * whatever its text, leaving construction entirely to SpeechLine.
 */
using CommonLibrary.dialogue;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Dialogue
{
    public class NPCSpeechLine : SpeechLine
    {
        [ContentSerializerIgnore]
        public const string fontName = "Booter - Zero Zero";

        public NPCSpeechLine() : base()
        {

        }

        public NPCSpeechLine(string theLine) : base(theLine)
        {

        }

        public override string getFontName()
        {
            return NPCSpeechLine.fontName;
        }
    }
}
