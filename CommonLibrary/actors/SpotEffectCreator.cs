using System.Collections.Generic;
using Microsoft.Xna.Framework;
using CommonLibrary.common;

namespace CommonLibrary.actors
{
	/// <summary>
	/// An actor that gives off effect sprites from one spot (clouds, leaves, flames, drops). Each
	/// update, after the actor's own update, it adds sprites for as long as shouldAddSprite says
	/// so, calling doAfterAddSprite after each (which has to bring shouldAddSprite towards false),
	/// then updates its active sprites; a sprite whose update finds it finished is kept among the
	/// inactive ones, to be reset and set up again by a later addSprite. It draws only its active
	/// sprites; its texture is theirs.
	/// </summary>
	public abstract class SpotEffectCreator : Actor
	{
		protected List<EffectSprite> activeSprites = new List<EffectSprite>();
		protected List<EffectSprite> inactiveSprites = new List<EffectSprite>();

		public SpotEffectCreator() : base()
		{
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			while (shouldAddSprite())
			{
				addSprite();
				doAfterAddSprite();
			}

			for (int i = 0; i < activeSprites.Count; )
			{
				EffectSprite sprite = activeSprites[i];
				sprite.Update(gameTime);
				if (sprite.Started)
				{
					i++;
				}
				else
				{
					activeSprites.RemoveAt(i);
					inactiveSprites.Add(sprite);
				}
			}
		}

		public override void Draw(GameTime gameTime)
		{
			foreach (EffectSprite sprite in activeSprites)
			{
				sprite.Draw(gameTime);
			}
		}

		/// <summary>
		/// Takes an inactive sprite (reset) or a new one, sets it up and makes it active.
		/// </summary>
		protected void addSprite()
		{
			EffectSprite sprite;
			if (inactiveSprites.Count > 0)
			{
				sprite = inactiveSprites[inactiveSprites.Count - 1];
				inactiveSprites.RemoveAt(inactiveSprites.Count - 1);
				sprite.reset();
			}
			else
			{
				sprite = getNewSprite();
			}

			setupSprite(sprite);
			activeSprites.Add(sprite);
		}

		/// <summary>
		/// Makes and initializes a new sprite.
		/// </summary>
		protected abstract EffectSprite getNewSprite();

		/// <summary>
		/// Places and starts a sprite that is about to become active.
		/// </summary>
		protected abstract void setupSprite(EffectSprite sprite);

		/// <summary>
		/// Override in children to decide if the sprite should be added or not on update.
		/// </summary>
		protected abstract bool shouldAddSprite();

		/// <summary>
		/// Called right after each sprite is added.
		/// </summary>
		protected abstract void doAfterAddSprite();
	}
}
