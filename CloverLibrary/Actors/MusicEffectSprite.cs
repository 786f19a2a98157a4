/*
 * A time-expiring effect sprite that fades out, grows from nothing to full size and spins faster
 * the quicker it moves. It is drawn at DrawPosition.
 */
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CloverLibrary.Actors
{
	public class MusicEffectSprite : TimeExpiringEffectSprite
	{
		public MusicEffectSprite(Game game) : base(game)
		{
		}

		public Vector2 DrawPosition { get; set; }

		public override void Update(GameTime gameTime)
		{
			// Alpha falls as the effect progresses: at 40% complete it is 255*0.6 = 153.
			Colour = new Color(Colour.R, Colour.G, Colour.B, (byte) (255*(1.0 - PercentComplete())));
			Rotation += Velocity.Length()*(float) gameTime.ElapsedGameTime.TotalSeconds*0.25f;
			Scale = (float) PercentComplete();
			base.Update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			// Rotation is kept in degrees. Adding Origin*Scale cancels the origin shift, so the
			// unrotated scaled image has its top-left at DrawPosition and spins about its centre.
			spriteBatch.Draw(Texture, DrawPosition + Origin*Scale, Animation.CurrentFrame, Colour, MathHelper.ToRadians(Rotation), Origin, Scale, SpriteEffect, 0f);
		}

		public override void reset()
		{
			base.reset();
			// Centres the origin on the texture, so Texture must be set before reset runs.
			Origin = new Vector2(Texture.Width/2, Texture.Height/2);
		}
	}
}
