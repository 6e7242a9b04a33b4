using System;
using UnityEngine;

namespace TorviMex.Core
{
	/// <summary>
	/// Store, ads and rating settings, loaded from Resources as "MonetizationDatabase".
	/// </summary>
	public class MonetizationDatabase : ScriptableObject
	{
		[Serializable]
		public class ApplicationSettings
		{
			public string BundleIndetifier = string.Empty;
		}

		public ApplicationSettings PlayerSettings = new ApplicationSettings();
		public string SuperSonicApplicationKey = string.Empty;
		public string MoreGamesLink = string.Empty;
		public IAPItem[] IAPItems = new IAPItem[0];
		public int AmountForOfferWall;
		public int AmountForWatchingVideo;

		/// <summary>
		/// Cleared by the store once a purchase completes. It lives only in memory.
		/// </summary>
		public bool AdsEnabled = true;

		public string GetSuperSonicApplicationKey()
		{
			return SuperSonicApplicationKey;
		}

		public string GetMoreGamesLink()
		{
			return MoreGamesLink;
		}

		public IAPItem[] GetIAPItems()
		{
			return IAPItems;
		}

		public int GetAmountForOfferWall()
		{
			return AmountForOfferWall;
		}

		public int GetAmountForWatchingVideo()
		{
			return AmountForWatchingVideo;
		}
	}
}
