/*
 * Signs the player in with the Facebook SDK and saves the user id and access token in static
 * fields and PlayerPrefs. Login leads through LoginCallback to OnLoggedIn, which hands off to
 * MainMenu on the same object and then to NetworkManager authentication; LoginFromSetting only
 * saves the token and reports success to its caller.
 */
using UnityEngine;

using Facebook.Unity;
using System.Collections.Generic;

public class FBLogin : MonoBehaviour {

	public GameObject fbButton_GO;


	public static string FB_USER_ID;
	public static string FB_ACCESS_TOKEN;

	public NetworkManager networkManager;

	void Awake() {
		// Initialize the Facebook SDK
		FB.Init(null, null, null);
    }

	void Start() {
		
	}

	void CheckIfLoggedIn() {
		if ( FB.IsLoggedIn ) {

		} else {

		}
	}

	public void LoginFromSetting( System.Action<bool> OnLogin ) {
		Debug.Log ("Login.......");
		FB.LogInWithReadPermissions (new List<string> () {"public_profile", "email", "user_friends"}, 
		(result) => {
			Debug.Log("result " + result.Error);
			if ( FB.IsLoggedIn ) {
				SetPref();
				Debug.Log ("Success");
				OnLogin( true );

				FlurryAdapter.Instance.LogEvent( "facebook_login_settings" );
			}
			else {
				Debug.Log ("Fail");
				OnLogin( false );
			}
		});
	}

	public void Login() {
		if( FB.IsLoggedIn ) {
			OnLoggedIn();
		}else {
			FB.LogInWithReadPermissions( new List<string>() { "public_profile", "email", "user_friends" }, LoginCallback );
		}

		// The button is hidden before the SDK answers; LoginCallback shows it again if login
		// fails.
		fbButton_GO.SetActive (false);
	}

	public void OnLoggedIn() {
		GetComponent<MainMenu> ().PostFBLogin ();
		SetPref ();
		networkManager.InitAuthentication ();
	}

	/// <summary>
	/// Runs only once FB.IsLoggedIn is true, so a current token exists; MainMenu checks the
	/// FBUserID key at launch to skip the button.
	/// </summary>
	void SetPref( ) {
		FB_USER_ID = AccessToken.CurrentAccessToken.UserId;
		FB_ACCESS_TOKEN = AccessToken.CurrentAccessToken.TokenString;
		PlayerPrefs.SetString ("FBUserID", FB_USER_ID);
		PlayerPrefs.SetString ("FBAccessToken", FB_ACCESS_TOKEN);
	}

	void LoginCallback( IResult result ) {
		if (FB.IsLoggedIn) {
			Debug.Log ("Facebook : Login successful ");
			fbButton_GO.SetActive (false);
			OnLoggedIn ();
			FlurryAdapter.Instance.LogEvent( "facebook_login (start screen)" );
		} 
		else {
			Debug.Log ("Facebook : Login failed ");
			fbButton_GO.SetActive (true);
		}
	}
}
