// Stand-in for Soomla Profile (social sign-in), not Soomla's code. There is no account on this machine: nobody is
// logged in, and Login starts and is then cancelled.
using System;

namespace Soomla.Profile {
	public enum Provider { FACEBOOK, GOOGLE, TWITTER, GAME_CENTER }

	public enum SocialActionType { UPDATE_STATUS, UPDATE_STORY, UPLOAD_IMAGE }

	public class UserProfile {
		public Provider Provider;
		public string Username;

		public UserProfile(Provider provider, string username) {
			Provider = provider;
			Username = username;
		}
	}

	public static class SoomlaProfile {
		public static void Initialize() { ProfileEvents.OnSoomlaProfileInitialized(); }

		/// <summary>
		/// Always false here, whereas Soomla reports whether the provider is signed in.
		/// </summary>
		public static bool IsLoggedIn(Provider provider) { return false; }

		public static void Login(Provider provider) {
			ProfileEvents.OnLoginStarted(provider, false, "");
			ProfileEvents.OnLoginCancelled(provider, false, "");
		}
	}

	public static class ProfileEvents {
		public static Action OnSoomlaProfileInitialized = delegate {};
		public static Action<Provider, bool, string> OnLoginStarted = delegate {};
		public static Action<UserProfile, bool, string> OnLoginFinished = delegate {};
		public static Action<Provider, bool, string> OnLoginCancelled = delegate {};
		public static Action<Provider> OnLogoutFinished = delegate {};
		public static Action<Provider, SocialActionType, string> OnSocialActionFinished = delegate {};
		public static Action<Provider, SocialActionType, string, string> OnSocialActionFailed = delegate {};

		internal static void Clear() {
			OnSoomlaProfileInitialized = delegate {};
			OnLoginStarted = delegate {};
			OnLoginFinished = delegate {};
			OnLoginCancelled = delegate {};
			OnLogoutFinished = delegate {};
			OnSocialActionFinished = delegate {};
			OnSocialActionFailed = delegate {};
		}
	}
}
