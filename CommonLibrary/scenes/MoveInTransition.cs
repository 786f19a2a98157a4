namespace CommonLibrary.scenes
{
	/// <summary>
	/// Slides a popup in from one full view height beyond the edge named by StartFrom ("up" or
	/// "down") to where it rests. Other scenes are not moved.
	/// </summary>
	public class MoveInTransition : SceneTransition
	{
		public string StartFrom { get; set; }

		protected override void apply(GameScene scene, float progress)
		{
			GameScenePopup popup = scene as GameScenePopup;
			if (popup != null)
			{
				popup.setSlide(this.StartFrom, 1f - progress);
			}
		}
	}
}
