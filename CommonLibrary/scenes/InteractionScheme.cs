using CommonLibrary.common;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// Turns a scene's input into actions through a control scheme, which may change between
	/// frames (update passes the current one).
	/// </summary>
	public abstract class InteractionScheme
	{
		protected InteractionScheme(ControlScheme scheme)
		{
			this.CurrentControlScheme = scheme;
		}

		protected ControlScheme CurrentControlScheme { get; private set; }

		/// <summary>
		/// Takes the scheme to read input through, then handles this frame's input.
		/// </summary>
		public void update(ControlScheme scheme, ControllerChange controllers)
		{
			this.CurrentControlScheme = scheme;
			this.handleInteractions(controllers);
		}

		public abstract void handleInteractions(ControllerChange controllers);
	}
}
