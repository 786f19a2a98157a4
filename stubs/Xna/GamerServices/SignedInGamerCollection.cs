// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.SignedInGamerCollection.
namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>The gamer signed in on each pad, or null.</summary>
	public class SignedInGamerCollection
	{
		private readonly SignedInGamer[] gamers = new SignedInGamer[4];

		internal SignedInGamerCollection()
		{
		}

		public SignedInGamer this[PlayerIndex index]
		{
			get { return gamers[(int)index]; }
			internal set { gamers[(int)index] = value; }
		}
	}
}
