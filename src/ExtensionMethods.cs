/*
 * Extension methods that write log messages; the MonoBehaviour overloads start a coroutine that
 * waits the given seconds, zero for the one-argument form, then logs the target's name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class ExtensionMethods {
	public static void EnableGameObject( this GameObject go ) {
		Debug.Log ("Enable Gameobject");
	}

	public static void DisableGameObject( this GameObject go ) {
		Debug.Log ("Disable Gameobject");
	}

	public static void EnableDisableAfterSomeTime( this MonoBehaviour m, bool enable ) {
		m.StartCoroutine( EnableDisableAfterSomeTime_CO(m.gameObject, 0f, enable) );
	}

	public static void EnableDisableAfterSomeTime( this MonoBehaviour m, GameObject go, float waitTime, bool enable ) {
		// The coroutine runs on m, so destroying m or deactivating its object stops it before the
		// log.
		m.StartCoroutine( EnableDisableAfterSomeTime_CO(go, waitTime, enable) );
	}

	static IEnumerator EnableDisableAfterSomeTime_CO( GameObject go, float waitTime, bool enable ) {
		yield return new WaitForSeconds (waitTime);
		Debug.Log ("Hello...! : "+go.name);
	}
}
