/*
 * Runs the game through the engine's frame loop and checks what the splash object's settings code
 * is expected to do. It checks which settings source gets parsed, what lands in the program's
 * statics, which native calls, ad events and analytics hits are made, and when the menu scene
 * loads. Each test calls Run first, which resets every static and captures the console. The test
 * then moves game time on with Engine.Play and reads the outcome from the log,
 * AndroidJavaClass.calls, AdNetworks.received, Analytics.hits and the statics. Settings writes
 * edited copies of the bundled allcommon.xml to temporary files, so a test can pass one as the
 * settings link or the backup link.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// gameConfigs and the engine keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameConfigsTests {

	/// <summary>
	/// The console output of the current run; Run replaces it, so Count sees only lines written
	/// since the last Run.
	/// </summary>
	StringWriter log;
	/// <summary>
	/// Read once from the Resources folder beside the program; Settings edits copies of this text,
	/// never the file itself.
	/// </summary>
	static string bundled = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "allcommon.xml"));
	/// <summary>
	/// Values of every non-constant static, recorded on the first Run; collections are kept as the
	/// same object, which is why Run also empties them.
	/// </summary>
	static Dictionary<FieldInfo, object> startValues;

	// A new run of the game: every static of the program back to its start value (collections
	// emptied), the console captured, and the splash object built as the start builds it.
	gameConfigs Run(string settingsLink){
		// Recorded on the first call only, before that run builds anything; every later Run
		// restores from it.
		if(startValues == null){
			startValues = new Dictionary<FieldInfo, object>();
			foreach(Type type in typeof(gameConfigs).Assembly.GetTypes()){
				foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)){
					// Const fields have no storage to set, so they are left out.
					if(!field.IsLiteral){
						startValues[field] = field.GetValue(null);
					}
				}
			}
		}
		// Setting the field back and then calling a parameterless Clear empties lists,
		// dictionaries and sets filled by the last run, such as calls, replies, behaviours,
		// pending and prefs; Engine.frame goes back to 0, so Time.time restarts at 0.
		foreach(KeyValuePair<FieldInfo, object> start in startValues){
			start.Key.SetValue(null, start.Value);
			MethodInfo clear = start.Key.FieldType.GetMethod("Clear", Type.EmptyTypes);
			if(start.Value != null && clear != null){
				clear.Invoke(start.Value, null);
			}
		}
		// Debug.Log, LogWarning and LogError all write through Console.WriteLine, so this writer
		// catches all of them.
		log = new StringWriter();
		Console.SetOut(log);
		// BuildSplash fills replies again after the clear, so each test starts with the version
		// name and SHOWADMOB answers.
		return Program.BuildSplash(settingsLink);
	}

	// The bundled settings with each (old, new) pair replaced, in a file on this machine.
	static string Settings(params string[] edits){
		// Edits come in pairs, old text then new; Assert.Contains fails the test when an old text
		// is not in the bundled file, so an edit can't quietly do nothing. Replace changes every
		// occurrence.
		string xml = bundled;
		for(int i = 0; i < edits.Length; i += 2){
			Assert.Contains(edits[i], xml);
			xml = xml.Replace(edits[i], edits[i + 1]);
		}
		// A new file per call, so a settings link and a backup link in one test don't overwrite
		// each other.
		string path = Path.GetTempFileName();
		File.WriteAllText(path, xml);
		return path;
	}

	/// <summary>
	/// Only whole lines equal to line are counted, so a longer line that merely contains it is not.
	/// </summary>
	int Count(string line){
		return log.ToString().Split(Environment.NewLine).Count(l => l == line);
	}

	/// <summary>
	/// Calls are recorded as name(args), so SHOWADMOB counts every call of that method, while
	/// showUnityMsg(Check: counts only toasts that begin with Check:.
	/// </summary>
	static int Calls(string prefix){
		return AndroidJavaClass.calls.Count(c => c.StartsWith(prefix));
	}

	[Fact]
	public void StartUpFallsBackToTheBundledSettingsAndAppliesThemOnACommaDecimalDevice(){
		// The device culture writes 1.5 as 1,5; the delays asserted below are expected to come out
		// the same under it.
		CultureInfo device = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		device.NumberFormat.NumberDecimalSeparator = ",";
		device.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = device;
		gameConfigs game = Run(null);
		Engine.Play(1);
		// Put back right after the run, so later tests parse under the invariant culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// With no settings link, both the S3 and the backup fetch fail, and the expected values
		// are those of the bundled file.
		Assert.Contains("Unity XMl S3 ERROR111", log.ToString());
		Assert.Contains("Unity XMl Backup ERROR22", log.ToString());
		Assert.Equal("https://example.com/lf4", gameConfigs.LFADD4URL);
		Assert.Equal(new[]{ gameConfigs.ACTION_Chart, gameConfigs.ACTION_Admob }, gameConfigs.LEVELFAILfs);
		Assert.Equal(60, game.AdmobTimer);
		Assert.Equal("https://example.com/exit-landscape", BribeviaMoreGames.ExitPageURL);
		Assert.Equal(3, GameConfigs2015.SkipLevel);
		Assert.Equal("1.0", gameConfigs.playStoreVersion);
		Assert.True(Screen.fullScreen);
		Assert.Equal(1.5f, gameConfigs.LcAdDelay);
		Assert.Equal(1f, gameConfigs.LfAdDelay);
		Assert.Equal(new List<int>{ 5, 10, 15 }, game.SubscribePopupInThisLevels);
		Assert.Equal(50, gameConfigs.isFBShareCoinsGive);
		Assert.Contains("SetIDsToJar(ca-app-pub-0000000000000000, Example Game)", AndroidJavaClass.calls);
		Assert.Equal(0, Calls("showUnityMsg"));
		Assert.True(Advertisement.isInitialized);
	}

	[Fact]
	public void StartUpToastsEachUnsetFieldAndTheTestingBuild(){
		// Four fields set to their unset or testing values give four Check: toasts, and the
		// settings are still applied.
		gameConfigs game = Run(null);
		game.gameName = "yourgamename";
		game.adMobID = "admobid";
		game.gameXML_ID = 0;
		game.testingBuild = true;
		Engine.Play(1);
		Assert.Equal(4, Calls("showUnityMsg(Check:"));
		Assert.Equal("https://example.com/lf4", gameConfigs.LFADD4URL);
	}

	[Fact]
	public void OnlyTheFirstSettingsThatAnswerAreParsed(){
		// The settings link answers here, so the backup, whose lf4 link is changed, must not be
		// parsed; a single MENUfs entry is expected.
		gameConfigs game = Run(Settings());
		game.backupLink = Settings("https://example.com/lf4\"", "https://example.com/backup\"");
		Engine.Play(1);
		Assert.Equal("https://example.com/lf4", gameConfigs.LFADD4URL);
		Assert.Single(gameConfigs.MENUfs);

		// Without a settings link, the backup is the first to answer, so its changed link is kept.
		game = Run(null);
		game.backupLink = Settings("https://example.com/lf4\"", "https://example.com/backup\"");
		Engine.Play(1);
		Assert.Contains("Renlatia xml is loading from backup path", log.ToString());
		Assert.Equal("https://example.com/backup", gameConfigs.LFADD4URL);
		Assert.Single(gameConfigs.MENUfs);
	}

	[Fact]
	public void MenuLoadsOnceMenuLevelLoadTimeAfterTheParse(){
		Run(Settings());
		// 25 frames reach 3.125 s with no scene; the menu is expected on the next frame, at 3.25
		// s, and only once even after 12 more seconds.
		Engine.Play(3.125f);
		Assert.Null(Application.loadedLevelName);
		Engine.Play(Engine.step);
		Assert.Equal("Menu", Application.loadedLevelName);
		Engine.Play(12);
		Assert.Equal(1, Count("Loaded scene Menu"));
	}

	[Fact]
	public void MenuLoadsAtTenSecondsWhenNothingParses(){
		gameConfigs game = Run(null);
		// A missing resource name with no settings link leaves nothing to parse: 79 frames (9.875
		// s) show no scene, and the forced load comes at 10 s.
		game.xmlNameInResouse = "missing";
		Engine.Play(9.875f);
		Assert.Null(Application.loadedLevelName);
		Engine.Play(Engine.step);
		Assert.Contains("-- Loading next scene forcefully", log.ToString());
		Assert.Equal(1, Count("Loaded scene Menu"));
		Assert.Empty(gameConfigs.MENUfs);
	}

	[Fact]
	public void EachPageRunsItsActionsAndAdEvent(){
		gameConfigs game = Run(null);
		// Four seconds lets the menu load first. LEVELCOMPLETE and LEVELFAIL each send
		// showInterstitial before their ad event. The analytics hits start with this run's two
		// settings errors, then one pagesn hit for every page but OTHER.
		Engine.Play(4);
		foreach(string page in new[]{ gameConfigs.MENU_page, gameConfigs.INGAME_page, gameConfigs.LEVELCOMPLETE_page, gameConfigs.LEVELFAIL_page, gameConfigs.OTHER_page }){
			game.runActions(page, 1);
		}
		Assert.Equal(new[]{ "onMenuPageAdEvent", "onIngamePageEvent", "showInterstitial", "onLevelCompletePageAdEvent", "showInterstitial", "onLevelFailPageAdEvent", "onOthersPageAdEvent" }, AdNetworks.received);
		Assert.Equal(new[]{ "gamexml/s3error", "gamexml/backupsiteerror", "pagesn/Menu", "pagesn/INGame", "pagesn/LComplete", "pagesn/LFail" }, Analytics.hits);
		Assert.Equal(1, Calls("SHOWADMOB"));
		// Every message sent to the splash object is expected to find a receiver on AdNetworks.
		Assert.DoesNotContain("no receiver", log.ToString());
	}

	[Fact]
	public void AdmobIsPacedAndTheRatingPromptFillsTheGaps(){
		// Admob shows at 1 s, and LOADADMOB is expected 45 s later: none by 45.875 s, one on the
		// frame at 46 s.
		gameConfigs game = Run(null);
		Engine.Play(1);
		game.runActions(gameConfigs.OTHER_page, 1);
		Assert.Equal(1, Calls("SHOWADMOB"));
		Engine.Play(44.875f);
		Assert.Equal(0, Calls("LOADADMOB"));
		Engine.Play(Engine.step);
		Assert.Equal(1, Calls("LOADADMOB"));

		// With ratingTimeInSec 10, pages at 1 s and 2 s bring no prompt. At 11 s, two pages inside
		// the admob gap bring one SHOWRATING and no second SHOWADMOB. At 42 s, the rated
		// preference stops further prompts.
		Run(null).ratingTimeInSec = 10;
		Engine.Play(1);
		gameConfigs.mee.runActions(gameConfigs.OTHER_page, 1);
		Engine.Play(1);
		gameConfigs.mee.runActions(gameConfigs.OTHER_page, 1);
		Assert.Equal(0, Calls("SHOWRATING"));
		Engine.Play(9);
		gameConfigs.mee.runActions(gameConfigs.OTHER_page, 1);
		gameConfigs.mee.runActions(gameConfigs.OTHER_page, 1);
		Assert.Equal(1, Calls("SHOWRATING"));
		Assert.Equal(1, Calls("SHOWADMOB"));
		Engine.Play(31);
		PlayerPrefs.SetString("rated", "true");
		gameConfigs.mee.runActions(gameConfigs.OTHER_page, 1);
		Assert.Equal(1, Calls("SHOWRATING"));
	}

	[Fact]
	public void AnAdmobReplyOfTwoCharactersIsNotReadyAndTheNoAdsFlagStopsIt(){
		gameConfigs game = Run(null);
		Engine.Play(1);
		// A two-character reply is expected to count as not ready: SHOWADMOB is called again on
		// the next page, and one LOADADMOB follows.
		AndroidJavaClass.replies["SHOWADMOB"] = "ok";
		game.runActions(gameConfigs.OTHER_page, 1);
		game.runActions(gameConfigs.OTHER_page, 1);
		Assert.Equal(2, Calls("SHOWADMOB"));
		Assert.Equal(1, Calls("LOADADMOB"));

		game = Run(null);
		Engine.Play(1);
		// With NoAdsDone set to true, neither Admob nor the level-fail interstitial is expected.
		PlayerPrefs.SetString(gameConfigs.NoAdsDone, "true");
		game.runActions(gameConfigs.OTHER_page, 1);
		game.runActions(gameConfigs.LEVELFAIL_page, 1);
		Assert.Equal(0, Calls("SHOWADMOB"));
		Assert.DoesNotContain("showInterstitial", AdNetworks.received);
	}

	[Fact]
	public void RotationAlternatesAdmobAndTheInterstitial(){
		// With the edited suffix, Admob shows at 1 s, the page 61 s later sends showInterstitial
		// instead, and the page after another 61 s shows Admob again.
		gameConfigs game = Run(Settings("_12345\"", "_r5\""));
		Engine.Play(1);
		game.runActions(gameConfigs.OTHER_page, 1);
		Engine.Play(61);
		game.runActions(gameConfigs.OTHER_page, 1);
		Assert.Equal(1, Calls("SHOWADMOB"));
		Assert.Equal(new[]{ "onOthersPageAdEvent", "showInterstitial", "onOthersPageAdEvent" }, AdNetworks.received);
		Engine.Play(61);
		game.runActions(gameConfigs.OTHER_page, 1);
		Assert.Equal(2, Calls("SHOWADMOB"));
	}

	[Fact]
	public void AdToAdDelayUnderFifteenSecondsRequestsAfterOneAndANonNumberKeepsTheTimer(){
		// An adtoaddelay of 10 is expected to bring LOADADMOB one second after the show at 10 s.
		gameConfigs game = Run(Settings("adtoaddelay=\"60\"", "adtoaddelay=\"10\""));
		Engine.Play(10);
		game.runActions(gameConfigs.OTHER_page, 1);
		Engine.Play(1);
		Assert.Equal(1, Calls("LOADADMOB"));

		// A non-number logs the error and leaves AdmobTimer at 90, while the bundled 60 gives 60.
		game = Run(Settings("adtoaddelay=\"60\"", "adtoaddelay=\"soon\""));
		Engine.Play(1);
		Assert.Equal(90, game.AdmobTimer);
		Assert.Contains("RenlatiaU5 error no adtoaddelay found in xml..", log.ToString());
	}

	[Fact]
	public void MenuPageShowsTheUpdatePopupOnceForANewerStoreVersionAndKeepsTheReferrer(){
		// A settings gameversion of 1.10 against a version name of 1.9 is expected to show the
		// popup, so 1.10 must rank above 1.9. A second MENU page must not show it again.
		gameConfigs game = Run(Settings("gameversion=\"1.0\"", "gameversion=\"1.10\""));
		AndroidJavaClass.replies["getVersionName"] = "1.9";
		AndroidJavaClass.replies["getReferrernow"] = "utm_source=friend";
		Engine.Play(1);
		game.runActions(gameConfigs.MENU_page, 1);
		Assert.True(game.updatePopup.activeSelf);
		Assert.Equal("utm_source=friend", gameConfigs.myReferrer);
		game.updatePopup.SetActive(false);
		game.runActions(gameConfigs.MENU_page, 1);
		Assert.False(game.updatePopup.activeSelf);

		// 1.0.1 against the version name 1.0 also shows the popup, and the bundled 1.0 against 1.0
		// does not.
		game = Run(Settings("gameversion=\"1.0\"", "gameversion=\"1.0.1\""));
		Engine.Play(1);
		game.runActions(gameConfigs.MENU_page, 1);
		Assert.True(game.updatePopup.activeSelf);

		game = Run(null);
		Engine.Play(1);
		game.runActions(gameConfigs.MENU_page, 1);
		Assert.False(game.updatePopup.activeSelf);
	}

	[Fact]
	public void SubscribeLevelsAndShareCoinsFollowTheirAttributes(){
		// With subcribeon cut to the single value 5, the list set beforehand is expected
		// unchanged, and an empty fbcoinsgive sets the coins to 0.
		gameConfigs game = Run(Settings("subcribeon=\"5_10_15\"", "subcribeon=\"5\"", "fbcoinsgive=\"50\"", "fbcoinsgive=\"\""));
		game.SubscribePopupInThisLevels = new List<int>{ 2 };
		gameConfigs.isFBShareCoinsGive = 7;
		Engine.Play(1);
		Assert.Equal(new List<int>{ 2 }, game.SubscribePopupInThisLevels);
		Assert.Equal(0, gameConfigs.isFBShareCoinsGive);

		// Removing the attribute with its leading space keeps the earlier 7.
		Run(Settings(" fbcoinsgive=\"50\"", ""));
		gameConfigs.isFBShareCoinsGive = 7;
		Engine.Play(1);
		Assert.Equal(7, gameConfigs.isFBShareCoinsGive);
	}

	[Fact]
	public void NativeCallsReachTheNativeClass(){
		gameConfigs game = Run(null);
		game.shareWhatsapp("hi");
		game.shareTwitter("hi");
		game.shareFBMessenger("hi");
		game.sendGmailFeebBack("subject", "text");
		game.jarToast("toast");
		game.usePromoCode("enter", "CODE");
		game.showCustomPopup("msg", "yes", "no");
		game.showCustomPopup("msg", "yes", "no", "title", "7");
		game.loadAdmobForMenu();
		game.loadAdmobForMenu();
		// Null arguments join as empty text, hence the trailing commas. Two loadAdmobForMenu calls
		// give one LOADADMOB.
		Assert.Equal(new[]{ "shareWhatsapp(hi)", "shareTwitter(hi)", "shareFBMessenger(hi)", "sendGmail(subject, text, )", "showUnityMsg(toast)", "showPromoCode(enter, CODE)", "SHOWPOPUP(msg, yes, no, )", "SHOWPOPUP(msg, yes, no, title, 7)", "LOADADMOB()" }, AndroidJavaClass.calls);
		// isGameInstalled is expected true only for the reply true; no reply or yes gives false.
		Assert.False(gameConfigs.isGameInstalled("com.example.other"));
		AndroidJavaClass.replies["isInstalled"] = "yes";
		Assert.False(gameConfigs.isGameInstalled("com.example.other"));
		AndroidJavaClass.replies["isInstalled"] = "true";
		Assert.True(gameConfigs.isGameInstalled("com.example.other"));
		gameConfigs.moreGames();
		Assert.Equal(1, Count("OpenURL https://play.google.com/store/search?q=bribevia&hl=en"));
	}

	[Fact]
	public void TrackingLogsTheServersErrorAndPingsTheInstallOnlyOnTheFirstRun(){
		gameConfigs game = Run(null);
		// Both the click and the first-run install report are expected to log their errors.
		game.clickstorePHP("com.example.other", "menu");
		Engine.Play(1);
		Assert.Contains("Error at click to server..", log.ToString());
		Assert.Contains("Error at install to server..", log.ToString());

		Run(null);
		// Set before the first frame, firsttimeinstall stops the install report.
		PlayerPrefs.SetString("firsttimeinstall", "true");
		Engine.Play(1);
		Assert.DoesNotContain("install to server", log.ToString());
	}

	[Fact]
	public void SceneChangesHideTheLoaderAndThePlusButtonsOutsideTheMenu(){
		gameConfigs game = Run(null);
		game.AsyncLoaderObj.SetActive(false);
		game.showAsyncLoader();
		Assert.True(game.AsyncLoaderObj.activeSelf);
		// LoadLevelAsync calls OnLevelWasLoaded on every behaviour: the loader hides on any scene,
		// and the plus buttons stay on Menu and hide on Level1.
		Application.LoadLevelAsync("Menu");
		Assert.False(game.AsyncLoaderObj.activeSelf);
		Assert.True(PlusButtonsAPIExample.mee.gameObject.activeSelf);
		Application.LoadLevelAsync("Level1");
		Assert.False(PlusButtonsAPIExample.mee.gameObject.activeSelf);
	}

	[Fact]
	public void MenuAdPictureLoadsBeforeTheMenuAndImageloaderLoadsItAgain(){
		string picture = Path.GetTempFileName();
		File.WriteAllBytes(picture, new byte[]{ 1, 2, 3 });
		// A three-byte temp file takes the picture link's place, and need set to true turns the
		// menu ad on. The menu then comes one frame later than without the ad, at 3.375 s.
		Run(Settings("need=\"false\"", "need=\"true\"", "https://example.com/menuad-landscape.png", picture));
		Engine.Play(3.25f);
		Assert.Equal(new byte[]{ 1, 2, 3 }, ImageLoader.mee.menuAdTexture.bytes);
		Assert.Equal("Play our new game", ImageLoader.mee.menuAdText);
		Assert.Equal(picture, gameConfigs.FirstTextureURL);
		Assert.Null(Application.loadedLevelName);
		Engine.Play(Engine.step);
		Assert.Equal("Menu", Application.loadedLevelName);
		ImageLoader.mee.menuAdTexture = null;
		// Loading again through imageloader refills the texture without a second menu load.
		gameConfigs.imageloader();
		Engine.Play(4);
		Assert.NotNull(ImageLoader.mee.menuAdTexture);
		Assert.Equal(1, Count("Loaded scene Menu"));

		// A missing picture logs the error, and the menu still loads by 3.375 s.
		Run(Settings("need=\"false\"", "need=\"true\"", "https://example.com/menuad-landscape.png", picture + ".missing"));
		Engine.Play(3.375f);
		Assert.Contains("Menu ad image ERROR", log.ToString());
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PortraitGamesTakeTheirExitLinkAndANewLevelXmlVersionAsksForOneUpdate(){
		Run(null);
		// A portrait game takes the portrait exit link. The first promoted game not installed
		// becomes the more-games link, and a new XMLVersionNew asks for one update.
		ImageLoader.mee.isPortraitGame = true;
		Engine.Play(1);
		Assert.Equal("https://example.com/exit-portrait", BribeviaMoreGames.ExitPageURL);
		Assert.Equal("https://play.google.com/store/apps/details?id=com.timuzsolutions.cookieparadise", gameConfigs.MoreAdClickLink);
		Assert.True(GameConfigs2015.ShouldUpdateXML);
		Assert.Equal("1", PlayerPrefs.GetString("XMLVersionNew"));

		Run(null);
		// With XMLVersionNew already 1, no update is asked; with every game reported installed,
		// MoreAdClickLink is expected to stay empty.
		PlayerPrefs.SetString("XMLVersionNew", "1");
		AndroidJavaClass.replies["isInstalled"] = "true";
		Engine.Play(1);
		Assert.False(GameConfigs2015.ShouldUpdateXML);
		Assert.Equal(string.Empty, gameConfigs.MoreAdClickLink);
	}

	[Fact]
	public void TheBackKeyIsCheckedUnlessTheSubscribePopupIsOpen(){
		Run(null);
		// Each Escape counts for one frame. The first is expected to log done once, and while
		// IsSubscribePopupOpened is true the second logs nothing more.
		Input.Press(KeyCode.Escape);
		Engine.Play(Engine.step);
		Assert.Equal(1, Count("done"));
		gameConfigs.IsSubscribePopupOpened = true;
		Input.Press(KeyCode.Escape);
		Engine.Play(Engine.step);
		Assert.Equal(1, Count("done"));
	}
}
