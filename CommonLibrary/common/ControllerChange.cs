using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CommonLibrary.common
{
	/// <summary>
	/// What the player did with the controls this frame. Each update it reads the keyboard and the
	/// pads and keeps the previous reading, so a key or button is pressed on the one frame it goes
	/// down, released on the one frame it comes up, and held while it is down. Pad buttons and
	/// sticks are those of the primary pad, the one that owns the game; PrimaryIndex (and its
	/// static twin StaticPlayerIndex) is pad One until press-start sets it.
	/// </summary>
	public class ControllerChange : GameComponent
	{
		/// <summary>
		/// A thumb stick. With it, a Left or Right direction reads the stick's X axis and an Up or
		/// Down direction its Y axis.
		/// </summary>
		public enum Sticks
		{
			LeftX
		}

		public enum StickDirections
		{
			Left,
			Right,
			Up,
			Down
		}

		/// <summary>
		/// How far a stick is pushed before it counts, when no threshold is given.
		/// </summary>
		private const float DEFAULT_THRESHOLD = 0.5f;

		private static PlayerIndex primaryIndex = PlayerIndex.One;
		private static bool primaryIndexSet;

		private ControllerState previous;
		private ControllerState latest;

		public ControllerChange(Game game)
			: base(game)
		{
			this.latest = new ControllerState();
			this.previous = this.latest;
		}

		public override void Update(GameTime gameTime)
		{
			this.previous = this.latest;
			this.latest = new ControllerState();
		}

		/// <summary>
		/// This frame's reading.
		/// </summary>
		public ControllerState getLatestState()
		{
			return this.latest;
		}

		/// <summary>
		/// The pad that owns the game. Setting it marks it as set.
		/// </summary>
		public PlayerIndex PrimaryIndex
		{
			get
			{
				return primaryIndex;
			}

			set
			{
				primaryIndex = value;
				primaryIndexSet = true;
			}
		}

		/// <summary>
		/// The same as PrimaryIndex, for code without a ControllerChange at hand.
		/// </summary>
		public static PlayerIndex StaticPlayerIndex()
		{
			return primaryIndex;
		}

		public bool isPrimaryIndexSet()
		{
			return primaryIndexSet;
		}

		/// <summary>
		/// Forgets the primary pad, so the next press-start picks it again.
		/// </summary>
		public void resetPrimaryIndex()
		{
			primaryIndex = PlayerIndex.One;
			primaryIndexSet = false;
		}

		public bool wasPressed(Keys key)
		{
			return this.latest.getKeyboard().IsKeyDown(key) && !this.previous.getKeyboard().IsKeyDown(key);
		}

		public bool wasReleased(Keys key)
		{
			return !this.latest.getKeyboard().IsKeyDown(key) && this.previous.getKeyboard().IsKeyDown(key);
		}

		public bool isHeld(Keys key)
		{
			return this.latest.getKeyboard().IsKeyDown(key);
		}

		public bool wasPressed(Buttons button)
		{
			return this.latest.getPad(primaryIndex).IsButtonDown(button) && !this.previous.getPad(primaryIndex).IsButtonDown(button);
		}

		public bool wasReleased(Buttons button)
		{
			return !this.latest.getPad(primaryIndex).IsButtonDown(button) && this.previous.getPad(primaryIndex).IsButtonDown(button);
		}

		public bool isHeld(Buttons button)
		{
			return this.latest.getPad(primaryIndex).IsButtonDown(button);
		}

		/// <summary>
		/// Whether the stick went past the default threshold in that direction this frame.
		/// </summary>
		public bool wasStickPushedInto(Sticks stick, StickDirections direction)
		{
			return this.wasStickPushedInto(stick, direction, defaultThreshold(direction));
		}

		/// <summary>
		/// Whether the stick went past the threshold this frame. The threshold's sign gives the
		/// side: past a negative one is below it, past a positive one above it.
		/// </summary>
		public bool wasStickPushedInto(Sticks stick, StickDirections direction, float threshold)
		{
			return isPast(this.latest, direction, threshold) && !isPast(this.previous, direction, threshold);
		}

		/// <summary>
		/// Whether the stick came back from past the default threshold in that direction this frame.
		/// </summary>
		public bool wasStickReleasedFrom(Sticks stick, StickDirections direction)
		{
			float threshold = defaultThreshold(direction);
			return !isPast(this.latest, direction, threshold) && isPast(this.previous, direction, threshold);
		}

		/// <summary>
		/// Left and Down are negative on a stick, Right and Up positive.
		/// </summary>
		private static float defaultThreshold(StickDirections direction)
		{
			if (direction == StickDirections.Left || direction == StickDirections.Down)
			{
				return -DEFAULT_THRESHOLD;
			}

			return DEFAULT_THRESHOLD;
		}

		private static bool isPast(ControllerState state, StickDirections direction, float threshold)
		{
			Vector2 stick = state.getPad(primaryIndex).ThumbSticks.Left;
			float value = (direction == StickDirections.Left || direction == StickDirections.Right) ? stick.X : stick.Y;
			return threshold < 0 ? value < threshold : value > threshold;
		}
	}
}
