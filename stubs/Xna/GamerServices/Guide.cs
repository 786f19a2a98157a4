// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.Guide.
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>
	/// The Guide, never shown: the storage selector picks the one device at once, sign-in signs in pad
	/// One's gamer at once (unless the input line <c>cancel storage</c> or <c>cancel signin</c> has the player
	/// close that pane first), and there is no marketplace to buy from. The game is unpaid: it is in trial
	/// mode until SimulateTrialMode is set false.
	/// </summary>
	public static class Guide
	{
		public static bool SimulateTrialMode { get; set; } = true;

		/// <summary>Whether the player closes the next sign-in, or the next storage selector, without choosing.</summary>
		internal static bool cancelSignIn, cancelStorage;

		public static bool IsTrialMode
		{
			get { return SimulateTrialMode; }
		}

		public static bool IsVisible
		{
			get { return false; }
		}

		/// <summary>Chooses the storage device, or none if cancelled; the result is complete (and the callback called) before it returns.</summary>
		public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
		{
			StorageDevice device = cancelStorage ? null : new StorageDevice();
			cancelStorage = false;
			Task<StorageDevice> result = new Task<StorageDevice>(s => device, state);
			result.RunSynchronously();
			callback?.Invoke(result);
			return result;
		}

		public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
		{
			return ((Task<StorageDevice>)result).Result;
		}

		/// <summary>Signs in pad One's gamer, tagged by the environment variable XNA_GAMERTAG (by default "Player"), unless cancelled.</summary>
		public static void ShowSignIn(int paneCount, bool onlineOnly)
		{
			string tag = Environment.GetEnvironmentVariable("XNA_GAMERTAG");
			if (Gamer.SignedInGamers[PlayerIndex.One] == null && !cancelSignIn)
				Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer(string.IsNullOrEmpty(tag) ? "Player" : tag);
			cancelSignIn = false;
		}

		/// <summary>There is no marketplace: nothing is bought and trial mode stays as it is.</summary>
		public static void ShowMarketplace(PlayerIndex player)
		{
		}
	}
}
