// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Media.MediaPlayer.
namespace Microsoft.Xna.Framework.Media
{
	/// <summary>
	/// The media player; nobody else plays music here.
	/// </summary>
	public static class MediaPlayer
	{
		/// <summary>True: the game's music is not overridden by the player's.</summary>
		public static bool GameHasControl
		{
			get { return true; }
		}
	}
}
