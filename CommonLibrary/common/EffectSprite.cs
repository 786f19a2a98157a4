using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CommonLibrary.common
{
	/// <summary>
	/// A small moving picture of an effect (a leaf, a drop, a flame), made and reused by an effect
	/// creator. Its creator sets it up and sets Started; each update then moves it by its Velocity
	/// (per second) and plays its Animation, until the update that finds it finished (isFinished),
	/// which clears Started so the creator can reuse it after a reset.
	/// <para>
	/// Position is the top-left corner of the drawn picture: it is drawn turned by Rotation
	/// (degrees) and scaled by Scale about its Origin, from the current frame of its Animation (the
	/// whole texture when the animation has no frames), in Colour. Initialize takes the game's
	/// SpriteBatch and Camera from its services and gives an animation without frames the whole
	/// texture as its one frame.
	/// </para>
	/// </summary>
	public class EffectSprite : DrawableGameComponent
	{
		protected Color colour = Color.White;
		protected SpriteBatch spriteBatch;
		protected Camera camera;

		private Rectangle drawBounds;

		public EffectSprite(Game game)
			: base(game)
		{
			this.Scale = 1f;
			this.Animation = new Animation();
		}

		public Vector2 Position { get; set; }

		/// <summary>
		/// Pixels per second.
		/// </summary>
		public Vector2 Velocity { get; set; }

		/// <summary>
		/// Degrees.
		/// </summary>
		public float Rotation { get; set; }

		public float Scale { get; set; }

		public Vector2 Origin { get; set; }

		public Color Colour
		{
			get
			{
				return this.colour;
			}

			set
			{
				this.colour = value;
			}
		}

		public Texture2D Texture { get; set; }

		public string TextureName { get; set; }

		public bool Started { get; set; }

		public SpriteEffects SpriteEffect { get; set; }

		public Animation Animation { get; set; }

		public override void Initialize()
		{
			base.Initialize();
			this.spriteBatch = (SpriteBatch)this.Game.Services.GetService(typeof(SpriteBatch));
			this.camera = (Camera)this.Game.Services.GetService(typeof(Camera));
			if (this.Texture != null && (this.Animation.Frames == null || this.Animation.Frames.Count == 0))
			{
				this.Animation.Frames = new List<Rectangle> { new Rectangle(0, 0, this.Texture.Width, this.Texture.Height) };
			}
		}

		/// <summary>
		/// Stops the sprite if it is finished, else moves and animates it.
		/// </summary>
		public override void Update(GameTime gameTime)
		{
			if (!this.Started)
			{
				return;
			}

			if (this.isFinished())
			{
				this.Started = false;
				return;
			}

			this.Position += this.Velocity * (float)gameTime.ElapsedGameTime.TotalSeconds;
			this.Animation.update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			if (this.Started)
			{
				this.spriteBatch.Draw(this.Texture, this.Position + this.Origin * this.Scale, this.getSourceRectangle(), this.colour, MathHelper.ToRadians(this.Rotation), this.Origin, this.Scale, this.SpriteEffect, 0f);
			}
		}

		/// <summary>
		/// Whether the sprite is done, asked by Update before it moves the sprite. Never, by
		/// default.
		/// </summary>
		protected virtual bool isFinished()
		{
			return false;
		}

		/// <summary>
		/// Readies a used sprite to be set up again: its animation starts over.
		/// </summary>
		public virtual void reset()
		{
			this.Animation.resetAnimation();
		}

		/// <summary>
		/// Works out the area the sprite covers (unturned) for getDrawBounds.
		/// </summary>
		public void calculateDrawBounds()
		{
			Rectangle source = this.getSourceRectangle() ?? new Rectangle(0, 0, this.Texture.Width, this.Texture.Height);
			this.drawBounds = new Rectangle((int)this.Position.X, (int)this.Position.Y, (int)(source.Width * this.Scale), (int)(source.Height * this.Scale));
		}

		/// <summary>
		/// The area found by the last calculateDrawBounds.
		/// </summary>
		public Rectangle getDrawBounds()
		{
			return this.drawBounds;
		}

		private Rectangle? getSourceRectangle()
		{
			if (this.Animation.Frames == null || this.Animation.Frames.Count == 0)
			{
				return null;
			}

			return this.Animation.CurrentFrame;
		}
	}
}
