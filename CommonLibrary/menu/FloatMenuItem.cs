using System;
using CommonLibrary.scenes;

namespace CommonLibrary.menu
{
	/// <summary>
	/// A menu item showing a number after its label.
	/// </summary>
	public class FloatMenuItem : MenuItem
	{
		private readonly string prefix;

		public FloatMenuItem(string label, EventHandler onInteract, bool enabled, float value)
			: base(label, onInteract, enabled)
		{
			this.prefix = label;
			this.setValue(value);
		}

		/// <summary>
		/// Shows the new value; the item is flagged for re-rendering.
		/// </summary>
		public void setValue(float value)
		{
			this.Label = this.prefix + value;
		}
	}
}
