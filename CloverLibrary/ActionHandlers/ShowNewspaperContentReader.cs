/*
 * Reads a ShowNewspaper action handler from compiled content: it reuses the given instance or
 * creates one, lets the shared action-handler reader fill the common fields, then reads a string
 * identifier and two flags. The reads must stay in the order the content was written, because the
 * stream carries values only and no field names.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;

using CommonLibrary.actors;
using CommonLibrary.actionhandlers;
using CommonLibrary.scenes;
using CommonLibrary.common;
using CommonLibrary.interfaces;
using CommonLibrary.terrain;
using CommonLibrary.eventtrigger;
using CommonLibrary.properties;

using CloverLibrary.Actors;
using CloverLibrary.Scenes;
using CloverLibrary.Save;
using CloverLibrary.Terrain;

namespace CloverLibrary.ActionHandlers
{
    public class ShowNewspaperContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ShowNewspaper>
    {
        protected override ShowNewspaper Read(Microsoft.Xna.Framework.Content.ContentReader input, ShowNewspaper existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new ShowNewspaper();
            }

            // Base fields come first in the stream, so this call must run before the
            // newspaper-specific reads.
            CommonLibrary.actionhandlers.ActionHandlerContentReader.populateInstance(input, existingInstance);
            
            existingInstance.Identifier = input.ReadObject<string>();
            existingInstance.StayAfterRead = input.ReadBoolean();
            existingInstance.DoesntCountTowardsUnlock = input.ReadBoolean();

            return existingInstance;
        }
    }

}
