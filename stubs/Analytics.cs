// Stand-in for the analytics plug-in (Analytics.gua): each hit is logged and kept in hits.
using System.Collections.Generic;
using UnityEngine;

public class Analytics {
	public static Analytics gua = new Analytics();
	public static List<string> hits = new List<string>();
	public void sendEventHit(string category, string action){
		hits.Add(category+"/"+action);
		Debug.Log("Analytics hit "+category+"/"+action);
	}
}
