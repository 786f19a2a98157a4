using System;
using System.Collections.Generic;
using CommonLibrary.scenes;

namespace CommonLibrary.menu
{
	/// <summary>
	/// A menu item holding several options, one current, shown as the prefix followed by the
	/// current option's label. Invoking it with LEFT or RIGHT steps to the previous or next option
	/// (wrapping round); any invocation then runs the current option's handler.
	/// </summary>
	public class MultiHandlerMenuItem : MenuItem
	{
		private readonly string prefix;

		private readonly List<MenuItem> options;

		private int current;

		public MultiHandlerMenuItem(string labelPrefix, List<MenuItem> options, bool enabled)
			: base(labelPrefix, null, enabled)
		{
			this.prefix = labelPrefix;
			this.options = options;
			this.OnInteract = this.invoke;
			this.select(0);
		}

		public int getCurrentlySelected()
		{
			return this.current;
		}

		/// <summary>
		/// Makes the option at index current, without running its handler.
		/// </summary>
		public void select(int index)
		{
			this.current = index;
			this.Label = this.prefix + this.options[index].Label;
		}

		/// <summary>
		/// The item's handler (also its OnInteract).
		/// </summary>
		public void invoke(object sender, EventArgs args)
		{
			MenuEventArgs menuArgs = args as MenuEventArgs;
			if (menuArgs != null && menuArgs.getInput() == MenuEventArgs.Input.LEFT)
			{
				this.select((this.current + this.options.Count - 1) % this.options.Count);
			}
			else if (menuArgs != null && menuArgs.getInput() == MenuEventArgs.Input.RIGHT)
			{
				this.select((this.current + 1) % this.options.Count);
			}

			EventHandler handler = this.options[this.current].OnInteract;
			if (handler != null)
			{
				handler(sender, args);
			}
		}
	}
}
