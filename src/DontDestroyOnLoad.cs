/*
 * Keeps the attached GameObject alive across scene loads once its Start has run.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad (transform.gameObject);
	}
}
