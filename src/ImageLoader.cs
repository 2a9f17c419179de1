using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the menu ad's picture and keeps it with its text, then has the menu scene loaded
/// menuLevelLoadTime later.
/// </summary>
public class ImageLoader : MonoBehaviour {

	public static ImageLoader mee;
	public bool isPortraitGame;
	public float menuLevelLoadTime=3;
	public string menuLevelName;
	public AsyncOperation AsyncOperationObj;
	public Texture2D menuAdTexture;
	public string menuAdText;

	void Awake(){
		mee=this;
	}
	public void loadImageForMenuAd(string text, string imgPath){
		menuAdText=text;
		StartCoroutine(loadMenuAdImage(imgPath));
	}
	IEnumerator loadMenuAdImage(string imgPath){
		WWW www = new WWW(imgPath);
		yield return www;
		if(www.error == null){
			menuAdTexture=www.texture;
			Debug.Log("Menu ad image loaded: "+imgPath);
		}else{
			Debug.Log("Menu ad image ERROR: "+www.error);
		}
		// gameConfigs schedules no menu load when the menu ad is on; its guard keeps this to one load.
		gameConfigs.mee.Invoke("loadmenusomedelay", menuLevelLoadTime);
	}
}
