// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.GamerPrivileges.
namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>What a gamer may do; without Live, buying content is not allowed.</summary>
	public class GamerPrivileges
	{
		internal GamerPrivileges()
		{
		}

		public bool AllowPurchaseContent
		{
			get { return false; }
		}
	}
}
