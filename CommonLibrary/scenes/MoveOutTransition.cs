namespace CommonLibrary.scenes
{
	/// <summary>
	/// Slides a popup from where it rests to one full view height beyond the edge named by MoveTo
	/// ("up" or "down"). Other scenes are not moved.
	/// </summary>
	public class MoveOutTransition : SceneTransition
	{
		public string MoveTo { get; set; }

		protected override void apply(GameScene scene, float progress)
		{
			GameScenePopup popup = scene as GameScenePopup;
			if (popup != null)
			{
				popup.setSlide(this.MoveTo, progress);
			}
		}
	}
}
