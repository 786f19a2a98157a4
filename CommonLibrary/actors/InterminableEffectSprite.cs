using Microsoft.Xna.Framework;
using CommonLibrary.common;

namespace CommonLibrary.actors
{
	/// <summary>
	/// An effect sprite that never finishes: it keeps looping its animation until its creator is
	/// gone, as a flame does.
	/// </summary>
	public class InterminableEffectSprite : EffectSprite
	{
		public InterminableEffectSprite(Game game) : base(game)
		{
		}
	}
}
