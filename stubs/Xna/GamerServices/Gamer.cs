// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.Gamer.
namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>A gamer profile.</summary>
	public abstract class Gamer
	{
		internal Gamer(string gamertag)
		{
			Gamertag = gamertag;
		}

		/// <summary>The signed-in gamers by pad; nobody until Guide.ShowSignIn.</summary>
		public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();

		public string Gamertag { get; private set; }
	}
}
