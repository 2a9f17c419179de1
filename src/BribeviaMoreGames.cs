using UnityEngine;

/// <summary>
/// The more-games page; ExitPageURL is the exit page's link from the settings.
/// </summary>
public class BribeviaMoreGames : MonoBehaviour {

	public static string ExitPageURL;
}
