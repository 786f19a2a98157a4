// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute.
using System;

namespace Microsoft.Xna.Framework.Content
{
	/// <summary>Marks a member that is not written to content.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class ContentSerializerIgnoreAttribute : Attribute
	{
	}
}
