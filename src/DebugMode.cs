/*
 * On Start, clears every saved PlayerPrefs key when the static deletePrefs flag is set, logging a
 * warning first.
 */
using UnityEngine;

public class DebugMode : MonoBehaviour {

	public static bool isDebugMode         = false;
	public static bool deletePrefs         = false;
	// Use this for initialization
	void Start () {

		if ( deletePrefs ) {
			Debug.LogWarning ("-----> DELETED ALL PLAYER PREFS <-----");
			PlayerPrefs.DeleteAll ();
		}

		if( isDebugMode ) {
		}
	}
}
