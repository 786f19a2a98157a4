using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.common;
using CommonLibrary.scenes;
using Microsoft.Xna.Framework.Input;

namespace CloverLibrary.Scenes
{
    /// <summary>
    /// Base scene that shows a background of paper.
    /// </summary>
    public class PaperScene : GameScene
    {
        /// <summary>
        /// Background
        /// </summary>
        protected Texture2D paper;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game">Game</param>
        public PaperScene(Game game) : base(game)
        {

        }

        /// <summary>
        /// Load content
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            paper = this.getContentManager().Load<Texture2D>(@"graphics/ui/Rice Paper Test");
        }
        
        /// <summary>
        /// Draw background
        /// </summary>
        /// <param name="gameTime">Game time</param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Draw background here
            this.getSpriteBatch().End();
            // Assumes base.Draw left the batch begun, since End throws otherwise. The paper is
            // drawn at screen origin under the scale matrix only.
            this.getSpriteBatch().Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, camera.getScaleMatrix());
            this.getSpriteBatch().Draw(paper, Vector2.Zero, Color.White);
            this.getSpriteBatch().End();
            // The batch is reopened with the camera matrix, so anything a subclass draws after
            // base.Draw uses world coordinates.
            this.getSpriteBatch().Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, camera.getMatrix());
        }
        
        /// <summary>
        /// Do before hide
        /// </summary>
        protected override void doBeforeHide()
        {
            
        }

        /// <summary>
        /// Do before show
        /// </summary>
        protected override void doBeforeShow()
        {
            
        }

        /// <summary>
        /// Handle controller input
        /// </summary>
        /// <param name="controllers">Controller changes</param>
        public override void handleInput(ControllerChange controllers)
        {
        }
    }
}
