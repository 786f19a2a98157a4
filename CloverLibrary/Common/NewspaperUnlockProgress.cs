/*
 * Process-wide singleton holding the identifiers of unlocked newspapers, plus a flag that asks for
 * an unlock prompt until reportPromptShown clears it.
 */
using System;

namespace CloverLibrary.Common
{
	public sealed class NewspaperUnlockProgress
	{
		private static NewspaperUnlockProgress instance = new NewspaperUnlockProgress();
		private bool promptRequested = false;

		public static NewspaperUnlockProgress getInstance()
		{
			return NewspaperUnlockProgress.instance;
		}

		public NewspaperUnlockState State { get; set; }

		private NewspaperUnlockProgress()
		{
			this.State = new NewspaperUnlockState();
		}

		public void resetToDefault()
		{
			// Replaces the state but leaves any pending prompt request set.
			this.State = new NewspaperUnlockState();
		}
		
		public void unlockPaper(string identifier)
		{
			// A duplicate identifier is not stored twice, but it still requests the prompt.
			if (!this.State.Progress.Contains(identifier)){
				this.State.Progress.Add(identifier);
			}
			
			this.promptRequested = true;
		}

		public bool isUnlocked(string identifier)
		{
			return this.State.Progress.Contains(identifier);
		}
		
		public bool wasPromptRequested()
		{
			return this.promptRequested;
		}
		
		public void reportPromptShown()
		{
			this.promptRequested = false;
		}
	}
}
