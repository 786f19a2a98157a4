using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;

namespace CommonLibrary.actors
{
	/// <summary>
	/// Draws the animation's current frame (the whole texture without one), flipped while the
	/// actor faces left if the animation says so.
	/// </summary>
	public class SimpleActorDrawStrategy : AbstractActorDrawStrategy
	{
		public override void draw(SpriteBatch batch, Texture2D texture, Actor actor, Animation animation, Vector2 position)
		{
			Rectangle? source = null;
			SpriteEffects effects = SpriteEffects.None;
			if (animation != null && animation.Frames != null && animation.Frames.Count > 0)
			{
				source = animation.CurrentFrame;
				if (animation.FlipForLeft && actor.isFacingLeft())
				{
					effects = SpriteEffects.FlipHorizontally;
				}
			}

			batch.Draw(texture, position, source, Color.White, 0f, Vector2.Zero, 1f, effects, 0f);
		}
	}
}
