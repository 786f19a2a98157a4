using System;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// Tells a menu item's handler which input invoked it.
	/// </summary>
	public class MenuEventArgs : EventArgs
	{
		/// <summary>
		/// The inputs a menu passes on. Enter, West and East are other names for SELECT, LEFT and
		/// RIGHT.
		/// </summary>
		public enum Input
		{
			SELECT,
			LEFT,
			RIGHT,
			Enter = SELECT,
			West = LEFT,
			East = RIGHT
		}

		private readonly Input input;

		public MenuEventArgs(Input input)
		{
			this.input = input;
		}

		public Input getInput()
		{
			return this.input;
		}
	}
}
