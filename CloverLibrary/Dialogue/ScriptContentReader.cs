/*
 * Builds a Script from compiled content, filling the given instance or a new one. It reads the
 * Skippable flag first and then the speech-line list, and these reads must follow the order in
 * which the data was stored.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Dialogue
{
    public class ScriptContentReader : ContentTypeReader<Script>
    {
        protected override Script Read(ContentReader input, Script existingInstance)
        {
            if (existingInstance == null) {
                existingInstance = new Script();
            }

            existingInstance.Skippable = input.ReadBoolean();
            // Goes through the Lines setter, so the cursor advances as it does in Script.
            existingInstance.Lines = input.ReadObject<List<SpeechLine>>();

            return existingInstance;
        }
    }
}
