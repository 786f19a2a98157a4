// Stand-in for XNA 3.1: Microsoft.Xna.Framework.IGameComponent.
namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Anything that can sit in Game.Components.
	/// </summary>
	public interface IGameComponent
	{
		void Initialize();
	}
}
