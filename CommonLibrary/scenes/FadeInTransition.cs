namespace CommonLibrary.scenes
{
	/// <summary>
	/// Fades the world back in (SceneManager.fadeLevel from 1 to 0) while the scene fades out (its
	/// FadeColour alpha from 255 to 0). Used when a scene hides, and when the world scene is shown.
	/// </summary>
	public class FadeInTransition : SceneTransition
	{
		public FadeInTransition()
		{
		}

		/// <param name="startNow">True starts the transition at once.</param>
		public FadeInTransition(bool startNow)
		{
			if (startNow)
			{
				this.start();
			}
		}

		protected override void apply(GameScene scene, float progress)
		{
			scene.setFadeLevel(1f - progress);
		}
	}
}
