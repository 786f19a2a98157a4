// Stand-in for XNA 3.1: the Microsoft.Xna.Framework.Graphics enums the game names, with XNA's values.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>SpriteBatch blending; AlphaBlend is not premultiplied.</summary>
	public enum SpriteBlendMode
	{
		None = 0,
		AlphaBlend = 1
	}

	/// <summary>SpriteBatch ordering: Deferred draws everything at End, Immediate each sprite as it is given.</summary>
	public enum SpriteSortMode
	{
		Deferred = 0,
		Immediate = 1
	}

	/// <summary>Whether SpriteBatch restores the device state at End.</summary>
	public enum SaveStateMode
	{
		None = 0
	}

	/// <summary>Sprite mirroring.</summary>
	public enum SpriteEffects
	{
		None = 0,
		FlipHorizontally = 1
	}

	/// <summary>Pixel formats.</summary>
	public enum SurfaceFormat
	{
		Color = 1
	}

	/// <summary>Texture usage hints.</summary>
	public enum TextureUsage
	{
		None = 0
	}

	/// <summary>What happens to a render target's contents when it is set again.</summary>
	public enum RenderTargetUsage
	{
		PreserveContents = 1
	}

	/// <summary>Multisampling of the back buffer and render targets.</summary>
	public enum MultiSampleType
	{
		None = 0
	}
}
