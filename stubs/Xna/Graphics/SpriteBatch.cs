// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.SpriteBatch.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Sprite batch with XNA's Begin/End rules. It queues the strings and the textures drawn, and at End (Deferred)
	/// puts them on the surface the device draws to then; anything drawn fully transparent shows nothing.
	/// </summary>
	public class SpriteBatch
	{
		private readonly GraphicsDevice device;
		private readonly List<object> queued = new List<object>();
		private bool begun;

		public SpriteBatch(GraphicsDevice graphicsDevice)
		{
			if (graphicsDevice == null)
				throw new ArgumentNullException("graphicsDevice");
			device = graphicsDevice;
		}

		public void Begin()
		{
			begin();
		}

		public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
		{
			begin();
		}

		public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix)
		{
			begin();
		}

		/// <summary>Throws InvalidOperationException when the batch is already begun.</summary>
		private void begin()
		{
			if (begun)
				throw new InvalidOperationException("Begin cannot be called again until End has been successfully called.");
			begun = true;
		}

		/// <summary>Draws what was queued; throws InvalidOperationException when the batch is not begun.</summary>
		public void End()
		{
			if (!begun)
				throw new InvalidOperationException("Begin must be called successfully before End can be called.");
			begun = false;
			foreach (object item in queued)
				device.current.add(item);
			queued.Clear();
		}

		public void Draw(Texture2D texture, Vector2 position, Color color)
		{
			queue(texture, color);
		}

		public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
		{
			queue(texture, color);
		}

		public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
		{
			queue(texture, color);
		}

		public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
		{
			queue(texture, color);
		}

		public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
		{
			queue(texture, color);
		}

		public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
		{
			queue(texture, color);
		}

		public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
		{
			queueString(spriteFont, text, color);
		}

		public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
		{
			queueString(spriteFont, text, color);
		}

		private void queueString(SpriteFont spriteFont, string text, Color color)
		{
			if (spriteFont == null)
				throw new ArgumentNullException("spriteFont");
			if (text == null)
				throw new ArgumentNullException("text");
			queue(text, color);
		}

		/// <summary>Throws InvalidOperationException outside Begin/End, and ArgumentNullException for a missing texture.</summary>
		private void queue(object item, Color color)
		{
			if (!begun)
				throw new InvalidOperationException("Begin must be called successfully before a Draw can be called.");
			if (item == null)
				throw new ArgumentNullException("texture");
			if (color.A != 0)
				queued.Add(item);
		}
	}
}
