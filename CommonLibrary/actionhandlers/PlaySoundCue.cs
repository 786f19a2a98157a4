/*
 * Reads a handler from map content that plays an XACT cue by name, and plays it when an actor's
 * event fires.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.common;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Reads a PlaySoundCue from map content.
	/// </summary>
	public class PlaySoundCueContentReader : ContentTypeReader<PlaySoundCue>
	{
		protected override PlaySoundCue Read(ContentReader input, PlaySoundCue existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new PlaySoundCue();
			}
			ActionHandlerContentReader.populateInstance(input, existingInstance);
			// Read after the shared fields, since populateInstance consumes Blocks and OnFailure
			// first.
			existingInstance.CueName = input.ReadString();
			return existingInstance;
		}
	}

	/// <summary>
	/// Plays the XACT cue CueName at the effects volume.
	/// </summary>
	public class PlaySoundCue : ActionHandler
	{
		public string CueName { get; set; }

		public override void update(GameTime gameTime)
		{
		}

		public override void handleEvent(object instigator, object actedUpon)
		{
			XACTSoundManager.getInstance().PlayCue(CueName).SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
			// Completes at once, so a HandlerQueue starts the next handler while the cue is still
			// playing.
			state = HandlerState.COMPLETE;
		}
	}
}
