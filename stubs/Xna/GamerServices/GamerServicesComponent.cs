// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.GamerServicesComponent.
namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>Runs the gamer services; here they answer at once, so there is nothing to pump each frame.</summary>
	public class GamerServicesComponent : GameComponent
	{
		public GamerServicesComponent(Game game) : base(game)
		{
		}
	}
}
