using UnityEngine;
using System.Runtime.InteropServices;

public class TBNativeBinding {
  [DllImport("__Internal")]
  private static extern void _loadViews();	
	
  [DllImport("__Internal")]
  private static extern void _unloadViews();	

  [DllImport("__Internal")]
  private static extern void _showTelvelixNews();

  [DllImport("__Internal")]
  private static extern void _showTelvelixNewsWithCallbackName(string callbackName);

  [DllImport("__Internal")]
  private static extern void _hideTelvelixNews();	
	
  [DllImport("__Internal")]
  private static extern void _showForParents();	
	
  [DllImport("__Internal")]
  private static extern void _logEvent(string eventName);

  [DllImport("__Internal")]
  private static extern void _logEventWithParameters(string eventName, string keyName, string keyValue);

  [DllImport("__Internal")]
  private static extern void _logEventWithTwoParameters(string eventName, string keyName1, string keyValue1, string keyName2, string keyValue2);
	
  [DllImport("__Internal")]
  private static extern void _canPresentRatingRequestToUser();

  [DllImport("__Internal")]
  private static extern void _registerForRemoteNotificationsWithDeviceToken(byte[] tokenData, int length);
	
  [DllImport("__Internal")]
  private static extern void _failToRegisterForRemoteNotificationsWithError(string errorString);

  [DllImport("__Internal")]
  private static extern void _didReceiveRemoteNotification(string urlString);
	
	public static void LoadViews() {
#if UNITY_IPHONE
		_loadViews();
#endif
	}
	
	public static void UnloadViews() {
#if UNITY_IPHONE
		_unloadViews();
#endif
	}

  public static void ShowTelvelixNews() {
#if UNITY_IPHONE
		_showTelvelixNews();
#endif
  }

  public static void ShowTelvelixNewsWithCallback(string gameObjectName) {
#if UNITY_IPHONE
		_showTelvelixNewsWithCallbackName(gameObjectName);
#endif
  }

  public static void HideTelvelixNews() {
#if UNITY_IPHONE
		_hideTelvelixNews();
#endif
	}
	
  public static void ShowForParents() {
#if UNITY_IPHONE
		_showForParents();
#endif
	}

  public static void LogEvent(string eventName) {
#if UNITY_IPHONE
		_logEvent(eventName);
#endif
	}

  public static void LogEventWithParameters(string eventName, string keyName, string keyValue) {
#if UNITY_IPHONE
		_logEventWithParameters(eventName, keyName, keyValue);
#endif
	}

  public static void LogEventWithTwoParameters(string eventName, string keyName1, string keyValue1, string keyName2, string keyValue2) {
#if UNITY_IPHONE
		_logEventWithTwoParameters(eventName, keyName1, keyValue1, keyName2, keyValue2);
#endif
	}
	
	public static void CanPresentRatingRequestToUser() {
#if UNITY_IPHONE
		_canPresentRatingRequestToUser();
#endif
	}
	
	public static void RegisterForRemoteNotificationsWithDeviceToken(byte[] tokenData) {
#if UNITY_IPHONE
		_registerForRemoteNotificationsWithDeviceToken(tokenData, tokenData.Length);
#endif
	}

	public static void FailToRegisterForRemoteNotificationsWithError(string errorString) {
#if UNITY_IPHONE
		_failToRegisterForRemoteNotificationsWithError(errorString);
#endif
	}

	public static void DidReceiveRemoteNotification(string urlString) {
#if UNITY_IPHONE
		_didReceiveRemoteNotification(urlString);
#endif
	}
}
