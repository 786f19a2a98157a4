using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;

namespace CommonLibrary.actors
{
	/// <summary>
	/// How an actor is drawn from its texture and animation, in the world and as its portrait in
	/// dialogue. The portrait is its "Talking" animation if it has one, else its current one,
	/// moving while the head is to be animated and at its first frame otherwise.
	/// </summary>
	[XmlInclude(typeof(SimpleActorDrawStrategy))]
	[XmlInclude(typeof(MultipartActorDrawStrategy))]
	public abstract class AbstractActorDrawStrategy
	{
		public const string DIALOGUE_ANIMATION = "Talking";

		/// <summary>
		/// Draws the actor's animation (which may be null) with its top-left corner at position.
		/// </summary>
		public abstract void draw(SpriteBatch batch, Texture2D texture, Actor actor, Animation animation, Vector2 position);

		/// <summary>
		/// How far right of its left edge the portrait's middle is.
		/// </summary>
		public float getHorizontalCentreForDialogue(Actor actor)
		{
			return actor.getWidth() / 2f;
		}

		public void DrawDialogueBits(GameTime gameTime, SpriteBatch batch, Texture2D texture, Actor actor, Vector2 offset, bool animateHead)
		{
			Animation animation;
			if (!actor.Animations.TryGetValue(DIALOGUE_ANIMATION, out animation))
			{
				animation = actor.getCurrentAnimation();
			}

			if (animation != null)
			{
				if (animateHead)
				{
					animation.update(gameTime);
				}
				else
				{
					animation.resetAnimation();
				}
			}

			if (texture != null)
			{
				draw(batch, texture, actor, animation, offset);
			}
		}
	}
}
