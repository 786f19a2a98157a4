// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GameServiceContainer.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The game's services by type.
	/// </summary>
	public class GameServiceContainer : IServiceProvider
	{
		private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		/// <summary>Throws ArgumentException when the type already has a service.</summary>
		public void AddService(Type serviceType, object provider)
		{
			services.Add(serviceType, provider);
		}

		/// <summary>The service of that type, or null.</summary>
		public object GetService(Type serviceType)
		{
			object provider;
			services.TryGetValue(serviceType, out provider);
			return provider;
		}
	}
}
