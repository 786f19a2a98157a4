using System.Collections.Generic;
using CommonLibrary.actors;

namespace CommonLibrary.terrain
{
	/// <summary>
	/// The part of a map that changes in play and goes into saves: the actors on it. Every map has one
	/// from the start (empty until its dynamic content is loaded), and a loaded save replaces it.
	/// </summary>
	public class MapState
	{
		public MapState()
		{
			this.Characters = new List<AbstractNonPlayerCharacter>();
			this.EffectCreators = new List<SpotEffectCreator>();
			this.Features = new List<TerrainFeature>();
			this.Items = new List<Collectable>();
		}

		/// <summary>
		/// The name of the map this state belongs to.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// True once the map's content lists have been read into this state. A state saved from a map that
		/// was never visited is false, so the map still reads its content when first visited after a load.
		/// </summary>
		public bool ContentLoaded { get; set; }

		public List<AbstractNonPlayerCharacter> Characters { get; set; }

		public List<SpotEffectCreator> EffectCreators { get; set; }

		public List<TerrainFeature> Features { get; set; }

		public List<Collectable> Items { get; set; }
	}
}
