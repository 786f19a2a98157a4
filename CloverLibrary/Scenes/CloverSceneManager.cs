using CommonLibrary.scenes;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using CommonLibrary;
using CommonLibrary.common;
namespace CloverLibrary.Scenes
{
    /// <summary>
    ///   Handles multiple game scenes, coordinating when they should be
    /// initialized, updated, and drawn.
    /// </summary>
    public class CloverSceneManager : SceneManager
    {
        //Paper must be handled separately because it occludes what's below it
        protected GameScene paperScene;
        //Each frame scenes are split different lists and iterated over
        protected List<GameScene> belowPaperScenes = new List<GameScene>();
        /// <summary>
        /// Lists are rebuilt by SplitScenes each frame, so whatever they held before a Draw call is
        /// discarded.
        /// </summary>
        protected List<GameScene> abovePaperScenes = new List<GameScene>();

        /// <summary>
        /// Lazily creates the shared instance; if a base SceneManager was created first, that one
        /// is returned instead.
        /// </summary>
        public static new SceneManager getInstance() {
            if(instance == null) {
                instance = new CloverSceneManager();
            }
            return instance;
        }

        /// <summary>
        ///   Iterates over all the Scenes and Draw()'s them into the current
        /// RenderContext.
        /// </summary>
        /// <param name="gameTime">
        ///   A <see cref="GameTime"/> object that encapsulates information about
        /// time when the scene manager Draw()'s itself.
        /// </param>
        public override void Draw(GameTime gameTime) {
            // Splitting happens before drawing so scenes whose visibility changed since the last
            // frame land in the right layer.
            SplitScenes();
            //Draw the scenes that the player can pass behind
            if(belowPaperScenes.Count > 0) {
                DrawBelowPaper(gameTime);
            }
            // Paper is drawn after everything below it so it covers those scenes; it is drawn
            // every frame, so it must have been set through setPaperScene first.
            DrawPaper(gameTime);
            DrawAbovePaper(gameTime);
        }

        //These lists are regenerated every frame.
        private void SplitScenes() {
            belowPaperScenes.Clear();
            abovePaperScenes.Clear();
            for(int ii = 0; ii < scenes.Count; ii++) {
                // Hidden scenes go in neither list and are skipped for the frame.
                if(scenes[ii].isVisible() && !(scenes[ii] is DrawAbovePaper)) {
                    belowPaperScenes.Add(scenes[ii]);
                }
                else if(scenes[ii].isVisible() && scenes[ii] is DrawAbovePaper) {
                    abovePaperScenes.Add(scenes[ii]);
                }
            }
        }

        protected void DrawBelowPaper(GameTime gameTime) {
            for(int ii = 0; ii < belowPaperScenes.Count; ii++) {
                belowPaperScenes[ii].Draw(gameTime);
            }
        }

        private void DrawPaper(GameTime gameTime) {
            paperScene.Draw(gameTime);
        }

        protected void DrawAbovePaper(GameTime gameTime) {
            for(int ii = 0; ii < abovePaperScenes.Count; ii++) {
                abovePaperScenes[ii].Draw(gameTime);
            }
        }

        /// <summary>
        /// Initializes the paper scene on assignment, since it is not in the managed scene list.
        /// </summary>
        public void setPaperScene(GameScene value) {
            paperScene = value;
            paperScene.Initialize();
        }
    }
}
