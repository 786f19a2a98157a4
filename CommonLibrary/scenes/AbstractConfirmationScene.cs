using System;
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// A prompt answered with affirm or negate. The answer plays cueNameAffirm or cueNameNegate,
	/// runs the matching handler (either may be null) and hides the prompt. Subclasses set the
	/// background and cue names and draw the prompt.
	/// </summary>
	public abstract class AbstractConfirmationScene : GameScenePopup
	{
		protected Texture2D background;

		protected string cueNameAffirm;

		protected string cueNameNegate;

		/// <summary>
		/// The question shown.
		/// </summary>
		protected string prompt;

		private readonly EventHandler onAffirm;

		private readonly EventHandler onNegate;

		protected AbstractConfirmationScene(Game game, string prompt, EventHandler onAffirm, EventHandler onNegate)
			: base(game)
		{
			this.prompt = prompt;
			this.onAffirm = onAffirm;
			this.onNegate = onNegate;
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
			this.drawConfirmationScene(gameTime);
		}

		/// <summary>
		/// Draws the prompt, calling drawButtons for the answers.
		/// </summary>
		protected abstract void drawConfirmationScene(GameTime gameTime);

		protected abstract void drawButtons(GameTime gameTime, Vector2 pauseTopLeft);

		protected override void doBeforeShow()
		{
		}

		protected override void doBeforeHide()
		{
		}

		public override void handleInput(ControllerChange controllers)
		{
			ControlScheme scheme = ControlScheme.getPreferredScheme();
			if (scheme.affirm(controllers))
			{
				this.playCue(this.cueNameAffirm);
				this.answer(this.onAffirm);
			}
			else if (scheme.negate(controllers))
			{
				this.playCue(this.cueNameNegate);
				this.attemptNegateInvoke();
			}
		}

		/// <summary>
		/// Answers the prompt as declined: runs the negate handler, if any, and hides.
		/// </summary>
		protected void attemptNegateInvoke()
		{
			this.answer(this.onNegate);
		}

		private void answer(EventHandler handler)
		{
			if (handler != null)
			{
				handler(this, null);
			}

			this.getSceneManager().requestHide(this);
		}

		private void playCue(string cueName)
		{
			XACTSoundManager.getInstance().PlayCue(cueName).SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
		}
	}
}
