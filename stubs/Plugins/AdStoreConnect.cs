// Stand-in for the ad store's client (an ad service): it logs the launches and events it is
// sent, and sends nothing anywhere.
using UnityEngine;

public class AdStoreConnect
{
	static AdStoreConnect _instance;

	public static AdStoreConnect GetInstance()
	{
		if (_instance == null) _instance = new AdStoreConnect();
		return _instance;
	}

	public void SendTrack(string accessCode, string urlScheme)
	{
		Debug.Log("AdStore: track launch " + accessCode + " " + urlScheme);
	}

	public void SendEvent(string accessCode, string eventName, string option)
	{
		Debug.Log("AdStore: event " + eventName + " " + accessCode);
	}
}
