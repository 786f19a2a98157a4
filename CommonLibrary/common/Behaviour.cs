using System.Xml.Serialization;
using CommonLibrary.actors;
using Microsoft.Xna.Framework;

namespace CommonLibrary.common
{
	/// <summary>
	/// What moves an actor by itself each frame. The actor calls update with itself every frame,
	/// and the subclass does its work in doActualUpdate, reaching the actor through Actor. A
	/// behaviour is saved with its actor, so the engine's own behaviours are named here for
	/// XmlSerializer; the game names its own in its list of saved types.
	/// </summary>
	[XmlInclude(typeof(CommonLibrary.behaviours.Inert))]
	[XmlInclude(typeof(CommonLibrary.behaviours.AffectedByGravity))]
	[XmlInclude(typeof(CommonLibrary.behaviours.InLimbo))]
	[XmlInclude(typeof(CommonLibrary.behaviours.BouncedOff))]
	public abstract class Behaviour
	{
		/// <summary>
		/// The actor this behaviour moves, the one last updated with it.
		/// </summary>
		[XmlIgnore]
		public Actor Actor { get; set; }

		public void update(Actor actor, GameTime gameTime)
		{
			this.Actor = actor;
			this.doActualUpdate(gameTime);
		}

		protected abstract void doActualUpdate(GameTime gameTime);
	}
}
