/*
 * NPCSpeechLine subtype that adds no members, so it keeps the same font.
 */
namespace CloverLibrary.Dialogue
{
    public class SilentNPCSpeechLine : NPCSpeechLine
    {
        public SilentNPCSpeechLine() : base()
        {

        }

        public SilentNPCSpeechLine(string theLine) : base(theLine)
        {

        }
    }
}
