using System.Collections.Generic;

namespace CommonLibrary.common
{
	/// <summary>
	/// Finds the game's objects by identifier (e.g. "player", "Pendant"). Objects register
	/// themselves with addObject; a later object with the same identifier replaces the earlier
	/// one, so objects rebuilt by a load are the ones found, and one without an identifier is not
	/// kept. Content loads on worker threads, so
	/// it is locked.
	/// </summary>
	public class ObjectIndex
	{
		private static readonly ObjectIndex instance = new ObjectIndex();

		private readonly Dictionary<string, IndexableObject> objects = new Dictionary<string, IndexableObject>();

		public static ObjectIndex getInstance()
		{
			return instance;
		}

		public void addObject(IndexableObject indexable)
		{
			if (indexable.Identifier == null)
			{
				return;
			}

			lock (this.objects)
			{
				this.objects[indexable.Identifier] = indexable;
			}
		}

		/// <summary>
		/// The object with that identifier, or null when there is none.
		/// </summary>
		public IndexableObject getObject(string identifier)
		{
			IndexableObject found;
			lock (this.objects)
			{
				this.objects.TryGetValue(identifier, out found);
			}

			return found;
		}

		public bool containsObject(string identifier)
		{
			lock (this.objects)
			{
				return this.objects.ContainsKey(identifier);
			}
		}
	}
}
