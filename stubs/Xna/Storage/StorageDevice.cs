// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Storage.StorageDevice.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
	/// <summary>
	/// The storage device: a folder, named by the environment variable XNA_STORAGE (by default
	/// <c>Storage</c> in the program's folder), made when the device is chosen. Removing the folder
	/// unplugs the device.
	/// </summary>
	public class StorageDevice
	{
		private readonly string folder;

		internal StorageDevice()
		{
			string named = Environment.GetEnvironmentVariable("XNA_STORAGE");
			folder = Directory.CreateDirectory(string.IsNullOrEmpty(named) ? Path.Combine(AppContext.BaseDirectory, "Storage") : named).FullName;
		}

		/// <summary>Whether the device's folder still exists.</summary>
		public bool IsConnected
		{
			get { return Directory.Exists(folder); }
		}

		/// <summary>Opens the title's container: a subfolder of the device, made if need be.</summary>
		/// <exception cref="InvalidOperationException">The device is not connected.</exception>
		public StorageContainer OpenContainer(string titleName)
		{
			if (!IsConnected)
				throw new InvalidOperationException("The storage device is not connected.");
			return new StorageContainer(Directory.CreateDirectory(Path.Combine(folder, titleName)).FullName);
		}
	}
}
