/*
 * Static helpers around FacebookBinding. PostImage uploads a PNG when the session is valid,
 * showing Main's preloader, which a coroutine on the caller hides after 2 seconds and
 * ImagePostedAction hides on reply. Without a valid session PostImage only starts a login and
 * posts nothing. LoginSuccededAction stores the access token and unhooks itself from the login
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookController : MonoBehaviour
{
	private static string APPLICATION_TOKEN = "YOUR_FACEBOOK_APP_ID";
	public static void Init()
	{
		if(Config.COMMUNITY)
		{
			FacebookBinding.init(APPLICATION_TOKEN);
		}
	}
	private static string token;
	private static bool loginComplete;

	/// <summary>
	/// Set only in PostImage; RemovePreloader and ImagePostedAction rely on it.
	/// </summary>
	private static Main main;

	public static void PostImage(MonoBehaviour mono, Texture2D picture, string caption)
	{
		if (FacebookBinding.isSessionValid())
		{
			main = Camera.main.gameObject.GetComponent<Main>();
			main.ShowPreloader();
			mono.StartCoroutine(RemovePreloader());
			Facebook.instance.postImage(picture.EncodeToPNG(), caption, ImagePostedAction);
		}
		else
		{
			LoginToFacebook();
		}
	}


	static IEnumerator RemovePreloader()
	{
		yield return new WaitForSeconds(2f);
		main.HidePreloader();
	}

	public static void LoginToFacebook()
	{
		// The handler is hooked before the session check, and LoginSuccededAction removes it on
		// both paths, including the direct call for an already valid session.
		FacebookManager.loginSucceededEvent += LoginSuccededAction;
		FacebookBinding.init(APPLICATION_TOKEN);

		if(FacebookBinding.isSessionValid())
		{
			Debug.Log("valid session"); 
			LoginSuccededAction();
		}
		else
		{
			Debug.Log("need login");
			string[] scopes = new string[]{ "publish_actions", "user_games_activity" };
			FacebookBinding.loginWithRequestedPermissions( scopes, "cc" );
		}
	}
	
	public static void Logout()
	{
		FacebookBinding.logout();
	}
	
	public static void LoginSuccededAction()
	{
		Debug.Log("login succeeded");

		token = FacebookBinding.getAccessToken();
			
		Debug.Log("Access token received");
		loginComplete = true;

		FacebookManager.loginSucceededEvent -= LoginSuccededAction;
	}
	
	/// <summary>
	/// A non-null error is logged as an error; otherwise the result object is logged.
	/// </summary>
	public static void ImagePostedAction(string error, object obj)
	{
		main.HidePreloader();
		if(error != null)
		{
			Debug.LogError(error);
		}
		else
		{
			ResultLogger.logObject(obj);
		}
	}
}
