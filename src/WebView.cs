using System;
using UnityEngine;

public class WebView
{
	// ======================================
	// static public 

	/// <summary>
	/// open this with Webview.
	/// Android only.
	/// </summary>
	/// <param name="url"> url. https://～～～ </param>
	/// <param name="closeUrl"> url which stop calling to notClosedCallback.</param>
	/// <param name="delayMilliseconds"> Delay milliseconds before not closed callback. </param>
	static public void open(string url, string closeUrl, long delayMilliseconds)
	{
		// A null closeUrl becomes an empty string, so the Java side never receives null.
		if(closeUrl == null) {
			closeUrl = System.String.Empty;
		}

		// On every platform other than Android this method does nothing.
		if(Application.platform == RuntimePlatform.Android) {
			// Each Java handle is disposed on leaving its using block, so the local references are
			// released after every call.
			using( AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
			{
				using( AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity") )
				{
					using( AndroidJavaClass webViewPlugin = new AndroidJavaClass("jp.co.pelnotro.webviewplugin.WebViewPlugin") )
					{
						webViewPlugin.CallStatic( "open", activity, url, closeUrl, delayMilliseconds);
					}
				}
			}
		}
	}

	/// <summary>
	/// Whether the webview is opened.
	/// Android only.
	/// </summary>
	static public bool isOpened()
	{
		// Off Android the answer is always false, even though nothing was checked.
		bool ret = false;

		if(Application.platform == RuntimePlatform.Android) {
			using( AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
			{
				using( AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity") )
				{
					using( AndroidJavaClass webViewPlugin = new AndroidJavaClass("jp.co.pelnotro.webviewplugin.WebViewPlugin") )
					{
						ret = webViewPlugin.CallStatic<bool>( "isOpened", activity);
					}
				}
			}
		}
		return ret;
	}
}
