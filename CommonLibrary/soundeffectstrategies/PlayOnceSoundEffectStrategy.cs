using Microsoft.Xna.Framework;
using CommonLibrary.common;

namespace CommonLibrary.soundeffectstrategies
{
	/// <summary>
	/// Plays its effect once at full effects volume, and is finished when the cue has ended.
	/// </summary>
	public class PlayOnceSoundEffectStrategy : SoundEffectStrategy
	{
		private bool played;

		public PlayOnceSoundEffectStrategy() : base(1f)
		{
		}

		protected override void updateStrategy(GameTime gameTime)
		{
			if (!this.played)
			{
				this.played = true;
				this.playEffect(this.EffectName);
			}
			else if (this.playingEffects.Count == 0)
			{
				this.Finished = true;
			}
		}
	}
}
