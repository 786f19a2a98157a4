/*
 * Action handler that, when its event fires, asks the SceneManager to show a QuoteScene built from
 * the player's total play time, then marks itself complete; the paired content reader creates or
 * reuses an instance and fills the common action-handler fields.
 */
using System;
using Microsoft.Xna.Framework;
using CommonLibrary.actionhandlers;
using CloverLibrary.Scenes;
using CloverLibrary.Actors;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class ShowQuoteSceneContentReader : ContentTypeReader<ShowQuoteScene>
    {
        protected override ShowQuoteScene Read(ContentReader input, ShowQuoteScene existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new ShowQuoteScene();
            }

            ActionHandlerContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }

    /// <summary>
    /// Shows the quote scene along with the player's total play time.
    /// </summary>
    public class ShowQuoteScene : ActionHandler
    {
        public ShowQuoteScene()
            : base()
        {
        }

        public override void update(GameTime gameTime)
        {

        }

        public override void handleEvent(object instigator, object actedUpon)
        {
            // The active map's player is cast to CloverPlayer to read PlayTime, which is taken as
            // milliseconds, so 90000 becomes a TimeSpan of 1.5 minutes.
            SceneManager.getInstance().requestShow(new QuoteScene(SceneManager.getInstance().Game, TimeSpan.FromMilliseconds((MapManager.getInstance().ActiveMap.Player as CloverPlayer).PlayTime)));
            state = HandlerState.COMPLETE;
        }
    }
}
