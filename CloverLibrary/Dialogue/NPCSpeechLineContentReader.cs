/*
 * Reads an NPCSpeechLine from compiled content, reusing the supplied instance when there is one,
 * and fills its fields with the shared SpeechLine reading logic.
 */
using CommonLibrary.dialogue;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Dialogue
{
    public class NPCSpeechLineContentReader : ContentTypeReader<NPCSpeechLine>
    {
        protected override NPCSpeechLine Read(ContentReader input, NPCSpeechLine existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new NPCSpeechLine();
            }

            SpeechLineContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
}
