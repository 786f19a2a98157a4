using CommonLibrary.terrain;
using CommonLibrary.threadtasks;

namespace CloverLibrary.ThreadTasks
{
	/// <summary>
	/// Multi-threaded task to load the maps.
	/// Simple loader for loading a map that isn't loaded yet.
	/// Need to load the content in this seperate thread otherwise the game freezes.
	/// </summary>
	public class LoadMapContentTask : ObservableThreadTask
	{
		/// <summary>
		/// The map to load.
		/// </summary>
		private string mapToLoad;

		/// <summary>
		/// Initialises a new LoadMapContentTask object.
		/// </summary>
		/// <param name="mapName">The map to load</param>
		public LoadMapContentTask(string mapName)
		{
			// Only the name is stored; the map is looked up when the task runs.
			this.mapToLoad = mapName;
		}

		/// <summary>
		/// Does the task
		/// </summary>
		protected override void doTask()
		{
			base.doTask();
			// An unknown map name loads nothing, but the task still finishes so waiters are
			// released.
			if (MapManager.getInstance().getMaps().ContainsKey(this.mapToLoad))
			{
				System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
				watch.Start();
				Map map = MapManager.getInstance().getMap(this.mapToLoad);

				// Each part is loaded only if not already loaded, so running the task twice does
				// not reload content.
				if (!map.isStaticContentLoaded())
				{
					map.loadStaticContent();
				}

				if (!map.isDynamicContentLoaded())
				{
					map.loadDynamicContent();
				}
				watch.Stop();
			}

			// Set last so a caller never sees the task finished while content is still loading.
			this.finished = true;
		}
	}
}
