/*
 * Hands a text message to the platform's share mechanism. On Android it sends a plain-text
 * ACTION_SEND intent from the current Unity activity; iPhone calls go to ShareOnIPhone, and other
 * platforms do nothing.
 */
using UnityEngine;

public class ShareMessenger
{
	public static void Share(string message)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			ShareOnAndroid(message);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ShareOnIPhone(message);
		}
	}
	
	private static void ShareOnAndroid(string message)
	{
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
	
		// setAction, setType and putExtra return the Intent itself, hence the AndroidJavaObject
		// return type.
		intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
		intent.Call<AndroidJavaObject>("setType", "text/plain");
		intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", message);

		activity.Call("startActivity", intent);
		// Disposed only after startActivity has used the intent; Dispose frees the JNI reference
		// each wrapper holds.
		intent.Dispose();
		activity.Dispose();
		player.Dispose();
	}
	
	private static void ShareOnIPhone(string message)
	{
	}
}
