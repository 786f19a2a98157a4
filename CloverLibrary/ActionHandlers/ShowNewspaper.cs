/*
 * Shows a newspaper scene when its event fires and finishes once that scene has closed.
 * handleEvent creates and shows the scene, records the paper as unlocked and, by default, moves
 * the acted-upon actor into limbo. update then watches the scene; when it finishes, it may place
 * the newspaper collection in SamsHouse and show a narrator message. handleEvent must run before
 * update, which reads the scene it stores.
 */
using System.Collections.Generic;
using CloverLibrary.Dialogue;
using CloverLibrary.Scenes;
using CommonLibrary.actionhandlers;
using CommonLibrary.actors;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers {
    public class ShowNewspaper : ActionHandler {
        
        private GameScene scene;

        public string Identifier { get; set; }

        /// <summary>
        /// Optional in content, so it is false when absent, and in that case the actor is sent to
        /// limbo after reading.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool StayAfterRead { get; set; }

        /// <summary>
        /// Optional and false when absent; when true, the paper is neither unlocked nor able to
        /// trigger the collection narration.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool DoesntCountTowardsUnlock { get; set; }
        
        public ShowNewspaper() {}
        
        public override void update(GameTime gameTime) {
            // If just finished the scene.
            if((!scene.Enabled) && (!scene.Visible) && (scene.Transition != null) && (scene.Transition.Finished)) {
                state = HandlerState.Finished;
                handleFirstNewspaperCollection();
            }
        }
        
        public override void handleEvent(object instigator, object actedUpon) {
            // Request showing of newspaper scene.
            scene = new NewspaperScene(SceneManager.getInstance().Game, Identifier);
            SceneManager.getInstance().requestShow(scene);
            // Unlocking is skipped for papers that are already unlocked.
            if(!DoesntCountTowardsUnlock && !CloverLibrary.Common.NewspaperUnlockProgress.getInstance().isUnlocked(Identifier)) {
                CloverLibrary.Common.NewspaperUnlockProgress.getInstance().unlockPaper(Identifier);
            }
            
            // If not suppossed to stay after reading, limbofy!
            if(!StayAfterRead) {
                // actedUpon must be an Actor here, or the cast throws.
                MapManager.getInstance().limbofy((Actor) actedUpon);
            }
            
            state = HandlerState.Executing;
        }
        
        protected void handleFirstNewspaperCollection() {
            // If this is the first counted newspaper, place the collection and tell the player.
            if(!DoesntCountTowardsUnlock && MapManager.getInstance().isInLimbo(ObjectIndex.getInstance().getObject("Newspaper Collection"))) {
                MapManager.getInstance().unlimbofy("Newspaper Collection", "SamsHouse", new Vector2(430, -71));
                Script script = new Script();
                List<SpeechLine> lines = new List<SpeechLine>();
                lines.Add(new NarratorSpeechLine("narrator.newspaper.youvecollected"));
                lines.Add(new NarratorSpeechLine("narrator.newspaper.samshouse"));
                script.Lines = lines;
                
                ((DialogueScene) SceneManager.getInstance().PreloadedScenes[typeof(DialogueScene)]).SetScript(script);
                SceneManager.getInstance().requestShow(typeof(DialogueScene));            
            }
        }
    }
}
