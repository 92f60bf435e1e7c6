using UnityEngine;
using System.Runtime.InteropServices;

public class WebViewController
{
#if UNITY_IPHONE
	[DllImport ("__Internal")] private static extern void showWebView(string url);	
#endif
	
	static string STATIC_INFO_URL_PATH = "file://" + SaveLoadImages.GetiPhoneDocumentsPath() + "/" + "offlineInfo.html" ;
	
	public static void ShowWebView(string url)
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
			url = STATIC_INFO_URL_PATH;

#if UNITY_IPHONE
		showWebView(url);
#endif
	}
}
