/*
 * Sleep effect sprite that fades out while it grows and spins over its lifetime, driven by
 * PercentComplete from its time-expiring base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;

namespace CloverLibrary.Actors {
    public class SleepEffectSprite : TimeExpiringEffectSprite {
        
        public SleepEffectSprite(Game game) : base(game) {}
        
        public override void Update(GameTime gameTime) {
            // As PercentComplete goes from 0 to 1, alpha falls from 255 to 0 and scale rises from
            // 0 to 1; halfway gives alpha 127 and scale 0.5.
            Colour = new Color(Colour.R, Colour.G, Colour.B, (byte) (255 * (1 - PercentComplete())));
            // Rotation is in degrees, converted in Draw, and the sprite turns faster the faster it
            // moves.
            Rotation += Velocity.Length() * ((float) gameTime.ElapsedGameTime.TotalSeconds) * 0.25f;
            Scale = (float) PercentComplete();
            base.Update(gameTime);
        }
        
        public override void Draw(GameTime gameTime) {
            // Adding Origin * Scale offsets the centred origin, so the scaled sprite's top-left
            // corner, not its centre, stays at DrawPosition.
            spriteBatch.Draw(Texture, DrawPosition + Origin * Scale, Animation.CurrentFrame, Colour, MathHelper.ToRadians(Rotation), Origin, Scale, SpriteEffect, 0f);
        }
        
        public override void reset() {
            base.reset();
            // Origin is the texture centre, found by integer division, so a 33 by 17 texture gives
            // (16, 8).
            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
        }
        
        public Vector2 DrawPosition { get; set; }
    }
}
