// Stand-in for the Chartboost ad SDK: no ad network and no viewer. Caching marks an ad ready at its
// location, showing asks the game and reports the display; a rewarded video is never completed here.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string m_Name;

		CBLocation(string _name) { m_Name = _name; }

		public override string ToString() { return m_Name; }
	}

	public enum CBImpressionError { NoAdFound }

	public static class Chartboost
	{
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps, didFailToLoadRewardedVideo, didFailToLoadInPlay;
		public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial;
		public static event Action<CBLocation> didDismissMoreApps, didCloseMoreApps, didClickMoreApps, didCacheMoreApps, didDisplayMoreApps;
		public static event Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo, didDisplayRewardedVideo;
		public static event Action<CBLocation> didCacheInPlay, willDisplayVideo;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayMoreApps, shouldDisplayRewardedVideo;
		public static event Action<CBLocation, CBClickError> didFailToRecordClick;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action didPauseClickForConfirmation;

		static HashSet<string> s_Cached = new HashSet<string>();
		static bool s_AutoCache;

		/// <summary>
		/// This stub ignores the setting, so didPauseClickForConfirmation is never raised. The real
		/// SDK holds a click for the game to confirm when this is on.
		/// </summary>
		public static void setShouldPauseClickForConfirmation(bool _pause) { }
		public static void setAutoCacheAds(bool _auto) { s_AutoCache = _auto; }

		public static void cacheInterstitial(CBLocation _l) { Cache("Interstitial", _l, didCacheInterstitial); }
		public static void cacheMoreApps(CBLocation _l) { Cache("MoreApps", _l, didCacheMoreApps); }
		public static void cacheRewardedVideo(CBLocation _l) { Cache("RewardedVideo", _l, didCacheRewardedVideo); }
		public static void cacheInPlay(CBLocation _l) { Cache("InPlay", _l, didCacheInPlay); }

		public static bool hasInterstitial(CBLocation _l) { return s_Cached.Contains("Interstitial" + _l); }
		public static bool hasMoreApps(CBLocation _l) { return s_Cached.Contains("MoreApps" + _l); }
		public static bool hasRewardedVideo(CBLocation _l) { return s_Cached.Contains("RewardedVideo" + _l); }
		public static bool hasInPlay(CBLocation _l) { return s_Cached.Contains("InPlay" + _l); }

		public static void showInterstitial(CBLocation _l) { Show("Interstitial", _l, shouldDisplayInterstitial, didDisplayInterstitial, didFailToLoadInterstitial); }
		public static void showMoreApps(CBLocation _l) { Show("MoreApps", _l, shouldDisplayMoreApps, didDisplayMoreApps, didFailToLoadMoreApps); }
		public static void showRewardedVideo(CBLocation _l) { Show("RewardedVideo", _l, shouldDisplayRewardedVideo, didDisplayRewardedVideo, didFailToLoadRewardedVideo); }

		/// <summary>
		/// Marks the ad ready and raises the cache event at once, with no request made. The real
		/// SDK loads over the network and reports later, or raises a didFailToLoad event.
		/// </summary>
		static void Cache(string _kind, CBLocation _l, Action<CBLocation> _done)
		{
			s_Cached.Add(_kind + _l);
			if (_done != null)
				_done(_l);
		}

		static void Show(string _kind, CBLocation _l, Func<CBLocation, bool> _should, Action<CBLocation> _display, Action<CBLocation, CBImpressionError> _fail)
		{
			if (!s_Cached.Contains(_kind + _l)) {
				if (_fail != null)
					_fail(_l, CBImpressionError.NoAdFound);
				return;
			}
			if (_should != null && !_should(_l))
				return;
			// With auto-caching on, the next ad is ready again at once.
			if (!s_AutoCache)
				s_Cached.Remove(_kind + _l);
			if (_display != null)
				_display(_l);
		}
	}
}
