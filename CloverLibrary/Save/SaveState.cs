namespace CloverLibrary.Save
{
    using System.Collections.Generic;
    using CloverLibrary.Actors;
    using CloverLibrary.Common;
    using CommonLibrary.actors;
    using CommonLibrary.terrain;

    /// <summary>
    /// Everything written to a saved game: the active map, per-map states, limbo actors, the player
    /// and newspaper unlocks.
    /// </summary>
    public class SaveState
    {
        private List<MapState> mapStates;

        /// <summary>
        ///     Initialiser
        /// </summary>
        public SaveState()
        {
            // Only MapStates is set up empty; Limbo, Player and the unlock state stay null until
            // assigned.
            this.MapStates = new List<MapState>();
        }

        /// <summary>
        ///     Gets or sets name of the active map.
        /// </summary>
        public string ActiveMapName { get; set; }

        /// <summary>
        ///     Gets or sets actors that have been sent to limbo.
        /// </summary>
        public List<Actor> Limbo { get; set; }

        /// <summary>
        ///     Gets or sets states of MapObjects.
        /// </summary>
        public List<MapState> MapStates
        {
            get { return this.mapStates; }
            // Null is ignored, so MapStates is never null after construction.
            set
            {
                if (value != null)
                {
                    this.mapStates = value;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the CloverPlayer.
        /// </summary>
        public CloverPlayer Player { get; set; }

        /// <summary>
        ///     Gets or sets the newspaper unlock state.
        /// </summary>
        public NewspaperUnlockState NewsPaperUnlockState { get; set; }
    }
}
