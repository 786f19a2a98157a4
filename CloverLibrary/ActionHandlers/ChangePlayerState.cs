/*
 * Event handler that, when fired, overwrites the active map's player behaviour and velocity with
 * values loaded from content. Both are optional: a null Behaviour leaves the player's behaviour
 * alone, and Velocity starts at negative infinity on both axes as a marker meaning "leave velocity
 * alone". The handler finishes within one handleEvent call, and update does nothing.
 */
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using CloverLibrary.Actors;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.common;

namespace CloverLibrary.ActionHandlers
{
    public class ChangePlayerState : ActionHandler
    {
        private Behaviour behaviour;
        private Vector2 velocity;
        public ChangePlayerState() {
            Velocity = new Vector2(float.NegativeInfinity, float.NegativeInfinity);
        }
        public override void update(GameTime gameTime) { }

        public override void handleEvent(object instigator, object actedUpon) {
            CloverPlayer player = (CloverPlayer)MapManager.getInstance().ActiveMap.Player;
            if (Behaviour != null) {
                player.Behaviour = Behaviour;
            }
            // Both components must differ from negative infinity, so a velocity with only one
            // infinite axis is also skipped.
            if (Velocity.X != float.NegativeInfinity && Velocity.Y != float.NegativeInfinity) {
                player.Velocity = Velocity;
            }
            state = HandlerState.COMPLETE;
        }

        [ContentSerializer(Optional = true)]
        public Behaviour Behaviour {
            get {
                return behaviour;
            }

            set {
                behaviour = value;
            }
        }

        [ContentSerializer(Optional = true)]
        public Vector2 Velocity {
            get {
                return velocity;
            }

            set {
                velocity = value;
            }
        }
    }
}
