/*
 * Draws one sketch texture that fades in and out over a ten-second cycle while slowly rotating and
 * growing about its centre. A caller places and restarts it with reset, then polls isStarted and
 * isFinished. Update advances the elapsed time and recomputes fade, scale and rotation. Draw
 * paints into the SpriteBatch taken from the game services without calling Begin, so it must run
 * between that batch's Begin and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.scenes;
using CommonLibrary.common;

namespace CloverLibrary.Scenes
{
    public class FadingSketch : DrawableGameComponent
    {

		public const double DURATION = 10000.0; // In ms

		private double elapsedTime;
		private float fade;

		private float rotation;
		private float scale;

		/* Boundaries */
		private Vector2 position;
		private Vector2 centre;

		/* Images */
		private Texture2D texture;
		private string textureName;

		private Camera camera;
		private SpriteBatch spriteBatch;
		private Color fadeColour;

        /// <summary>
        /// Finished?
        /// </summary>
        private bool finished;
        private bool started;

        public const float MAX_SCALE = 1.5f;
        public const float MIN_SCALE = 0.5f;

        public const float ROTATE_DEGREES_PER_SECOND = 2.5f;

		public FadingSketch(Game game) : base(game)
		{
			this.elapsedTime = 0.0;
			this.fade = 0.0f;

			// Alpha starts at 0, so the sketch is invisible until Update raises the fade.
			this.fadeColour = new Color(1.0f, 1.0f, 1.0f, this.fade);
            this.finished = false;
            this.started = false;
		}

		public FadingSketch(Game game, string theTextureName): base(game)
		{
            this.textureName = theTextureName;
			this.elapsedTime = 0.0;
			this.fade = 0.0f;

			this.fadeColour = new Color(1.0f, 1.0f, 1.0f, this.fade);
            this.finished = false;
            this.started = false;
		}

		public override void Initialize()
		{
			base.Initialize();

            /* Get a reference to the camera */
            camera = (Camera) this.Game.Services.GetService(typeof(Camera));

			spriteBatch = (SpriteBatch)this.Game.Services.GetService(typeof(SpriteBatch));
		}

		protected override void LoadContent()
		{
			texture = this.Game.Content.Load<Texture2D>(@"graphics/sketches/" + textureName);

			// Used as the draw origin, so rotation and scale pivot about the middle of the
			// texture.
			centre = new Vector2(texture.Width / 2, texture.Height / 2);
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			elapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;
			this.updateFade();
			this.updateScale();
			this.updateRotation(gameTime);

            // Becomes true once elapsed time reaches DURATION; only reset clears it again.
            this.finished = (elapsedTime >= DURATION);
		}

		public override void Draw(GameTime gameTime)
		{
            spriteBatch.Draw(texture, this.position, null, this.fadeColour, this.rotation, this.centre, this.scale, SpriteEffects.None, 0.0f);
		}

        public bool isFinished()
        {
            return this.finished;
        }

        public bool isStarted()
        {
            return this.started;
        }

        /// <summary>
        /// The only place started becomes true; startScale holds only until the next Update, which
        /// recomputes scale from elapsed time.
        /// </summary>
        public void reset(Vector2 newPosition, float startRotation, float startScale)
        {
            this.elapsedTime = 0.0;
            this.finished = false;
            this.started = true;
            this.position = newPosition;
            this.rotation = startRotation;
            this.scale = startScale;
        }

        private void updateRotation(GameTime gameTime)
        {
            // Turns 2.5 degrees per second of game time, so a 1/60-second frame adds about 0.042
            // degrees.
            this.rotation += MathHelper.ToRadians((float)(gameTime.ElapsedGameTime.TotalSeconds * ROTATE_DEGREES_PER_SECOND));
        }

        private void updateScale()
        {
            float distance = (float)(this.elapsedTime / DURATION);
            // Linear growth from MIN_SCALE to MAX_SCALE: at 2500 ms the fraction is 0.25, giving
            // 0.5 + 0.25 × 1.0 = 0.75.
            this.scale = MIN_SCALE + (distance * (MAX_SCALE - MIN_SCALE));
        }

		private void updateFade()
		{
            // Triangular fade: it rises to full at 5000 ms and falls back to 0 at 10000 ms, so
            // 2500 ms and 7500 ms both give 0.5.
            if (elapsedTime <= (DURATION / 2))
            {
                fade = (float)(elapsedTime / (DURATION / 2));
            }
			else
            {
                float secondHalf = (float)(elapsedTime - (DURATION / 2));
                fade = (float)(((DURATION / 2) - secondHalf) / (DURATION / 2));
            }

			fadeColour.A = (byte)(255.0f * fade);
        }
    }
}
