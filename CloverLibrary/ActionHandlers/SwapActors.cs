/*
 * Swaps one actor for another at the same spot. The content reader takes two object-index
 * identifiers. On the event, the actor named by Unlimbofy is brought out of limbo into the map and
 * position of the actor named by Limbofy, and that actor is then sent into limbo. The handler
 * finishes in one call.
 */
using System.Collections.Generic;
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using CommonLibrary.common;
using CommonLibrary.actors;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class SwapActorsContentReader : ContentTypeReader<SwapActors>
    {
        protected override SwapActors Read(ContentReader input, SwapActors existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new SwapActors();
            }

            ActionHandlerContentReader.populateInstance( input, existingInstance );
            // These two strings are read after the common fields, Limbofy then Unlimbofy; the
            // content must be written in the same order.
            existingInstance.Limbofy = input.ReadString();
            existingInstance.Unlimbofy = input.ReadString();

            return existingInstance;
        }
    }
    
    public class SwapActors : ActionHandler
    {
        public SwapActors()
        {
        }

        public override void update( GameTime gameTime )
        {
        }

        public override void handleEvent( object instigator, object actedUpon )
        {
            Actor limbofyActor = (Actor)ObjectIndex.getInstance().getObject( this.Limbofy );
            // The map name and behaviour are captured before the outgoing actor is sent to limbo,
            // while it is still listed in a map.
            string mapName = findMapName( limbofyActor );
            Behaviour limbofyBehaviour = limbofyActor.Behaviour;
            
            MapManager.getInstance().unlimbofy( this.Unlimbofy, mapName, limbofyActor.Position );
            MapManager.getInstance().limbofy( limbofyActor );

            // An Inert outgoing actor makes the incoming one Inert as well, with a fresh Inert
            // instance. Otherwise the incoming actor keeps its own behaviour.
            if ( limbofyBehaviour is CommonLibrary.behaviours.Inert )
            {
                Actor toSwapIn = (Actor)ObjectIndex.getInstance().getObject( this.Unlimbofy );
                toSwapIn.Behaviour = new CommonLibrary.behaviours.Inert();
            }

            state = HandlerState.DONE;
        }

        private string findMapName( Actor going )
        {
            string mapName = null;

            // There is no early exit, so if several maps contain the actor the last one enumerated
            // wins. If none contain it, the result is null.
            foreach ( Map map in MapManager.getInstance().getMaps().Values )
            {
                if ( map.containsActor( going ) )
                {
                    mapName = map.Name;
                }
            }

            return mapName;
        }

        public string Limbofy { get; set; }
        public string Unlimbofy { get; set; }
    }
}
