using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.behaviours
{
	/// <summary>
	/// Reads an AffectedByGravity behaviour, which has no fields.
	/// </summary>
	public class AffectedByGravityContentReader : ContentTypeReader<AffectedByGravity>
	{
		protected override AffectedByGravity Read(ContentReader input, AffectedByGravity existingInstance)
		{
			return existingInstance ?? new AffectedByGravity();
		}
	}
}
