// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GameComponentCollection.
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Game.Components: tells its game about each component added.
	/// </summary>
	public sealed class GameComponentCollection : Collection<IGameComponent>
	{
		private readonly Game game;

		internal GameComponentCollection(Game game)
		{
			this.game = game;
		}

		protected override void InsertItem(int index, IGameComponent item)
		{
			base.InsertItem(index, item);
			game.componentAdded(item);
		}
	}
}
