using System;
using Microsoft.Xna.Framework;
using CommonLibrary.scenes;
using CommonLibrary.common;

namespace CloverLibrary.Scenes
{
    /// <summary>
    /// Confirmation that picks the negate action by itself when its time runs out. The prompt shows
    /// the remaining whole seconds.
    /// </summary>
    public class TimedCloverConfirmationScene : CloverConfirmationScene
    {
        /// <summary>
        /// Number of milliseconds to keep the scene alive for
        /// </summary>
        public int TimeoutAfter
        {
            get;
            set;
        }

        /// <summary>
        /// Original prompt
        /// </summary>
        private string promptWithoutTime;

        /// <summary>
        /// Clock
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game">Game</param>
        /// <param name="thePrompt">Prompt to display</param>
        /// <param name="onAffirmHandler">Event handler to attach to the game scene, for when the affirm button is pressed</param>
        /// <param name="onNegateHandler">Event handler to attach to the game scene, for when the negate button is pressed</param>
        public TimedCloverConfirmationScene(Game game, string thePrompt, EventHandler onAffirmHandler, EventHandler onNegateHandler, int timeoutAfter) : base(game, thePrompt, onAffirmHandler, onNegateHandler)
        {
            this.TimeoutAfter = timeoutAfter;
            this.promptWithoutTime = thePrompt;
            // The timer receives the duration now as a copied int. Changing TimeoutAfter later
            // alters only the displayed count, not when the timer ends.
            this.timer = new Timer(this.TimeoutAfter, this.doOnUpdate, this.doAfterFinished, game);
            this.addComponent(this.timer);
        }

        /// <summary>
        /// On update
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="args">Timer arguments</param>
        public void doOnUpdate(object sender, EventArgs args)
        {
            // The whole seconds not yet passed. For example, 10000 ms at 45% remaining shows 5,
            // and 2500 ms counts down from 3.
            int amountLeft = (int)Math.Ceiling(this.timer.PercentCompleteInverse() * (this.TimeoutAfter / 1000f));
            // The prompt is rebuilt from the stored original each tick, so the counter replaces
            // the old one instead of stacking.
            this.prompt = this.promptWithoutTime + " (" + amountLeft + ")";

            this.updateText();
        }

        /// <summary>
        /// Do after update finished
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="args">Timer arguments</param>
        public void doAfterFinished(object sender, EventArgs args)
        {
            // The timer is stopped before invoking negate, so a timeout fires the negate handler
            // once, as a decline.
            this.timer.Stop();
            this.attemptNegateInvoke();
        }

        /// <summary>
        /// Do before showing
        /// </summary>
        protected override void doBeforeShow()
        {
            base.doBeforeShow();
            // The timer is reset and restarted on every show, so each display gets the full
            // timeout.
            this.timer.Reset();
            this.timer.Start();
        }
    }
}
