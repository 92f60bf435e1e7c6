/*
 * Every method has an empty body or returns a fixed value, so calls have no effect and
 * HasRemoteNotifications always reports false.
 */
using UnityEngine;

public class TBGrowTool {
	private static bool deviceTokenSent = false;
	
	public static void CanPresentRemoteNotificationsPermissionRequestToUser() {
	}
	
	public static void CanPresentRatingRequestToUser() {
	}
	
	public static void RegisterForRemoteNotifications() {
		return;
	}
	
	public static void CheckForRemoteNotifications() {
		return;
	}
	
	public static bool HasRemoteNotifications() {
		return false;
	}
}
