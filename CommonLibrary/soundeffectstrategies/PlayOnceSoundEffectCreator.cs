using CommonLibrary.actors;
using CommonLibrary.common;

namespace CommonLibrary.soundeffectstrategies
{
	/// <summary>
	/// Makes strategies that play EffectName once, when the actor enters the state named StateName.
	/// Read by PlayOnceSoundEffectCreatorContentReader.
	/// </summary>
	public class PlayOnceSoundEffectCreator : SoundEffectStrategyCreator
	{
		/// <summary>
		/// The state (class name) the sound belongs to, as the creator's key in the actor's EffectCreators.
		/// </summary>
		public string StateName { get; set; }

		/// <summary>
		/// The cue to play.
		/// </summary>
		public string EffectName { get; set; }

		/// <summary>
		/// The actor the sounds are for; may be left null.
		/// </summary>
		public Actor Actor { get; set; }

		public override SoundEffectStrategy newInstance()
		{
			return new PlayOnceSoundEffectStrategy() { EffectName = this.EffectName, Actor = this.Actor };
		}
	}
}
