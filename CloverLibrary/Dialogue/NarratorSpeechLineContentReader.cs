/*
 * Builds a NarratorSpeechLine for the content pipeline, reusing the given instance or creating
 * one, and fills it with the same shared speech line reader as other lines.
 */
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Dialogue
{
    public class NarratorSpeechLineContentReader : ContentTypeReader<NarratorSpeechLine>
    {
        protected override NarratorSpeechLine Read(ContentReader input, NarratorSpeechLine existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new NarratorSpeechLine();
            }

            SpeechLineContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
}
