using Microsoft.Xna.Framework;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// A scene drawn over others at an offset from where it rests; the move transitions slide it
	/// by changing OffsetTop.
	/// </summary>
	public abstract class GameScenePopup : GameScene
	{
		protected GameScenePopup(Game game)
			: base(game)
		{
		}

		public int OffsetLeft { get; set; }

		public int OffsetTop { get; set; }

		/// <summary>
		/// Sets OffsetTop to fraction of the view height beyond the edge named ("up" or "down").
		/// </summary>
		internal void setSlide(string edge, float fraction)
		{
			float distance = this.camera.getViewableArea().Height * fraction;
			this.OffsetTop = (int)(edge == "up" ? -distance : distance);
		}
	}
}
