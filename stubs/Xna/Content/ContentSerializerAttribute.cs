// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Content.ContentSerializerAttribute.
using System;

namespace Microsoft.Xna.Framework.Content
{
	/// <summary>Marks how a member is written to content; the text content here only carries it.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class ContentSerializerAttribute : Attribute
	{
		/// <summary>Whether the member may be missing from the content.</summary>
		public bool Optional { get; set; }
	}
}
