// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Content.ContentLoadException.
using System;

namespace Microsoft.Xna.Framework.Content
{
	/// <summary>Thrown when an asset cannot be found or has no reader for its type.</summary>
	public class ContentLoadException : Exception
	{
		public ContentLoadException(string message) : base(message)
		{
		}

		public ContentLoadException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
