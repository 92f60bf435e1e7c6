// Stand-in for the social-network plug-in's FacebookBinding: a local session, opened at once on login, with a made-up access token.
using System;
using UnityEngine;

public static class FacebookBinding
{
	static string appId;
	static string accessToken;

	public static void init(string applicationId)
	{
		appId = applicationId;
		Debug.Log("Facebook: initialised for app " + applicationId);
	}

	public static bool isSessionValid() { return accessToken != null; }

	public static void loginWithRequestedPermissions(string[] permissions, string urlSchemeSuffix)
	{
		if (appId == null) { Debug.LogError("Facebook: login before init"); return; }
		accessToken = "local-" + Guid.NewGuid().ToString("N");
		Debug.Log("Facebook: logged in with permissions " + string.Join(", ", permissions ?? new string[0]));
		FacebookManager.RaiseLoginSucceeded();
	}

	public static void logout()
	{
		accessToken = null;
		Debug.Log("Facebook: logged out");
	}

	public static string getAccessToken() { return accessToken ?? string.Empty; }
}
