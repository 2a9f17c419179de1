/*
 * Fetches an XML configuration from a primary URL, then a backup URL, then a bundled Resources
 * asset, and turns it into ad links, per-page ad action lists, timing values and popup settings. A
 * single persistent instance is created in Awake, which also starts a 10-second timer that loads
 * the menu scene if nothing else has loaded it. Start checks the inspector settings and downloads
 * the XML, and xmlparseNSetData fills the static fields and the five page lists. Screens then call
 * runActions with a page name; it runs that page's actions through loadActions and notifies other
 * components on the same GameObject by SendMessage. Ads, toasts, ratings and sharing go through
 * static calls on a native Android class.
 */
using System.Xml;
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine.UI;

public class gameConfigs : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the last instance to wake wins. The static fields and parsing code read the
	/// XML back through mee.xmlDoc.
	/// </summary>
	public static gameConfigs mee;
	public static bool ForMobile=true;							//								set true for mobiles
	public static int isFBShareCoinsGive=0;
	/// <summary>
	/// Filled from the "subcribeon" attribute in xmlparseNSetData. When that attribute is missing
	/// or too short, it keeps its inspector value.
	/// </summary>
	public List<int> SubscribePopupInThisLevels;

	/// <summary>
	/// Minimum seconds between AdMob shows. The XML "adtoaddelay" attribute can replace it, and
	/// xmlparseNSetData derives requestAt and adshowenAt from it.
	/// </summary>
	public int AdmobTimer=90;										//								CHANGE the time interval seconds for Admob

	public static string imgLinkTo;
	public static string needChartBoost;
	public static string neededtext;
	public string adMobID="admobid";							//								change AdmobID here
	
	
	public bool testingBuild=true;								// 								MAKE IT FALSE BEFORE SUBMISSION

	public int rateWithCoins=1;								//								No of wood pieces user gets after rating...

	public int gameXML_ID;										//								CHANGE gameXML_ID  Accroding to the XMl
	bool needMenuAd;
	public  string backupLink = "yourcompanypath/allcomman.xml";			//								Xml file link at Your Company/websiteSite comman link...
	public string xmlPaths3="s3bucketpath/allcomman.xml";		//								Xml file link at S3 Bucket comman link
	
	bool needAdRotation;
    void Awake(){
		
		
		// The object survives scene loads, so these settings and the static page lists stay in
		// force for the whole run.
		DontDestroyOnLoad(this.gameObject);
		mee  = this;
		// Fallback menu load: after 10 seconds the menu scene loads unless loadmenusomedelay has
		// already set LoadedNextScene.
		StartCoroutine (loadNextSceneForceFully(10));
	}
	
	public void sendGmailFeebBack(string subject, string text){
		AndroidJavaClass ajc = new AndroidJavaClass("com.example.passmsg.MainActivity");
		ajc.CallStatic("sendGmail", subject, text, supportEmail);
		
	}
	public static string FirstURL;
	public static string FirstTextureURL;
	public static string LCADD1URL;
	public static string LCADD1TextureURL;	
	public static string LCADD2URL;
	public static string LCADD2TextureURL;
	public static string LCADD3URL;
	public static string LCADD3TextureURL;
	public static string LCADD4URL;
	public static string LCADD4TextureURL;
	
	public static string LFADD1URL;
	public static string LFADD1TextureURL;
	public static string LFADD2URL;
	public static string LFADD2TextureURL;
	public static string LFADD3URL;
	public static string LFADD3TextureURL;
	public static string LFADD4URL;
	public static string LFADD4TextureURL;
	public string supportEmail=string.Empty;
	/// <summary>
	/// Time of the last ad show. Starting it at minus AdmobTimer makes Time.time &gt;
	/// adshowenAt+AdmobTimer true from the first frame.
	/// </summary>
	float adshowenAt=-90;
	/// <summary>
	/// Seconds after a shown AdMob ad before the next one is requested. It is reset to
	/// AdmobTimer-15 during parsing.
	/// </summary>
	int requestAt=75;
	/// <summary>
	/// Set after the first show or the first failed show, so a not-ready ad triggers at most one
	/// immediate extra load request.
	/// </summary>
	bool firstTimeImpression;
	public List<int> ratingPopupInThisLevels=new List<int>(){1, 7, 13,27,39,45,63};
	public List<int> invitePopupInThisLevels=new List<int>(){10, 18,33,49,57,72,85,99,125,140,155,175,205,230};
	public int ratingTimeInSec=60;
	/// <summary>
	/// Time after which the rating prompt may appear, measured as popUpTiming+ratingTimeInSec. It
	/// is set to Time.time when the XML is parsed.
	/// </summary>
	float popUpTiming=1;	
	public string gameName="yourgamename";										//change gamename herer...
	public GameObject newExitObjectU5;
	public static bool IsSubscribePopupOpened;
	/// <summary>
	/// The "firsttimeinstall" key is written before the report is sent, so the install report is
	/// tried once per install even if the request fails.
	/// </summary>
	IEnumerator Start(){
	
		if(ForMobile && !PlayerPrefs.HasKey("firsttimeinstall")){			
			PlayerPrefs.SetString("firsttimeinstall","true");
			StartCoroutine(installstore());
		}
		if(gameName=="yourgamename"){			
			Debug.LogWarning("Nullll error gamename not mentioned...");
			jarToast("Check: Game name Not mentioned..");
			
		}
		if(testingBuild){			
			jarToast("Check: Its Only For Testing, Not a Release Build, All Ads are ON");
			
		}
		// A zero ID is forced to 1, so parsing reads the "g1" node.
		if(gameXML_ID==0){			
			gameXML_ID=1;
			Debug.LogWarning("Nullll Error...You forgot to change gameXML_ID..?");
			jarToast("Check: Xml ID not Mentioned.");
			
		}
		if(adMobID =="admobid"){			
			Debug.LogWarning("Nullll Error...Admob ID..?");
			jarToast("Check: Admob ID not Mentioned.");
			
		}
		
		
		// The download finishes before anything below runs. On success the XML is parsed here; on
		// failure the backup coroutine starts and this method carries on at once.
		WWW www = new WWW (xmlPaths3);
		yield return www;
		if (www.error == null) {
			
			xmlparseNSetData(www.text);
		} else {
			Debug.Log("Unity XMl S3 ERROR111: "+www.error);	
			StartCoroutine (loadBackupUrl ());
			Analytics.gua.sendEventHit ("gamexml", "s3error");
			
		}
		AndroidJavaClass ajc = new AndroidJavaClass("com.example.passmsg.MainActivity");
		ajc.CallStatic("SetIDsToJar", adMobID,gameName);
			// The bundled asset is loaded after the primary request. The backup coroutine still
			// waits on its own request at that point, so forlocalXML finds textAsset set when both
			// downloads fail.
			textAsset = (TextAsset)Resources.Load (xmlNameInResouse);
			if(textAsset==null){
				jarToast("Check: Not Found "+xmlNameInResouse+" XML in Resource");
			}
		if(!Advertisement.isInitialized){
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		}
	}
	public string shareIconLink="http://share.example/trainsim2016/fb/";
	/// <summary>
	/// Second source for the config, tried only after the primary URL fails. If it fails too,
	/// forlocalXML parses the Resources copy.
	/// </summary>
	IEnumerator loadBackupUrl(){
		
		WWW www = new WWW (backupLink);
		yield return www;
		if (www.error == null) {
			Debug.Log("Renlatia xml is loading from backup path");
			
			xmlparseNSetData(www.text);
		} else {
			Debug.Log("Unity XMl Backup ERROR22: "+www.error);	
			Analytics.gua.sendEventHit("gamexml","backupsiteerror");
			forlocalXML ();
			
		}
	}
	/// <summary>
	/// Decides whether the native layer shows an AdMob ad now. If no ad is due, or ads were
	/// removed, the rating prompt may be offered instead.
	/// </summary>
	void showAdmobAd(){
		// With AdmobTimer 90 and an ad shown at t=100, this is false until t>190. It is also false
		// whenever the NoAdsDone pref holds "true".
		if(Time.time > adshowenAt+AdmobTimer  && PlayerPrefs.GetString(NoAdsDone)!="true"){
			AndroidJavaClass ajc = new AndroidJavaClass("com.example.passmsg.MainActivity");
			string Admobdone = ajc.CallStatic<string>("SHOWADMOB");
			if(Admobdone==null || Admobdone==string.Empty){
				jarToast("Error you are using Old Jar file, Take latest Jar from Pellato TM ");
			}
			// The native call returns a string. More than two characters counts as shown. The next
			// load is then scheduled requestAt seconds later, and rotation moves to the
			// interstitial.
			if(Admobdone!=null && Admobdone.Length>2){ // INSTEAD DONE PASS ADMOD INT ID
				firstTimeImpression=true;
				nextRotAdIs=2;
				adshowenAt=Time.time;
				print("prirovex ready showing admob in GameConfigs");
				
				Invoke("nextRequest",requestAt);
			}else{
				Debug.Log("Renlatia Admob not yet ready in GameConfigs");
				if(!firstTimeImpression){
					Debug.Log("admob load Again...");
					nextRequest();
					firstTimeImpression=true;
				}
				
			}
		}
		else{
			print ("prirovex NoAdmobtoDisplay reson=__Noads="+PlayerPrefs.GetString(NoAdsDone));
			
			// Worked example with ratingTimeInSec 60 and parsing at t=0: the prompt can first show
			// after t=60. If it shows at t=70, popUpTiming becomes 190, so the next chance is
			// after t=250. A value of 0 turns the prompt off.
			if(ratingTimeInSec!=0 && Time.time > popUpTiming+ratingTimeInSec){
				if(PlayerPrefs.GetString("rated") =="false"){
					new AndroidJavaClass("com.example.passmsg.MainActivity").CallStatic("SHOWRATING","If you enjoy playing "+gameName+", please take a moment to rate it. Thanks for the support!");
					print ("prirovex showing rating2");
					popUpTiming=Time.time+ratingTimeInSec*2;
					
				}else{
					print ("mirono tm already rated..");
				}
			}
		}
		
	}
	void nextRequest(){

		new AndroidJavaClass("com.example.passmsg.MainActivity").CallStatic("LOADADMOB");
		print ("prirovex requesteddd admob...");
	}
	void checkBackKey(){
		if(Input.GetKeyDown(KeyCode.Escape) && !IsSubscribePopupOpened) {
			print("done");
		}
	}
	/// <summary>
	/// Sends the first AdMob load request at most once per run, because firstTimeAdmob is static.
	/// The NoAdsDone pref can block it.
	/// </summary>
	public void loadAdmobForMenu(){
		if(firstTimeAdmob  && PlayerPrefs.GetString(NoAdsDone)!="true"){
			firstTimeAdmob=false;
			AndroidJavaClass ajc = new AndroidJavaClass("com.example.passmsg.MainActivity");
			ajc.CallStatic("LOADADMOB");	
			print ("prirovex frist ad requesteddd admob...");
			
		}
		
	}
	public static int currentLevelNumberU5 = 0;
	public GameObject updatePopup;
	static bool isUpdatePopupShown=false;
	// Dotted version names compare part by part, so 1.10 is newer than 1.9; a missing part is 0.
	static int compareVersions(string a, string b){
		string[] pa = a.Split('.'), pb = b.Split('.');
		for(int i=0; i<Math.Max(pa.Length, pb.Length); i++){
			int x = i<pa.Length ? int.Parse(pa[i]) : 0, y = i<pb.Length ? int.Parse(pb[i]) : 0;
			if(x != y) return x.CompareTo(y);
		}
		return 0;
	}
	/// <summary>
	/// Matches actionn against the page-name statics and runs that page's list. A name matching
	/// none of them only records levelNumber.
	/// </summary>
	public void runActions(string actionn, int levelNumber){
		currentLevelNumberU5=levelNumber;
		
			if (actionn == MENU_page) {
				loadActions (MENUfs);
			
				Analytics.gua.sendEventHit("pagesn","Menu");
				// firstTimeAdmob stays true until the first in-game page calls loadAdmobForMenu.
				// The update check therefore runs only on menu visits before that.
				if(firstTimeAdmob){
					string appVersion = new AndroidJavaClass("com.example.passmsg.MainActivity").CallStatic<string>("getVersionName");
		
					// Both version strings are compared part by part as whole numbers. A part that
					// is not a number throws here. The popup shows at most once per run, because
					// isUpdatePopupShown is static.
					Debug.Log("Renlatia versions "+playStoreVersion+">"+appVersion);
					// If playStoreVersion still holds its default "0.1", as it does before the XML
					// is parsed, it is compared with the installed version as it stands.
					if(compareVersions(playStoreVersion, appVersion) > 0 && !isUpdatePopupShown){
						Debug.Log("Renlatia Update version Now..");
						
						if(updatePopup){
							updatePopup.SetActive(true);
							isUpdatePopupShown=true;
							
						}
						
					}
				}
				// The referrer comes back to this object through myreferrer, which stores it in
				// the static myReferrer.
				string referz = new AndroidJavaClass("com.example.passmsg.MainActivity").CallStatic<string>("getReferrernow");
				gameObject.SendMessage("myreferrer", referz);
                gameObject.SendMessage("onMenuPageAdEvent");
			} else if (actionn == INGAME_page) {
				loadAdmobForMenu();
				loadActions (INGAMEfs);
				print("prirovex in Inmgame_________________");
                Analytics.gua.sendEventHit("pagesn", "INGame");
                gameObject.SendMessage ("onIngamePageEvent");
			} else if (actionn == LEVELCOMPLETE_page) {
				loadActions (LEVELCOMPLETEfs);
				print("prirovex in LEVELCOMPLETE_page_____________________");
				Analytics.gua.sendEventHit("pagesn","LComplete");
                gameObject.SendMessage ("onLevelCompletePageAdEvent");
			} else if (actionn == LEVELFAIL_page) {
				loadActions (LEVELFAILfs);
				
				
				print("prirovex in LEVELFAIL_page__________________");
				Analytics.gua.sendEventHit("pagesn","LFail");
                gameObject.SendMessage("onLevelFailPageAdEvent");
			} else if (actionn == OTHER_page) {
				loadActions (OTHERSfs);
				
				print("prirovex in OTHERS_page__________________");
                gameObject.SendMessage("onOthersPageAdEvent");
			}
		
	}
	
	/// <summary>
	/// k is a field, not a local. loadActions and checkpages both use it as their loop counter.
	/// </summary>
	int k=0;
	string actionn=string.Empty;
	/// <summary>
	/// Rotation state: 1 means AdMob goes next, 2 means the interstitial goes next. A successful
	/// AdMob show sets it to 2, and an interstitial sets it back to 1.
	/// </summary>
	int nextRotAdIs=1;
	/// <summary>
	/// Runs each action string in list order. Only ACTION_Admob and ACTION_Chart do anything; any
	/// other string is logged and skipped.
	/// </summary>
	void loadActions(List<string> allActions){
		Debug.Log("Renlatia LoadActions Count = "+allActions.Count);
		for(k= 0; k<allActions.Count; k++){
			actionn= allActions[k];
			Debug.Log("Renlatia unity Run Action****************"+actionn);
			if(actionn == ACTION_Admob){
				if(!needAdRotation){
					Debug.Log("Renlatia no Rotation Ads");
					showAdmobAd();
				}else{
					Debug.Log("Renlatia in Rotation Mode="+nextRotAdIs);
					if(nextRotAdIs==1){
						showAdmobAd();
					}else if(nextRotAdIs==2 && Time.time>adshowenAt+AdmobTimer){
						if(PlayerPrefs.GetString(NoAdsDone)!="true" || testingBuild){
							nextRotAdIs=1;
							gameObject.SendMessage("showInterstitial");
							adshowenAt=Time.time;
						}
					}
				}
			}
			else if(actionn ==ACTION_Chart){
				// A testing build shows the interstitial even after ads were removed.
				if(PlayerPrefs.GetString(NoAdsDone)!="true" || testingBuild){
					gameObject.SendMessage("showInterstitial");
					
				}else{
					Debug.Log("renlatia no chartboost reson="+"Noads"+PlayerPrefs.GetString(NoAdsDone));
				}
			}
			
		}	
	}
	public static void moreGames(){
		Debug.Log("moregames...");
		 Application.OpenURL("https://play.google.com/store/search?q=bribevia&hl=en");
	}
	
	
	/// <summary>
	/// Each character in keyys adds actionn to a page list: 1 menu, 2 in-game, 3 level complete, 4
	/// level fail, 5 others. The character r turns on ad rotation, and any other character is
	/// ignored. For example, "24r" adds the action to the in-game and level-fail lists and turns on
	/// rotation. Lists only grow here.
	/// </summary>
	void checkpages(string keyys, string actionn){
		for(k=0; k<keyys.Length; k++){
			if(keyys[k] == '1'){
				MENUfs.Add(actionn);
			}
			else if(keyys[k] == '2'){
				INGAMEfs.Add(actionn);
			}
			else if(keyys[k] == '3'){
				LEVELCOMPLETEfs.Add(actionn);
			}
			else if(keyys[k] == '4'){
				LEVELFAILfs.Add(actionn);
			}
			else if(keyys[k] == '5'){
				OTHERSfs.Add(actionn);
			}
			else if(keyys[k] == 'r'){
				needAdRotation=true;
			}
		}
		
	}
	public GameObject AsyncLoaderObj;
	void OnLevelWasLoaded(int level) {
		
		// AsyncLoaderObj must be assigned; with DontRequireReceiver, a missing "hideme" handler
		// causes no error.
		AsyncLoaderObj.SendMessage("hideme",SendMessageOptions.DontRequireReceiver);

		// Buttons are hidden on every scene except the one named "Menu", and only when that
		// singleton exists.
		if (Application.loadedLevelName != "Menu" && PlusButtonsAPIExample.mee) {
			PlusButtonsAPIExample.mee.HideButtons ();
		}
	}
	public void showAsyncLoader(){		
		
		
		AsyncLoaderObj.SendMessage("showme",SendMessageOptions.DontRequireReceiver);
		
	}
	public string xmlNameInResouse="allcommon";
	TextAsset textAsset;
	/// <summary>
	/// Last-resort parse of the bundled XML. It is skipped if the asset is missing or its text is
	/// two characters or fewer.
	/// </summary>
	void forlocalXML(){
		if(textAsset!=null && textAsset.text.Length>2){
			xmlparseNSetData(textAsset.text);
		}
	}
	public XmlDocument xmlDoc;
	/// <summary>
	/// Each lookup below indexes [0] and reads attributes directly, so a missing node or attribute
	/// throws and stops the rest of this setup. The adtoaddelay and subscribe blocks are the
	/// exceptions, since they check first.
	/// </summary>
	void xmlparseNSetData(string wwwtext){

			xmlDoc = new XmlDocument ();
			xmlDoc.LoadXml (wwwtext);
			 XmlNode nodee =  xmlDoc.SelectNodes("gameconfigs/lcadd1")[0];
			LCADD1TextureURL = nodee.Attributes.GetNamedItem("img1").Value;	
			LCADD1URL = nodee.Attributes.GetNamedItem("linkto").Value;
			
			XmlNode nodee2 =  xmlDoc.SelectNodes("gameconfigs/lcadd2")[0];	
			LCADD2TextureURL = nodee2.Attributes.GetNamedItem("img1").Value;
			LCADD2URL = nodee2.Attributes.GetNamedItem("linkto").Value;
			
			XmlNode nodee3 =  xmlDoc.SelectNodes("gameconfigs/lcadd3")[0];	
			LCADD3TextureURL = nodee3.Attributes.GetNamedItem("img1").Value;
			LCADD3URL = nodee3.Attributes.GetNamedItem("linkto").Value;
			XmlNode nodee4 =  xmlDoc.SelectNodes("gameconfigs/lcadd4")[0];	
			LCADD4TextureURL = nodee4.Attributes.GetNamedItem("img1").Value;
			LCADD4URL = nodee4.Attributes.GetNamedItem("linkto").Value;
			
			XmlNode nodee5 =  xmlDoc.SelectNodes("gameconfigs/lfadd1")[0];
			LFADD1TextureURL = nodee5.Attributes.GetNamedItem("img1").Value;	
			LFADD1URL = nodee5.Attributes.GetNamedItem("linkto").Value;
			
			XmlNode nodee6 =  xmlDoc.SelectNodes("gameconfigs/lfadd2")[0];	
			LFADD2TextureURL = nodee6.Attributes.GetNamedItem("img1").Value;
			LFADD2URL = nodee6.Attributes.GetNamedItem("linkto").Value;
			
			XmlNode nodee7 =  xmlDoc.SelectNodes("gameconfigs/lfadd3")[0];	
			LFADD3TextureURL = nodee7.Attributes.GetNamedItem("img1").Value;
			LFADD3URL = nodee7.Attributes.GetNamedItem("linkto").Value;
			XmlNode nodee8 =  xmlDoc.SelectNodes("gameconfigs/lfadd4")[0];	
			LFADD4TextureURL = nodee8.Attributes.GetNamedItem("img1").Value;
			LFADD4URL = nodee8.Attributes.GetNamedItem("linkto").Value;
			Debug.Log(LCADD1URL+"lcadd1"+LCADD1TextureURL+LCADD2URL+"lcadd2"+LCADD2TextureURL+LCADD3URL+"lcadd1"+LCADD3TextureURL);
			// Menu ad: the need attribute must be "true", unless this is a testing build. Portrait
			// games take img1 and others take img2.
			XmlNode menuAdNode = xmlDoc.SelectNodes("gameconfigs/mpad")[0];
			if (menuAdNode.Attributes.GetNamedItem("need").Value == "true" || testingBuild) {

				if(ImageLoader.mee.isPortraitGame){
					menuAdImgPath = menuAdNode.Attributes.GetNamedItem("img1").Value;
				}else{
					menuAdImgPath = menuAdNode.Attributes.GetNamedItem("img2").Value;
				}
				needMenuAd=true;
				
				menuAdClickLink = menuAdNode.Attributes.GetNamedItem("linkto").Value;
				FirstURL = menuAdClickLink;
				FirstTextureURL = menuAdImgPath;
				print("menu link to "+menuAdClickLink);
			}
			// Runs whether or not the menu ad is needed. When it is not needed, the statics take
			// whatever menuAdClickLink and menuAdImgPath already hold, which is empty on the first
			// parse.
			FirstURL = menuAdClickLink;
				FirstTextureURL = menuAdImgPath;
				print("menu link to "+menuAdClickLink);
			
			// Game-specific node: gameXML_ID 3 selects "g3". Its "st" attribute is split on '_':
			// part 0 is the menu-ad text, part 1 holds the interstitial page keys, part 2 holds
			// the AdMob page keys.
			XmlNode gameNode =  xmlDoc.SelectNodes("gameconfigs/g" +gameXML_ID.ToString())[0];
			
			string[] stParts = gameNode.Attributes.GetNamedItem("st").Value.Split('_');
			// These values are set from the inspector AdmobTimer and set again below once the XML
			// delay has been read. A non-numeric adtoaddelay keeps the old timer.
			requestAt= AdmobTimer-15;
			adshowenAt=-AdmobTimer;
			try{
				if(gameNode.Attributes.GetNamedItem("adtoaddelay")!=null){
					
					string adToAdDelay = gameNode.Attributes.GetNamedItem("adtoaddelay").Value;
					if(adToAdDelay!=null && adToAdDelay.Length>0){
						
						AdmobTimer = int.Parse(adToAdDelay);
						
					}
				}
			}catch(Exception){
				Debug.Log("RenlatiaU5 error no adtoaddelay found in xml..");
			}
			// With a delay of 90 the next load is requested 75 seconds after a show. Delays under
			// 15 would make that negative, so the request comes after 1 second instead.
			if(AdmobTimer<15){
				requestAt =1;
				adshowenAt=-1;
			}else{
				requestAt= AdmobTimer-15;
				adshowenAt=-AdmobTimer;
			}
			
			if((needMenuAd && stParts[0] != null) || testingBuild){
				ImageLoader.mee.loadImageForMenuAd(stParts[0], menuAdImgPath);
				neededtext=stParts[0];

            }

			//----------- MENU JOBS

			if(stParts[1] !=null && stParts[1]!="0"){
				// A part-1 value of "0" turns interstitials off. A testing build still puts them
				// on the menu page.
				checkpages(stParts[1], ACTION_Chart);
			}else if(testingBuild){
				checkpages("1", ACTION_Chart);
			}
		
			if(stParts[2] != null){					
				checkpages(stParts[2], ACTION_Admob);
			}
			// Starts the rating-prompt clock from the moment the config arrives.
			popUpTiming=Time.time;
			print("Pellato(TM) Adsetup_200 (23 July 2015),ONE time only");	
			// Each pref is given a "false" default only once, so later purchase or rating state is
			// kept.
			if(!PlayerPrefs.HasKey(NoAdsDone)){
				PlayerPrefs.SetString(NoAdsDone,"false");
			}
			if(!PlayerPrefs.HasKey("rated")){	
				PlayerPrefs.SetString("rated","false");
			}
			if(!PlayerPrefs.HasKey("ratedWithCoins")){
				PlayerPrefs.SetString("ratedWithCoins","false");
			}
			// The exit-page link needs both nodes and an exitlinkto on mg1. Portrait games use
			// mg1, and other games use mg2 only if mg2 has the attribute too.
			if(xmlDoc.SelectNodes("gameconfigs/mg1") !=null && xmlDoc.SelectNodes("gameconfigs/mg2")!=null && xmlDoc.SelectNodes("gameconfigs/mg1")[0]!=null && xmlDoc.SelectNodes("gameconfigs/mg1")[0].Attributes.GetNamedItem("exitlinkto") != null){
				if(ImageLoader.mee.isPortraitGame){
					BribeviaMoreGames.ExitPageURL = xmlDoc.SelectNodes("gameconfigs/mg1")[0].Attributes.GetNamedItem ("exitlinkto").Value;
				}else if(xmlDoc.SelectNodes("gameconfigs/mg2")[0]!=null && xmlDoc.SelectNodes("gameconfigs/mg2")[0].Attributes.GetNamedItem("exitlinkto") != null){
					
					BribeviaMoreGames.ExitPageURL = xmlDoc.SelectNodes("gameconfigs/mg2")[0].Attributes.GetNamedItem ("exitlinkto").Value;
				}

			}if(!needMenuAd){
				// With no menu ad to wait for, the menu scene loads after the loader's configured
				// delay. The LoadedNextScene flag stops the 10-second fallback from loading it
				// again.
				Invoke("loadmenusomedelay", ImageLoader.mee.menuLevelLoadTime);
			}
			string xmlVersionNew = (mee.xmlDoc).SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("levelxmlversion").Value;
			string xmlVersionCurrent = PlayerPrefs.GetString("XMLVersionNew",string.Empty);
			// On the first run the stored value is empty, so any non-empty version flags a
			// level-XML update. A matching version leaves the flag alone.
			if(xmlVersionNew != xmlVersionCurrent){
				GameConfigs2015.ShouldUpdateXML=true;
				PlayerPrefs.SetString("XMLVersionNew",xmlVersionNew);
			}
			GameConfigs2015.SetSkipLevel();
			// Feeds the update check in runActions.
			playStoreVersion = (mee.xmlDoc).SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("gameversion").Value;
			string isFullscreen = (mee.xmlDoc).SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("isfullscreen").Value;
			if(isFullscreen == "true"){
				Screen.fullScreen=true;
			}else{
				Screen.fullScreen=false;
			}

			// InvariantCulture makes "1.3" parse the same on devices whose locale uses a comma as
			// the decimal separator.
			LcAdDelay = float.Parse((mee.xmlDoc).SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("lcaddelay").Value, System.Globalization.CultureInfo.InvariantCulture);
			LfAdDelay= float.Parse((mee.xmlDoc).SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("lfaddelay").Value, System.Globalization.CultureInfo.InvariantCulture);

			
			GameConfigs2015.mee. setMoreGames();
			XmlNode skipNode =  (mee.xmlDoc).SelectNodes("gameconfigs/skip")[0];
			// "5_12_20" becomes [5, 12, 20]. The length test skips single-character values, so "5"
			// leaves the list as it was. A non-numeric part throws.
			if(skipNode.Attributes.GetNamedItem("subcribeon") != null && skipNode.Attributes.GetNamedItem("subcribeon").Value.Length>1){
				string[] subscribeLevels = skipNode.Attributes.GetNamedItem("subcribeon").Value.Split('_');
				mee.SubscribePopupInThisLevels=new List<int>();
				for(int i=0; i<subscribeLevels.Length; i++){
					mee.SubscribePopupInThisLevels.Add(int.Parse(subscribeLevels[i]));
				}
			}
			// An empty value sets 0. A missing attribute leaves the earlier value.
			if(skipNode.Attributes.GetNamedItem("fbcoinsgive") != null ){
				if(skipNode.Attributes.GetNamedItem("fbcoinsgive").Value.Length>0){
					isFBShareCoinsGive = int.Parse(skipNode.Attributes.GetNamedItem("fbcoinsgive").Value);
				}else{
					isFBShareCoinsGive = 0;
				}
			}
	}
	
	/// <summary>
	/// Invoked after parsing when there is no menu ad. The static LoadedNextScene flag makes this
	/// and loadNextSceneForceFully start the menu load only once between them.
	/// </summary>
	void loadmenusomedelay(){
		Debug.Log("LoadingMenu isOnDemandLevel="+LoadedNextScene);
		if(!LoadedNextScene ){
			LoadedNextScene=true;
			ImageLoader.mee.AsyncOperationObj = Application.LoadLevelAsync(ImageLoader.mee.menuLevelName);	
		}
	}
	public static bool LoadedNextScene=false;
	IEnumerator loadNextSceneForceFully(float waitTime)
		{
		yield return new WaitForSeconds(waitTime); 
		if(!LoadedNextScene ){
			LoadedNextScene=true;
		Debug.Log("-- Loading next scene forcefully");
			ImageLoader.mee.AsyncOperationObj = Application.LoadLevelAsync(ImageLoader.mee.menuLevelName);
			
		}
	}
	void Update(){
		checkBackKey();
		
	}
	/// <summary>
	/// Per-page action lists filled by checkpages and run by loadActions. Being static, they
	/// outlive scene changes.
	/// </summary>
	public static List<string>MENUfs=new List<string>();
	public static List<string>INGAMEfs=new List<string>();
	public static List<string>LEVELCOMPLETEfs=new List<string>();
	public static List<string>LEVELFAILfs=new List<string>();
	public static List<string>OTHERSfs=new List<string>();
	public static	string MENU_page="menupage";
	public static	string INGAME_page="ingamepage";
	public static	string LEVELCOMPLETE_page="levelcompletpage";
	public static	string LEVELFAIL_page="levelfailpage";
	public static	string OTHER_page="otherspage";
	public static	string ACTION_Promo="Actionpromo";
	public static	string myReferrer=string.Empty;
	void myreferrer(string referrer){
		myReferrer=referrer;
	}
	public static	string myEmailJava = string.Empty;

	public static bool ShowDiscountPopup=false;
	public static string[] NewPlayMoreGames=new string[]{"com.timuzsolutions.cookieparadise", "com.timuzsolutions.farmparadise","com.timuzsolutions.cakejam"};
	
	
	public static string ACTION_Admob="Actionadmob";
	public static string ACTION_Chart="Actionchartboost";
	
	
	
	
	
	/// <summary>
	/// Set only when the menu ad is needed. imageloader passes it again, together with neededtext.
	/// </summary>
	static string menuAdImgPath = string.Empty;
	public static string menuAdClickLink = string.Empty;
	public static string MoreAdClickLink = string.Empty;
	public static string NoAdsDone="noadsdata";
	
	public static bool ismoreGamesShowing=false;
	public static bool IsFBLoggedIn=false;
	/// <summary>
	/// Static, so the first-load request and the update-popup window happen once per run.
	/// </summary>
	static bool firstTimeAdmob=true;
	/// <summary>
	/// With an empty idd the native popup is called without the id argument. Otherwise idd is
	/// passed as a fifth argument.
	/// </summary>
	public void showCustomPopup(string message, string yesbuttonname, string caclebutonname, string titlee="",string idd =""){
		Debug.Log("showCustomPopup "+idd);
		if(idd==string.Empty){
			new AndroidJavaClass("com.example.passmsg.MainActivity").CallStatic("SHOWPOPUP",message,yesbuttonname, caclebutonname,titlee);
		}else{
			new AndroidJavaClass("com.example.passmsg.MainActivity").CallStatic("SHOWPOPUP",message,yesbuttonname, caclebutonname,titlee,idd);
		}
	}
	public static float LcAdDelay=1.3f;
	public static float LfAdDelay=0.7f;

	public static string gamePackageID = string.Empty;

	public static string playStoreVersion="0.1";
	
	
	public void shareWhatsapp(string msg){
		jarclass ("shareWhatsapp", msg);
	}
	public void shareTwitter(string msg){
		jarclass ("shareTwitter", msg);
	}
	public void shareFBMessenger(string msg){
		jarclass ("shareFBMessenger", msg);
	}
	public void jarToast(string msgg){
		jarclass ("showUnityMsg", msgg);
	}
	/// <summary>
	/// Shared by the share and toast helpers. It calls the named static native method with one
	/// string, then logs it.
	/// </summary>
	public void jarclass(string method,string msgg){
		new AndroidJavaClass("com.example.passmsg.MainActivity").CallStatic(method,msgg);
		Debug.Log("JarClass Method="+method+" LogMsg="+msgg);
	}
	
	public void usePromoCode(string message,string  codee){
		new AndroidJavaClass("com.example.passmsg.MainActivity").CallStatic("showPromoCode",message,codee);
	}
	

	/// <summary>
	/// The native side answers with a string, and only the exact text "true" counts as installed.
	/// </summary>
	public static bool isGameInstalled (string gamePackageID)
	{
		string yes=new AndroidJavaClass("com.example.passmsg.MainActivity").CallStatic<string>("isInstalled",gamePackageID);
		if (yes=="true"){
			return true;
		}else{
			return false;
		}
	}
	public void clickstorePHP(string to , string typee){
		
		
		StartCoroutine (clickstore(to,typee));
	}
	/// <summary>
	/// Reports a click with gamePackageID as the source and the given target and type. Success or
	/// failure is only logged.
	/// </summary>
	IEnumerator clickstore(string to, string typee){
		
		WWW www = new WWW ("http://tracker.example/gamedownload/click.php?click_from="+gamePackageID+"&click_to="+to+"&click_type="+typee);
		yield return www;
		if (www.error == null) {
			print("prirovex stored click to server.."+to+" "+typee);
		} else {
			print("Error at click to server.."+www.error);
		}
	}
	IEnumerator installstore(){
		WWW www = new WWW ("http://tracker.example/gamedownload/installcount.php?gamesid="+gamePackageID);
		yield return www;
		if (www.error == null) {
			print("prirovex stored install to server..");
		} else {
			print("Error at install to server.."+www.error);
		}
	}
	/// <summary>
	/// Asks the image loader for the menu-ad image, using the text and path saved during parsing.
	/// </summary>
	public static void imageloader(){
		ImageLoader.mee.loadImageForMenuAd(neededtext, menuAdImgPath);
	}

}
