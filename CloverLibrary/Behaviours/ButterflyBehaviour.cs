/*
 * Idle movement for an actor tethered near the player: it flies in a random direction and, when it
 * leaves its tether bounds or stops moving, picks a new one heading back the other way. A Timer
 * then locks the new direction so it is not re-picked on every frame while still outside the
 * bounds; doAfterTimer releases the lock when the timer fires.
 */
using System;
using CommonLibrary.actors;
using CommonLibrary.behaviours;
using Microsoft.Xna.Framework;
using CommonLibrary.common;
using CommonLibrary.scenes;

namespace CloverLibrary.Behaviours
{
    public class ButterflyBehaviour : TetheredFloatToPlayer
    {
        //Members.
        private readonly Random randomiser;
        private Timer timer;
        private bool directionLocked;

        //Constructors.
        public ButterflyBehaviour()
        {
            randomiser = new Random();
            timer = new Timer(300, null, doAfterTimer, SceneManager.getInstance().Game);
        }

        //Methods.
        public void doAfterTimer(object sender, EventArgs args)
        {
            this.directionLocked = false;
        }

        protected override void doIdle(GameTime gameTime)
        {
            this.timer.Update(gameTime);

            // A new direction is picked when the actor is outside the tether and unlocked, or
            // whenever its velocity is zero, which ignores the lock.
            if ((!this.Actor.getIntersectionBounds().Intersects(this.TetherBounds) && !this.directionLocked) 
                || this.Actor.Velocity == Vector2.Zero)
            {
                float xSpeed = (float)this.randomiser.NextDouble();
                float ySpeed = (float)this.randomiser.NextDouble();

                // Each axis gets a random magnitude in [0, 1) with its sign flipped: an X of 0.4
                // becomes negative, while zero or a negative X becomes positive.
                if (this.direction.X > 0)
                {
                    this.direction.X = -xSpeed;
                }
                else
                {
                    this.direction.X = xSpeed;
                }

                if (this.direction.Y > 0)
                {
                    this.direction.Y = -ySpeed;
                }
                else
                {
                    this.direction.Y = ySpeed;
                }

                //Locking the direction temporarily stops the Butterfly from flapping in a mad frenzy every ~fraction of a second, as occurs when lower-tether-distance Butterflies are using it.
                this.timer.Reset();
                this.timer.Start();
                this.directionLocked = true;
            }

            // Velocity is rewritten on every idle call, so each direction component scales
            // WalkSpeed; a component of 1 gives full speed on that axis.
            this.Actor.Velocity = this.direction * (float)this.Actor.WalkSpeed;
        }

    }
}
