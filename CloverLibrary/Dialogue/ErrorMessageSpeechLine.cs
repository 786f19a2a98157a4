/*
 * A speech line that differs from SpeechLine only in returning fontName as the font to draw with.
 */
using CommonLibrary.common;

namespace CloverLibrary.Dialogue
{
    public class ErrorMessageSpeechLine: SpeechLine
    {
        public const string fontName = "score";

        public ErrorMessageSpeechLine() : base() { }

        public override string getFontName()
        {
            return ErrorMessageSpeechLine.fontName;
        }
    }
}
