// Stand-in for the Unity Ads service, which can't be reached here.
namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static bool isInitialized;
		public static void Initialize(string gameId, bool testMode){
			isInitialized = true;
			Debug.Log("Unity Ads initialised: "+gameId+" testMode="+testMode);
		}
	}
}
