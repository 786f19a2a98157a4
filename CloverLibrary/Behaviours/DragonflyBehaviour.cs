using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.scenes;
using CommonLibrary.common;
using CommonLibrary.terrain;
using CommonLibrary.behaviours;

namespace CloverLibrary.Behaviours
{
    /// <summary>
    /// Reads only TetherBounds. No base actor or behaviour fields come from the stream.
    /// </summary>
    public class DragonflyBehaviourContentReader : ContentTypeReader<DragonflyBehaviour>
    {
        protected override DragonflyBehaviour Read(ContentReader input, DragonflyBehaviour existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new DragonflyBehaviour();
            }

            existingInstance.TetherBounds = input.ReadObject<Rectangle>();

            return existingInstance;
        }
    }

    /// <summary>
    /// Moves randomly in 2D. Starts idle, and then pauses for a period of time between moves.
    /// </summary>
    public class DragonflyBehaviour : TetheredFloatToPlayer
    {
        /// <summary>
        /// Timer counting at intervals when to change direction
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Random number generator
        /// </summary>
        private readonly Random randomiser;

        /// <summary>
        /// The last non-zero direction, kept so an out-of-bounds restart can turn back.
        /// </summary>
        private Vector2 lastDirection;

        /// <summary>
        /// Constructor
        /// </summary>
        public DragonflyBehaviour() : base()
        {
            this.randomiser = new Random();
            // Fires every 500 ms and has no per-tick callback. SceneManager must already hold the
            // Game when this is built, including during content loading.
            this.timer = new Timer(500, null, this.doAfterTimer, SceneManager.getInstance().Game);
        }

        /// <summary>
        /// Alternates between moving and stopping every 500 ms. A move is always followed by a
        /// stop.
        /// </summary>
        public void doAfterTimer(object sender, EventArgs args)
        {
            // Pick a new direction if currently idle, otherwise stop then pick a new one next timeround
            if (this.direction == Vector2.Zero)
            {
                // NextDouble is in [0, 1), so before any flip the fly only heads right and down.
                // The vector is not normalised, so its speed ranges up to about 1.41 times
                // WalkSpeed.
                float xDir = (float)this.randomiser.NextDouble();
                float yDir = (float)this.randomiser.NextDouble();

                this.direction.X = xDir;
                this.direction.Y = yDir;

                // If we are currently out of bounds, move back in bounds!
                if (!Actor.getIntersectionBounds().Intersects(this.TetherBounds))
                {
                    // Each axis on which the last move was positive is reversed. An axis whose
                    // last move was zero or negative keeps the new positive value.
                    if (this.lastDirection.X > 0)
                    {
                        this.direction.X = -xDir;
                    }

                    if (this.lastDirection.Y > 0)
                    {
                        this.direction.Y = -yDir;
                    }
                }
            }
            else
            {
                this.lastDirection = this.direction;
                this.direction = Vector2.Zero;
            }

            // The timer is restarted from the callback, so the move/stop cycle keeps running while
            // idling.
            this.timer.Reset();
            this.timer.Start();
        }

        /// <summary>
        /// Idle the NPC
        /// </summary>
        /// <param name="gameTime">Game time</param>
        protected override void doIdle(GameTime gameTime)
        {
            // The first idle frame starts the timer. Later frames only update it.
            if (!this.timer.IsRunning())
            {
                this.timer.Start();
            }

            this.timer.Update(gameTime);
            // While stopped, direction is zero, so the fly holds still.
            Actor.Velocity = this.direction * Actor.WalkSpeed;
        }
    }
}
