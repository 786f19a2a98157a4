using System;
using CommonLibrary.scenes;

namespace CommonLibrary.menu
{
	/// <summary>
	/// A menu item showing an on/off value after its label.
	/// </summary>
	public class BoolMenuItem : MenuItem
	{
		private readonly string prefix;

		public BoolMenuItem(string label, EventHandler onInteract, bool enabled, bool value)
			: base(label, onInteract, enabled)
		{
			this.prefix = label;
			this.setValue(value);
		}

		/// <summary>
		/// Shows the new value; the item is flagged for re-rendering.
		/// </summary>
		public void setValue(bool value)
		{
			this.Label = this.prefix + (value ? "On" : "Off");
		}
	}
}
