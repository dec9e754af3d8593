// Stand-in for the OneSignal push SDK, not its code: keeps the handler, sends and receives nothing.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal {
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	internal static NotificationReceived handler;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationHandler) {
		handler = notificationHandler;
		Debug.Log("[push] init " + appId);
	}
}
