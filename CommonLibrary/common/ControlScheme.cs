using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CommonLibrary.common
{
	/// <summary>
	/// Which controls mean what, for one kind of controller: each action is asked of the frame's
	/// ControllerChange. The preferred scheme is the one the player chose at press-start; there is
	/// none until then.
	/// </summary>
	public abstract class ControlScheme
	{
		private static ControlScheme preferredScheme;

		protected ControlScheme(Game theGame)
		{
			this.Game = theGame;
		}

		protected Game Game { get; private set; }

		/// <summary>
		/// The scheme the player chose, or null before one is chosen.
		/// </summary>
		public static ControlScheme getPreferredScheme()
		{
			return preferredScheme;
		}

		public static void setPreferredScheme(ControlScheme scheme)
		{
			preferredScheme = scheme;
		}

		/// <summary>
		/// Loads the button images.
		/// </summary>
		public abstract void LoadContent();

		/// <summary>
		/// The image of the affirm control.
		/// </summary>
		public abstract Texture2D getAffirm();

		/// <summary>
		/// The image of the negate control.
		/// </summary>
		public abstract Texture2D getNegate();

		public abstract bool affirm(ControllerChange controllers);

		public abstract bool negate(ControllerChange controllers);

		public abstract bool menuUp(ControllerChange controllers);

		public abstract bool menuDown(ControllerChange controllers);

		public abstract bool menuLeft(ControllerChange controllers);

		public abstract bool menuRight(ControllerChange controllers);

		/// <summary>
		/// The Instigated actions begin a movement and the Terminated ones end it.
		/// </summary>
		public abstract bool leftInstigated(ControllerChange controllers);

		public abstract bool rightInstigated(ControllerChange controllers);

		public abstract bool upInstigated(ControllerChange controllers);

		public abstract bool downInstigated(ControllerChange controllers);

		public abstract bool leftTerminated(ControllerChange controllers);

		public abstract bool rightTerminated(ControllerChange controllers);

		public abstract bool upTerminated(ControllerChange controllers);

		public abstract bool downTerminated(ControllerChange controllers);

		/// <summary>
		/// How hard the player pushes sideways, from -1 (left) to 1 (right).
		/// </summary>
		public abstract float getHorizontalMagnitude(ControllerChange controllers);

		/// <summary>
		/// The menu actions asked for one player. ControllerChange reads the primary pad only, so
		/// by default these are the same as the actions without a player.
		/// </summary>
		public virtual bool affirm(ControllerChange controllers, PlayerIndex player)
		{
			return this.affirm(controllers);
		}

		public virtual bool negate(ControllerChange controllers, PlayerIndex player)
		{
			return this.negate(controllers);
		}

		public virtual bool menuUp(ControllerChange controllers, PlayerIndex player)
		{
			return this.menuUp(controllers);
		}

		public virtual bool menuDown(ControllerChange controllers, PlayerIndex player)
		{
			return this.menuDown(controllers);
		}

		public virtual bool menuLeft(ControllerChange controllers, PlayerIndex player)
		{
			return this.menuLeft(controllers);
		}

		public virtual bool menuRight(ControllerChange controllers, PlayerIndex player)
		{
			return this.menuRight(controllers);
		}
	}
}
