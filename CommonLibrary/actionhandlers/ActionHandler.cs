using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Something that happens when an actor's event fires. handleEvent starts it and sets its
	/// state; while the state is RUNNING, update is called every frame until it is final. A
	/// HandlerQueue runs a list of them. Saved with the actors through XmlSerializer.
	/// </summary>
	public abstract class ActionHandler
	{
		/// <summary>
		/// Set by handleEvent and update; read through getState.
		/// </summary>
		protected HandlerState state;

		public ActionHandler()
		{
		}

		/// <summary>
		/// True makes a list that honours Blocks wait for this handler before starting the next.
		/// </summary>
		public bool Blocks { get; set; }

		/// <summary>
		/// The handlers that run instead of the rest of the list when this one fails; may be null.
		/// </summary>
		public List<ActionHandler> OnFailure { get; set; }

		public HandlerState getState()
		{
			return state;
		}

		/// <summary>
		/// Starts the handler. instigator is the cause of the event (e.g. the player or the dropped
		/// item), actedUpon the actor that owns the list.
		/// </summary>
		public abstract void handleEvent(object instigator, object actedUpon);

		/// <summary>
		/// Called every frame while the state is RUNNING, never before handleEvent.
		/// </summary>
		public abstract void update(GameTime gameTime);
	}
}
