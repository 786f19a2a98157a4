using CommonLibrary.actors;
using CommonLibrary.common;

namespace CommonLibrary.terrain
{
	/// <summary>
	/// An actor the player can pick up into the bag and drop again. Lying on a map it is one of the map's
	/// items; held, it leaves the map. Its shown name is the translation "ui.item." + Identifier.
	/// </summary>
	public class Collectable : Actor
	{
		public Collectable() : base()
		{
		}

		/// <summary>
		/// The cue played when the item is picked up; empty for none.
		/// </summary>
		public string PickupSound { get; set; }

		/// <summary>
		/// The cue played when the item is dropped; empty for none.
		/// </summary>
		public string DropSound { get; set; }

		/// <summary>
		/// The item's name in the current language.
		/// </summary>
		public string getName()
		{
			return TranslationManager.CurrentTranslation().Translations["ui.item." + this.Identifier];
		}

		/// <summary>
		/// Called once the item has left the bag for the map; plays the drop sound.
		/// </summary>
		public virtual void onBeenDropped(Actor player)
		{
			this.playDropSound();
		}

		public virtual void playDropSound()
		{
			playCue(this.DropSound);
		}

		public void playPickupSound()
		{
			playCue(this.PickupSound);
		}

		private static void playCue(string cueName)
		{
			if (!string.IsNullOrEmpty(cueName))
			{
				XACTSoundManager.getInstance().PlayCue(cueName, 100f);
			}
		}
	}
}
