/*
 * Action handler that looks up an object by Identifier in the ObjectIndex, treats it as an Actor
 * and passes it to MapManager.limbofy together with the PurgeHandlers flag, then finishes at once.
 * Both values come from content, Identifier first.
 */
using CommonLibrary.terrain;
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.actionhandlers;
using CommonLibrary.actors;
using CommonLibrary.behaviours;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class Limbofy : ActionHandler
    {
        //Members.
        private string identifier;

        //Constructors.
        public Limbofy()
        {
        }

        //Methods.
        public override void update(GameTime gameTime)
        {
            //Nothing.
        }

        public override void handleEvent(object instigator, object actedUpon)
        {
            // The indexed object must be an Actor, or the cast throws.
            Actor actor = (Actor)ObjectIndex.getInstance().getObject(this.Identifier);

            // PurgeHandlers is false unless content sets it, since the property is optional and a
            // bool defaults to false.
            MapManager.getInstance().limbofy(actor, PurgeHandlers);

            this.state = HandlerState.Done;
        }

        //Properties.
        public string Identifier
        {
            get
            {
                return this.identifier;
            }
            set
            {
                this.identifier = value;
            }
        }

        [ContentSerializer(Optional = true)]
        public bool PurgeHandlers { get; set; }
    }
}
