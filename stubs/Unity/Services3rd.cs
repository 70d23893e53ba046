// Stand-ins for the ad service (Appodeal) and the sign-in service (Facebook): no ad is fetched, no one signs in anywhere.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
	public interface INonSkippableVideoAdListener
	{
		void onNonSkippableVideoLoaded();
		void onNonSkippableVideoFailedToLoad();
		void onNonSkippableVideoShown();
		void onNonSkippableVideoFinished();
		void onNonSkippableVideoClosed();
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	public static class Appodeal
	{
		public const int REWARDED_VIDEO = 128;
		public const int NON_SKIPPABLE_VIDEO = 256;
		static int loaded;
		static INonSkippableVideoAdListener listener;

		public static bool NoFill { get { return Environment.GetEnvironmentVariable("SLOTS_AD_NOFILL") == "1"; } }

		public static void initialize(string appKey, int adTypes) { cache(adTypes); }
		public static void cache(int adTypes) { if (!NoFill) loaded |= adTypes; }
		public static bool isLoaded(int adTypes) { return !NoFill && (loaded & adTypes) == adTypes; }
		public static void setAutoCache(int adTypes, bool autoCache) { }
		public static void setLogging(bool logging) { }
		public static void disableLocationPermissionCheck() { }
		public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener l) { listener = l; }

		/// <summary>
		/// Whatever adTypes is, the stub calls the non-skippable listener a frame later and shows
		/// no ad.
		/// </summary>
		public static bool show(int adTypes)
		{
			if (!isLoaded(adTypes))
			{
				Engine.NextFrame(() => { if (listener != null) listener.onNonSkippableVideoFailedToLoad(); });
				return false;
			}
			loaded &= ~adTypes;
			Engine.NextFrame(() =>
			{
				if (listener == null) return;
				listener.onNonSkippableVideoShown();
				listener.onNonSkippableVideoFinished();
				listener.onNonSkippableVideoClosed();
			});
			return true;
		}
	}
}

namespace Facebook.Unity
{
	public interface ILoginResult
	{
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public delegate void FacebookDelegate<T>(T result);

	public static class FB
	{
		class LoginResult : ILoginResult
		{
		}

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>
		/// Signs in at once with an id built from this device and calls back right away; the
		/// Facebook SDK opens a login dialog and answers later.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			AccessToken.CurrentAccessToken = new AccessToken { UserId = "local-" + SystemInfo.deviceUniqueIdentifier.Substring(0, 8), Permissions = new List<string>(permissions) };
			if (callback != null) callback(new LoginResult());
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }
	}
}
