using UnityEngine;
using System.Xml;

/// <summary>
/// The level settings: skip level, level XML refresh and the more-games link.
/// </summary>
public class GameConfigs2015 : MonoBehaviour {

	public static GameConfigs2015 mee;
	public static bool ShouldUpdateXML;
	public static int SkipLevel;

	void Awake(){
		mee=this;
	}
	public static void SetSkipLevel(){
		XmlNode skiplevel = gameConfigs.mee.xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("skiplevel");
		if(skiplevel != null){
			SkipLevel = int.Parse(skiplevel.Value);
		}
	}
	// The more-games link is the store page of the first promoted game that is not installed.
	public void setMoreGames(){
		foreach(string game in gameConfigs.NewPlayMoreGames){
			if(!gameConfigs.isGameInstalled(game)){
				gameConfigs.MoreAdClickLink = "https://play.google.com/store/apps/details?id="+game;
				return;
			}
		}
	}
}
