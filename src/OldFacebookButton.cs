/*
 * Opens a page by URL. GoToFacebook plays a sound and opens the web address at once. Facebook
 * plays sound and animation and waits one second. It then opens the native app link if the native
 * check reports the app installed, otherwise the web address.
 */
using UnityEngine;

public class OldFacebookButton : MonoBehaviour
{
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	static public extern bool FacebookAppInstalled ();
	
	public void GoToFacebook ()
	{
		audio.Play();
		Application.OpenURL ("http://www.facebook.com/pages/ExampleStudio/000000000000000");
		return;
	}
	
	public void Facebook ()
	{
		StartCoroutine ("WaitAndGoToFacebook");
	}
	
	private System.Collections.IEnumerator WaitAndGoToFacebook()
	{
		audio.Play ();
		animation.Play ();
		yield return new WaitForSeconds (1.0f);
		
		if (FacebookAppInstalled ()) {
			Application.OpenURL ("fb://page/000000000000000");
		} else {
			Application.OpenURL ("http://www.facebook.com/pages/ExampleStudio/000000000000000");
			Debug.Log ("Opening web");
		}
	}
}
