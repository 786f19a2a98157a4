using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using CommonLibrary.common;

namespace CloverLibrary.ActionHandlers
{
	/// <summary>
	/// Reads in Unlimbofy data.
	/// </summary>
	public class UnlimbofyContentReader : ContentTypeReader<Unlimbofy>
	{
		/// <summary>
		/// Reads an Unlimbofy handler from the content stream.
		/// </summary>
		/// <param name="input">stream of data from editor</param>
		/// <param name="existingInstance">The instance to read into</param>
		/// <returns>The populated Unlimbofy handler</returns>
		protected override Unlimbofy Read (ContentReader input, Unlimbofy existingInstance)
		{
			// A new handler is made when the content pipeline passes no instance to read into.
			if (existingInstance == null)
			{
				existingInstance = new Unlimbofy();
			}
			// The base handler fields come first in the stream, then identifier, map name and
			// position in that order.
			ActionHandlerContentReader.populateInstance(input, existingInstance);

			existingInstance.Identifier	= input.ReadString();
			existingInstance.MapName	= input.ReadString();
			existingInstance.Position	= input.ReadVector2();

			return existingInstance;
		}
	}

	/// <summary>
	/// Action handler to bring an entity back out of limbo,
	/// optionally onto a given map at a given position.
	/// </summary>
	public class Unlimbofy : ActionHandler
	{
		/// The unique identifier of the entity
		private string identifier;

		/// The map to move to
		private string mapName;

		/// Position to move limbo entity to
		private Vector2 position;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Unlimbofy()
		{
			// Empty strings mean no target map, which makes handleEvent use the plain unlimbofy
			// call.
			this.identifier = "";
			this.mapName = "";
		}


		/// <summary>
		/// Updates. Nothing to do here.
		/// </summary>
		/// <param name="gameTime">The game time</param>
		public override void update(GameTime gameTime)
		{
		}

		/// <summary>
		/// Handle it when one of the events we've subscribed to happens.
		/// Brings the entity out of limbo.
		/// </summary>
		/// <param name="instigator">The object the triggered this event (e.g. the window)</param>
		/// <param name="actedUpon">The object being acted upon (e.g. the Player). This is where to find the player object.</param>
		public override void handleEvent(object instigator, object actedUpon)
		{
			// Both a non-empty map name and a non-zero position are needed to place the entity;
			// anything else calls the one-argument overload.
			if (this.MapName != null && this.MapName != "" && this.Position != Vector2.Zero)
			{
				MapManager.getInstance().unlimbofy(this.Identifier, this.MapName, this.Position);
			}
			else
			{
				MapManager.getInstance().unlimbofy(this.Identifier);
			}
			// The handler finishes on the same event, so update never has work to do.
			this.state = HandlerState.Finished;
		}

		/// <summary>
		/// Gets or sets the identifier for the limbo entity.
		/// </summary>
		public string Identifier
		{
			get
			{
				return this.identifier;
			}

			set
			{
				this.identifier = value;
			}
		}

		/// <summary>
		/// Gets or sets the map name.
		/// </summary>
		[ContentSerializer(Optional=true)]
		public string MapName
		{
			get
			{
				return this.mapName;
			}

			set
			{
				this.mapName = value;
			}
		}

		/// <summary>
		/// Gets or sets the position.
		/// </summary>
		[ContentSerializer(Optional=true)]
		public Vector2 Position
		{
			get
			{
				return this.position;
			}

			set
			{
				this.position = value;
			}
		}
	}
}
