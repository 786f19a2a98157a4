/*
 * Handler that switches on the end music of the preloaded MovementScene, plus its content reader,
 * which fills only the shared ActionHandler fields. handleEvent looks the scene up by type in
 * SceneManager's PreloadedScenes and casts it, so a MovementScene must be preloaded before the
 * event fires. The handler completes in that single call.
 */
using CommonLibrary.actionhandlers;
using CloverLibrary.Scenes;
using Microsoft.Xna.Framework;
using CommonLibrary.scenes;
using CommonLibrary;

namespace CloverLibrary.ActionHandlers
{
    public class EndMusicEnableContentReader: Microsoft.Xna.Framework.Content.ContentTypeReader<EndMusicEnable>
    {
        protected override EndMusicEnable Read(Microsoft.Xna.Framework.Content.ContentReader input, EndMusicEnable existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new EndMusicEnable();
            }
            ActionHandlerContentReader.populateInstance(input, existingInstance);
            return existingInstance;
        }
    }

    public class EndMusicEnable : ActionHandler
    {
        public EndMusicEnable() { }
        public override void update(GameTime gameTime) { }

        public override void handleEvent(object instigator, object actedUpon) {
            ((MovementScene)SceneManager.getInstance().PreloadedScenes[typeof(MovementScene)]).enableEndMusic();

            state = HandlerState.COMPLETE;
        }
    }
}
