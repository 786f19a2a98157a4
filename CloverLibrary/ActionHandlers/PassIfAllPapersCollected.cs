/*
 * Action handler that passes or fails a check on newspaper progress. It compares the number of
 * entries in the unlock progress with the number of newspapers registered as a game service, and
 * sets Done or Failed at once.
 */
using System;
using System.Collections.Generic;
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using CloverLibrary.Newspapers;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CloverLibrary.Common;

namespace CloverLibrary.ActionHandlers
{
    public class PassIfAllPapersCollected : ActionHandler
    {
        //Members.
        private int totalNewspapers = 0;

        //Constructors.
        public PassIfAllPapersCollected()
        {
            //Nothing.
        }

        //Methods.
        public override void update(GameTime gameTime)
        {
            //Nothing.
        }

        public override void handleEvent(object instigator, object actedUpon)
        {
            bool allNewspapersCollected = false;

            // The total is looked up once and cached; if the dictionary holds no newspapers the
            // cached value stays zero and is fetched again on the next event.
            if (this.totalNewspapers == 0)
            {
                this.ascertainTotalNewspapers();
            }

            int numberCollected = NewspaperUnlockProgress.getInstance().State.Progress.Count;

            // Done only when the collected count is exactly one below the total, for example 11 of
            // 12; any other count, higher or lower, sets Failed.
            allNewspapersCollected = numberCollected == this.totalNewspapers - 1;

            if (allNewspapersCollected)
            {
                state = HandlerState.Done;
            }
            else
            {
                state = HandlerState.Failed;
            }
        }

        private void ascertainTotalNewspapers()
        {
            // GetService returns null when nothing is registered under this type, so the
            // dictionary must be added to the game's services before the first event.
            Dictionary<string, Newspaper> newspapers = (Dictionary<string, Newspaper>)SceneManager.getInstance().Game.Services.GetService(typeof(Dictionary<string, Newspaper>));

            this.totalNewspapers = newspapers.Count;
        }
    }
}
