/*
 * A process-wide singleton that records which art entries are unlocked and whether an unlock
 * prompt is pending. unlockAsset sets the entry's flag and requests a prompt. A caller checks
 * wasPromptRequested and, after showing the prompt, calls reportPromptShown. That call clears the
 * request and, in trial mode, shows a dialogue scene with the one-line narrator upsell script.
 */
namespace CloverLibrary.Common
{
    using System.Collections.Generic;
    using CloverLibrary.Actors;
    using CloverLibrary.Dialogue;
    using CloverLibrary.Scenes;
    using Microsoft.Xna.Framework.GamerServices;

    public sealed class ArtUnlockProgress
    {
        private const string buyText = "ui.gallery.upsell";

        private bool promptRequested = false;
        /// <summary>
        /// The instance is created by the static initialiser, before first use.
        /// </summary>
        private static ArtUnlockProgress instance = new ArtUnlockProgress();
        private ArtUnlockState state;

        // we need a buy line down here.
        private Script buyScript = new Script();
        private SpeechLine buyLine = new NarratorSpeechLine(buyText);
        private List<SpeechLine> buyLines = new List<SpeechLine>();

        private ArtUnlockProgress()
        {
            state = new ArtUnlockState();
            // The one-line script is built once here and reused each time the upsell dialogue is
            // shown.
            buyLines.Add(this.buyLine);
            this.buyScript.Lines = this.buyLines;
        }

        public void resetToDefault()
        {
            // Only the unlock state is replaced; a pending prompt request stays set.
            state = new ArtUnlockState();
        }

        public void unlockAsset(int index)
        {
            State.Progress[index] = true;
            this.promptRequested = true;
        }

        public bool isUnlocked(int index)
        {
            return State.Progress[index];
        }

        public bool wasPromptRequested()
        {
            return this.promptRequested;
        }

        public void reportPromptShown()
        {
            this.promptRequested = false;
            // Guide.IsTrialMode comes from XNA GamerServices. The upsell is shown only in the
            // trial version.
            if (Guide.IsTrialMode)
            {
                DialogueScene scene = new DialogueScene(CommonLibrary.scenes.SceneManager.getInstance().Game);
                scene.SetScript(this.buyScript);
                CommonLibrary.scenes.SceneManager.getInstance().requestShow(scene);
            }
        }

        /**
         * GETTERS & SETTERS
         */
        public static ArtUnlockProgress getInstance()
        {
            return instance;
        }

        public ArtUnlockState State
        {
            get { return this.state; }
            set { this.state = value; }
        }
    }
}
