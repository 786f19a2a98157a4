using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;

namespace CloverLibrary.Actors
{
    /// <summary>
    /// Cloud puff that fades out while spinning and growing
    /// </summary>
    public class CloudEffectSprite : TimeExpiringEffectSprite
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game">Game</param>
        public CloudEffectSprite(Game game) : base(game)
        {
            
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="gameTime">Game time</param>
        public override void Update(GameTime gameTime)
        {
            // Alpha falls linearly from 255 to 0 over the lifetime, for example 127 at halfway.
            this.colour.A = (byte)(255.0 * (1.0 - this.PercentComplete()));
            // The spin rate in radians per second equals the current speed, so faster puffs turn
            // faster.
            this.Rotation += this.Velocity.Length() * (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Grows from 0 to 0.5 scale. All three values are set before base.Update so this frame
            // uses them.
            this.Scale = (float)this.PercentComplete() * 0.5f;
            base.Update(gameTime);
        }

        /// <summary>
        /// Reset, then originate from the centre of the texture
        /// </summary>
        public override void reset()
        {
            base.reset();
            // Texture must be set before reset. The pivot is the centre, using integer halves, for
            // example 33x20 gives (16, 10).
            this.Origin = new Vector2(this.Texture.Width / 2, this.Texture.Height / 2);
        }
    }
}
