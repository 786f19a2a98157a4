using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using CommonLibrary.common;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a PlaySoundEffect from map content.
	/// </summary>
	public class PlaySoundEffectContentReader : ContentTypeReader<PlaySoundEffect>
	{
		protected override PlaySoundEffect Read(ContentReader input, PlaySoundEffect existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new PlaySoundEffect();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			existingInstance.EffectName = input.ReadString();
			return existingInstance;
		}
	}

	/// <summary>
	/// Plays the sound effect asset EffectName at the effects volume.
	/// </summary>
	public class PlaySoundEffect : ActionHandler
	{
		/// <summary>
		/// Loads the effects; set once the game's content is ready.
		/// </summary>
		public static ContentManager ContentManager { get; set; }

		public string EffectName { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			ContentManager.Load<SoundEffect>(EffectName).Play(Settings.getInstance().State.EffectsVolume);
			state = HandlerState.COMPLETE;
		}
	}
}
