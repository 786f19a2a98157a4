using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.scenes;
using CloverLibrary.Dialogue;
using CloverLibrary.ActionHandlers;
using CommonLibrary.actionhandlers;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// ContentReader to assist in the reading of ShowScript objects from .xnb files.
    /// </summary>
    public class ShowScriptContentReader : ContentTypeReader<ShowScript>
    {
        //Properties.


        //Methods.
        protected override ShowScript Read(ContentReader input, ShowScript existingInstance)
        {
            // Create the object, if we were not handed an existing one.
            if (existingInstance == null)
            {
                // The content pipeline may pass in an instance to fill. A new one is made only
                // when none is given.
                existingInstance = new ShowScript();
            }
            
            // The base ActionHandler fields are read first. The fields below must follow in this
            // same order in the .xnb stream.
            ActionHandlerContentReader.populateInstance(input, existingInstance);

            existingInstance.ActorIdentifier = input.ReadString();
            existingInstance.ActorName = input.ReadString();
            existingInstance.Script = input.ReadObject<Script>();
            // Always blocking, whatever the content says: the handler waits until the dialogue
            // scene has finished.
            existingInstance.Blocks = true;
            
            return existingInstance;
        }
    }
}
