// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GameComponent.
namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Part of a game that the game updates each tick while Enabled, lowest UpdateOrder first.
	/// </summary>
	public class GameComponent : IGameComponent
	{
		public GameComponent(Game game)
		{
			Game = game;
			Enabled = true;
		}

		public Game Game { get; private set; }

		/// <summary>Whether the game calls Update.</summary>
		public bool Enabled { get; set; }

		/// <summary>Components update in this order, ties in the order they were added.</summary>
		public int UpdateOrder { get; set; }

		public virtual void Initialize()
		{
		}

		public virtual void Update(GameTime gameTime)
		{
		}
	}
}
