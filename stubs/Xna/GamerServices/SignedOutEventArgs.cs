// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>The arguments of SignedInGamer.SignedOut; the gamer who left is the sender.</summary>
	public class SignedOutEventArgs : EventArgs
	{
	}
}
