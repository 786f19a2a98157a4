// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Storage.StorageContainer.
using System;

namespace Microsoft.Xna.Framework.Storage
{
	/// <summary>A title's folder on a storage device; files are written straight to it, so Dispose has nothing to commit.</summary>
	public class StorageContainer : IDisposable
	{
		internal StorageContainer(string path)
		{
			Path = path;
		}

		public string Path { get; private set; }

		public void Dispose()
		{
		}
	}
}
