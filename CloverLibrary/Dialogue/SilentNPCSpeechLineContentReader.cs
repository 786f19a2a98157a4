/*
 * Reads a SilentNPCSpeechLine from compiled content, reading exactly the fields a SpeechLine reads
 * and creating an instance only when the pipeline supplies none.
 */
using CommonLibrary.dialogue;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Dialogue
{
    public class SilentNPCSpeechLineContentReader : ContentTypeReader<SilentNPCSpeechLine>
    {
        protected override SilentNPCSpeechLine Read(ContentReader input, SilentNPCSpeechLine existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new SilentNPCSpeechLine();
            }

            SpeechLineContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
}
