using CommonLibrary.common;
using Microsoft.Xna.Framework;

namespace CommonLibrary
{
	/// <summary>
	/// Runs the sound manager's per-frame update as a game component.
	/// </summary>
	public class SoundManagerWrapper : GameComponent
	{
		public SoundManagerWrapper(Game game)
			: base(game)
		{
		}

		public override void Update(GameTime gameTime)
		{
			XACTSoundManager.getInstance().Update();
		}
	}
}
