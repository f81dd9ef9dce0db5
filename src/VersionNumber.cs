using UnityEngine;
using UnityEngine.UI;

public class VersionNumber : MonoBehaviour {

	// Use this for initialization
	public Text VersionText;
	void Start () {
		VersionText.text = "v" + Application.version;
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
