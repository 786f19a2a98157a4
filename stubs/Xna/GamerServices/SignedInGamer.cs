// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.SignedInGamer.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>A signed-in gamer, with a local profile only: never on Live, and so not allowed to buy.</summary>
	public class SignedInGamer : Gamer
	{
		private static readonly GamerPrivileges localPrivileges = new GamerPrivileges();

		internal SignedInGamer(string gamertag) : base(gamertag)
		{
		}

		/// <summary>Raised when a gamer signs out (the input line <c>signout</c>).</summary>
		public static event EventHandler<SignedOutEventArgs> SignedOut;

		public bool IsSignedInToLive
		{
			get { return false; }
		}

		public GamerPrivileges Privileges
		{
			get { return localPrivileges; }
		}

		/// <summary>Signs pad One's gamer out, if there is one, and raises <see cref="SignedOut"/>.</summary>
		internal static void signOut()
		{
			SignedInGamer gamer = SignedInGamers[PlayerIndex.One];
			if (gamer == null)
				return;
			SignedInGamers[PlayerIndex.One] = null;
			SignedOut?.Invoke(gamer, new SignedOutEventArgs());
		}
	}
}
