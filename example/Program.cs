// The start: the host's part. The engine would load the splash scene and play it; this builds the
// splash scene's objects as a game sets them, then plays frames of game time.
using UnityEngine;

public static class Program {

	// The splash object with gameConfigs and its companions, as the scene holds them.
	public static gameConfigs BuildSplash(string settingsLink){
		AndroidJavaClass.replies["getVersionName"] = "1.0";
		AndroidJavaClass.replies["SHOWADMOB"] = "ca-app-pub-0000000000000000/0000000000";
		GameObject splash = new GameObject("Splash");
		gameConfigs configs = splash.AddComponent<gameConfigs>();
		configs.gameName = "Example Game";
		configs.adMobID = "ca-app-pub-0000000000000000";
		configs.gameXML_ID = 1;
		configs.testingBuild = false;
		if(!string.IsNullOrEmpty(settingsLink)){
			configs.xmlPaths3 = settingsLink;
		}
		splash.AddComponent<ImageLoader>().menuLevelName = "Menu";
		splash.AddComponent<GameConfigs2015>();
		splash.AddComponent<AdNetworks>();
		configs.updatePopup = new GameObject("UpdatePopup");
		configs.updatePopup.SetActive(false);
		configs.AsyncLoaderObj = new GameObject("AsyncLoader");
		configs.AsyncLoaderObj.AddComponent<AsyncLoader>();
		new GameObject("PlusButtons").AddComponent<PlusButtonsAPIExample>();
		return configs;
	}

	// dotnet run -- [settings link] [pages...]: each page runs once the menu has loaded, 2 s apart.
	public static int Main(string[] args){
		gameConfigs configs = BuildSplash(args.Length > 0 ? args[0] : null);
		int page = 1;
		while(Time.time < 12 || page < args.Length){
			Engine.Play(1);
			if(page < args.Length && Application.loadedLevelName == "Menu" && Time.time % 2 == 0){
				configs.runActions(args[page++], 1);
			}
		}
		// The player presses the back key once.
		Input.Press(KeyCode.Escape);
		Engine.Play(Engine.step);
		return 0;
	}
}
