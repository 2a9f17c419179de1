// Stand-in for the ad networks' receivers of the messages that gameConfigs sends to its own
// object: each message is logged and kept in received.
using System.Collections.Generic;
using UnityEngine;

public class AdNetworks : MonoBehaviour {
	public static List<string> received = new List<string>();
	void got(string message){
		received.Add(message);
		Debug.Log("Ad network got "+message);
	}
	void showInterstitial(){ got("showInterstitial"); }
	void onMenuPageAdEvent(){ got("onMenuPageAdEvent"); }
	void onIngamePageEvent(){ got("onIngamePageEvent"); }
	void onLevelCompletePageAdEvent(){ got("onLevelCompletePageAdEvent"); }
	void onLevelFailPageAdEvent(){ got("onLevelFailPageAdEvent"); }
	void onOthersPageAdEvent(){ got("onOthersPageAdEvent"); }
}
