using UnityEngine;

/// <summary>
/// The loading screen behind gameConfigs.AsyncLoaderObj: showme and hideme are its messages.
/// </summary>
public class AsyncLoader : MonoBehaviour {

	void showme(){
		gameObject.SetActive(true);
	}
	void hideme(){
		gameObject.SetActive(false);
	}
}
