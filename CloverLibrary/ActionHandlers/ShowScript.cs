/*
 * Action handler that shows a dialogue Script in the preloaded DialogueScene and blocks until that
 * scene reports it has finished. The script's actor name and identifier both fall back to the
 * acted-upon actor's Identifier unless content supplies them.
 */
using CommonLibrary.actionhandlers;
using CommonLibrary.scenes;
using Microsoft.Xna.Framework;
using CommonLibrary.actors;
using CloverLibrary.Scenes;
using CloverLibrary.Dialogue;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class ShowScript : ActionHandler
    {
        //Constructors.
        public ShowScript()
        {
            // Empty strings mean use the acted-upon actor; handleEvent tests for exactly this
            // value.
            this.ActorIdentifier = "";
            this.ActorName = "";
        }

        //Methods.
        public override void update(GameTime gameTime)
        {
            DialogueScene scene = (DialogueScene)SceneManager.getInstance().PreloadedScenes[typeof(DialogueScene)];

            if (scene.Finished())
            {
                this.state = HandlerState.Done;
            }
        }

        public override void handleEvent(object instigator, object actedUpon)
        {
            //Do not enter this block if an Actor name has been given as part of the Script.
            if (this.ActorName == "")
            {
                // actedUpon must be an Actor whenever either field is empty, or this cast throws.
                this.Script.ActorName = ((Actor)actedUpon).Identifier;
            }
            else
            {
                this.Script.ActorName = this.ActorName;
            }

            if (this.ActorIdentifier == "")
            {
                this.Script.ActorIdentifer = ((Actor)actedUpon).Identifier;
            }
            else
            {
                this.Script.ActorIdentifer = this.ActorIdentifier;
            }

            ((DialogueScene)SceneManager.getInstance().PreloadedScenes[typeof(DialogueScene)]).SetScript(this.Script);

            // The Script is changed in place before it reaches the scene, so it keeps the names
            // set by the most recent event.
            SceneManager.getInstance().requestShow(typeof(DialogueScene));
            // Blocking lasts until update sees the DialogueScene report Finished, at which point
            // the state becomes Done.
            this.state = HandlerState.Blocking;
        }

        //Properties.
        [ContentSerializer(Optional = true)]
        public string ActorIdentifier { get; set; }
        [ContentSerializer(Optional = true)]
        public string ActorName { get; set; }
        public Script Script { get; set; }
    }
}
