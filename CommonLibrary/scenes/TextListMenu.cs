using System.Collections.Generic;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// An ordered list of menu items with one selected. The selection stops at either end.
	/// </summary>
	public class TextListMenu
	{
		private readonly List<MenuItem> items = new List<MenuItem>();

		private int selectedIndex;

		public void addMenuItem(MenuItem item)
		{
			this.items.Add(item);
		}

		public List<MenuItem> getMenuItems()
		{
			return this.items;
		}

		public int getSelectedIndex()
		{
			return this.selectedIndex;
		}

		public void selectNext()
		{
			if (this.selectedIndex < this.items.Count - 1)
			{
				this.selectedIndex++;
			}
		}

		public void selectPrevious()
		{
			if (this.selectedIndex > 0)
			{
				this.selectedIndex--;
			}
		}

		/// <summary>
		/// Invokes the selected item as selected.
		/// </summary>
		public void handleSelected()
		{
			this.handleSelected(new MenuEventArgs(MenuEventArgs.Input.SELECT));
		}

		/// <summary>
		/// Passes any input to the selected item's handler, unless the item is disabled or has
		/// none.
		/// </summary>
		public void handleSelected(MenuEventArgs args)
		{
			if (this.items.Count == 0)
			{
				return;
			}

			MenuItem item = this.items[this.selectedIndex];
			if (item.Enabled && item.OnInteract != null)
			{
				item.OnInteract(item, args);
			}
		}
	}
}
