namespace CommonLibrary.scenes
{
	/// <summary>
	/// Fades the world out (SceneManager.fadeLevel from 0 to 1) while the scene fades in (its
	/// FadeColour alpha from 0 to 255). Used when a scene is shown.
	/// </summary>
	public class FadeOutTransition : SceneTransition
	{
		public FadeOutTransition()
		{
		}

		/// <param name="startNow">True starts the transition at once.</param>
		public FadeOutTransition(bool startNow)
		{
			if (startNow)
			{
				this.start();
			}
		}

		protected override void apply(GameScene scene, float progress)
		{
			scene.setFadeLevel(progress);
		}
	}
}
