// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Content.ContentManager.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Content
{
	/// <summary>
	/// Loads assets from text files: <c>&lt;RootDirectory&gt;/&lt;asset name&gt;.txt</c> under the program's folder,
	/// read through a <see cref="ContentReader"/>. Each asset name is read once and the same instance is
	/// returned to every caller; loads may run on several threads at once.
	/// </summary>
	public class ContentManager : IDisposable
	{
		private readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

		public ContentManager(IServiceProvider serviceProvider) : this(serviceProvider, "")
		{
		}

		public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
		{
			ServiceProvider = serviceProvider;
			RootDirectory = rootDirectory;
		}

		public string RootDirectory { get; set; }

		public IServiceProvider ServiceProvider { get; private set; }

		/// <summary>
		/// Returns the asset, reading its file (one <see cref="ContentReader.ReadObject{T}"/>) the first time.
		/// '/' and '\' both separate folders in the name.
		/// </summary>
		/// <exception cref="ContentLoadException">The asset's file does not exist.</exception>
		public T Load<T>(string assetName)
		{
			string name = assetName.Replace('\\', '/');
			object asset;
			lock (loaded)
			{
				if (loaded.TryGetValue(name, out asset))
					return (T)asset;
			}
			string file = Path.Combine(AppContext.BaseDirectory, RootDirectory.Replace('\\', '/'), name + ".txt");
			if (!File.Exists(file))
				throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.", new FileNotFoundException(null, file));
			using (StreamReader text = File.OpenText(file))
			{
				asset = new ContentReader(text, name).ReadObject<T>();
			}
			// Two threads may read the same asset at once: the first one stored is the one everybody gets.
			lock (loaded)
			{
				if (!loaded.TryAdd(name, asset))
					asset = loaded[name];
			}
			return (T)asset;
		}

		/// <summary>Disposes every asset this manager loaded and forgets them.</summary>
		public void Unload()
		{
			lock (loaded)
			{
				foreach (object asset in loaded.Values)
					(asset as IDisposable)?.Dispose();
				loaded.Clear();
			}
		}

		public void Dispose()
		{
			Unload();
		}
	}
}
