using UnityEngine;

/// <summary>
/// The extra buttons, shown on the menu only.
/// </summary>
public class PlusButtonsAPIExample : MonoBehaviour {

	public static PlusButtonsAPIExample mee;

	void Awake(){
		mee=this;
	}
	public void HideButtons(){
		gameObject.SetActive(false);
	}
}
