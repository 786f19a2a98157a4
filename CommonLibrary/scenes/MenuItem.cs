using System;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// One entry of a TextListMenu: a label and the handler the menu invokes when the entry is
	/// selected. A disabled entry is shown but never invoked.
	/// </summary>
	public class MenuItem
	{
		private string label;

		public MenuItem(string label, EventHandler onInteract)
			: this(label, onInteract, true)
		{
		}

		public MenuItem(string label, EventHandler onInteract, bool enabled)
		{
			this.Label = label;
			this.OnInteract = onInteract;
			this.Enabled = enabled;
		}

		/// <summary>
		/// The text shown. Setting it flags the item as changed.
		/// </summary>
		public string Label
		{
			get
			{
				return this.label;
			}

			protected set
			{
				this.label = value;
				this.ChangedSinceLastRender = true;
			}
		}

		public bool Enabled { get; private set; }

		/// <summary>
		/// True until whoever draws the item has rendered its current label.
		/// </summary>
		public bool ChangedSinceLastRender { get; set; }

		/// <summary>
		/// The handler, invoked with a MenuEventArgs; may be null.
		/// </summary>
		public EventHandler OnInteract { get; protected set; }
	}
}
