/*
 * Runs the splash-to-dashboard flow and swaps between the main menu and chat. Start plays a timed
 * splash that either starts authentication from saved ids or reveals the Facebook button; after
 * login PostFBLogin clears the splash, and ShowMainMenu animates the dashboard in, whose
 * completion turns on the carousel, the chat and RequestManager. OpenChat and BackToMenu swap the
 * two canvases and keep BackButtonHandler's state in step, with timing held by LeanTween, Invoke
 * and coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Net.NetworkInformation;
using Ping = System.Net.NetworkInformation.Ping;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MainMenu : MonoBehaviour {

	public RectTransform blackBG_GO;
	public RectTransform passengersTitle_GO;
	public RectTransform heroTitle_GO;
	public RectTransform mainMenu_GO;
	public RectTransform chat_GO;
	public GameObject header_GO;
	public GameObject carousel_GO;
	public GameObject departmentName_GO;
	public GameObject loadingText_GO;
	public RectTransform fbButton_GO;

	public ParticleSystem starField_PS;

	public CanvasGroup mainMenuCanvas;

	public ChatHandler chatHandler;
	public NetworkChatTest networkChatTest;
	public FBLogin fbLogin;
	public StoryDataHandler storyDataHandler;

	public Transform startPos;

	public enum PanelAnimation {
		Open,
		Show
	}

	void Start() {
		Input.multiTouchEnabled = false;
		// Cancels any running tweens before LeanTween is initialised, so the splash starts with no
		// other tweens in flight.
		LeanTween.cancelAll();
		LeanTween.init();
		SoundManager.Instance.SetSound ();		
		StartCoroutine( PostLaunch_CO() );

		startPos.localPosition = carousel_GO.transform.localPosition;
	}

	/// <summary>
	/// From Start: the hero title fades in at 1 s and fades out with the black background at 6 s,
	/// the passengers title fades in at 7 s, and at 9 s a saved FBUserID or ServerUserID starts
	/// authentication, otherwise the Facebook button slides to y 60 over 2 s.
	/// </summary>
	IEnumerator PostLaunch_CO() {
		yield return new WaitForSeconds (1f);
		LeanTween.alpha( heroTitle_GO, 1f, 1f );

		yield return new WaitForSeconds (5f);
		LeanTween.alpha( heroTitle_GO, 0f, 1f );
		LeanTween.alpha( blackBG_GO, 0f, 2f );
		
		yield return new WaitForSeconds (1f);
		LeanTween.alpha( passengersTitle_GO, 1f, 1f );

		yield return new WaitForSeconds (2f);

		if(PlayerPrefs.HasKey ("FBUserID")) {
			NetworkManager.Instance.InitAuthentication();
		}else if(PlayerPrefs.HasKey ("ServerUserID")) {
			NetworkManager.Instance.InitAuthentication();
		}else {
			LeanTween.moveY(fbButton_GO.gameObject, 60f, 2f).setEase(LeanTweenType.easeOutQuad);
		}

		BackButtonHandler._instance.CurrentUIState = UIStates.SPLASH;
		BackButtonHandler._instance.CurrentPopUpStates = PopUpStates.NONE;
	}
	

	/// <summary>
	/// The fade-out delay counts from the fade-in's start: delay 1 and duration 3 begin the
	/// fade-out at 4 s, so duration includes the fade-in time.
	/// </summary>
	void FadeInOut(RectTransform go, float fadeInDuration, float duration, float fadeOutDuration, float delay) {
		LeanTween.alpha( go, 1f, fadeInDuration ).setDelay( delay );
		LeanTween.alpha( go, 0f, fadeOutDuration ).setDelay( delay + duration );
	}

	/// <summary>
	/// Called by FBLogin on login: fades the passengers title out over 3 s while sliding it to x
	/// -1000 over 5 s, and shows the loading text after 1 s.
	/// </summary>
	public void PostFBLogin() {
		DisableFBButtons();
		Fade (passengersTitle_GO, 3f, false, 0f);
		StartCoroutine (ShowLoading ());
		LeanTween.moveX (passengersTitle_GO, -1000f, 5f).setEase (LeanTweenType.easeInOutCubic).setDelay (0f);
	}

	public void OpenChat() {
		BackButtonHandler._instance.CurrentUIState = UIStates.CHATUI;
		EnableDisableCarousel (0f, false, false);
		EnableDisableCanvas( mainMenu_GO.GetComponent<CanvasGroup>(), false );
		EnableDisableCanvas( chat_GO.GetComponent<CanvasGroup>(), true );
		header_GO.SetActive(false);
		departmentName_GO.gameObject.SetActive (false);
		// Scrolling to the bottom is called by name after 0.1 s rather than in this frame.
		chatHandler.Invoke ("SetScrollbarToBottom", 0.1f);
    }

	void EnableDisableCanvas( CanvasGroup canvas, bool enable ) {
		if( enable ) {
			canvas.alpha = 1f;
		}else {
			canvas.alpha = 0f;
		}
		// Interactivity and raycast blocking follow visibility, so a hidden canvas does not catch
		// touches meant for the shown one.
		canvas.blocksRaycasts = canvas.interactable = enable;
	}

	public void BackToMenu() {
		EnableDisableCanvas( chat_GO.GetComponent<CanvasGroup>(), false );
		EnableDisableCanvas( mainMenu_GO.GetComponent<CanvasGroup>(), true );
		header_GO.SetActive(true);
		EnableDisableCarousel (1f, true, true);
		departmentName_GO.gameObject.SetActive (true);
		// Leaving chat clears its messages and resets currentChat to 0 before restoring the UI
		// state BackButtonHandler held earlier.
		storyDataHandler.RemoveMessagesFromChat ();
		chatHandler.EnableDisableNewMessageButton (false);
		StoryDataHandler.currentChat = 0;

		UIManager.Instance.OnChatBackButtonClicked();

		BackButtonHandler._instance.CurrentUIState = BackButtonHandler._instance.previousUIState;
	}
	
	public void EnableDisableCarousel( float alpha, bool interactable, bool blocksRaycasts ) {
		// The department name shows only at alpha exactly 1; any other value, such as 0 from
		// OpenChat, hides it.
		if (alpha == 1f)
			departmentName_GO.gameObject.SetActive (true);
		else
			departmentName_GO.gameObject.SetActive (false);

		foreach ( Transform child in carousel_GO.transform ) {
			child.GetComponentInChildren<CanvasGroup>().alpha = alpha;
			child.GetComponentInChildren<CanvasGroup>().interactable = interactable;
			child.GetComponentInChildren<CanvasGroup>().blocksRaycasts = blocksRaycasts;
		}
	}
		
	public void EnableDisableTouch( bool enable, float waitTime ) {
		StartCoroutine (EnableDisableTouch_CO (enable, waitTime));
	}

	IEnumerator EnableDisableTouch_CO( bool enable, float waitTime ) {
		yield return new WaitForSeconds (waitTime);
		mainMenuCanvas.interactable = enable;
	}

	IEnumerator ShowLoading() {
		yield return new WaitForSeconds ( 1f );
		loadingText_GO.SetActive( true );
	}

	IEnumerator DisableObj() {
		yield return new WaitForSeconds ( 5f );
	}

	public void DisableConnectingText() {
		loadingText_GO.GetComponent<TypeWriterTextEffect>().DisableText();
	}

	public void DisableStarField() {
        ParticleSystem.EmissionModule em = starField_PS.emission;
        em.enabled = false;
    }

	public void ShowMainMenu() {
		// AnimateMainMenu runs after 1 s and HideSplashScreen after 2 s, which turns touch back on
		// 3 s later, 5 s after this call.
		Invoke ("AnimateMainMenu", 1f);
		Invoke ("HideSplashScreen", 2f);
	}

	void HideSplashScreen() {
		heroTitle_GO.gameObject.SetActive (false);
		passengersTitle_GO.gameObject.SetActive (false);
		blackBG_GO.gameObject.SetActive (false);

		EnableDisableTouch (true, 3f);
	}

	public void DisableFBButtons() {
		fbButton_GO.gameObject.SetActive (false);
	}

	public void Fade( RectTransform go, float duration, bool fadeIn, float delay ) {
		if (fadeIn) {
			LeanTween.alpha (go, 1f, duration).setDelay (delay);
		} else {
			LeanTween.alpha (go, 0f, duration).setDelay (delay);
		}
	}

	public void EnableDisableGameObject( GameObject go, bool enable ) {
		if( enable )
			go.SetActive( true );
		else
			go.SetActive ( false );
	}

	public void AnimateMainMenu() {
		float yPos = Screen.height;

		LeanTween.moveY (header_GO, yPos, 2f);
		LeanTween.value (0f, 1f, 1f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float val ) => {
			mainMenuCanvas.alpha = val;
		});

		// Only when this slide completes does RequestManager start running queued requests, so
		// image downloads queued earlier wait until then.
		LeanTween.moveLocalY (mainMenu_GO.gameObject, 0f, 2f).setEase (LeanTweenType.easeOutQuad).setOnComplete (()=>{
			EnableDisableCarousel(1f, true, true);
			networkChatTest.Init();
			RequestManager.Instance.isExecute = true;

			BackButtonHandler._instance.CurrentUIState = UIStates.DASHBOARD;
			BackButtonHandler._instance.CurrentPopUpStates = PopUpStates.NONE;
		});
	}

	IEnumerator ShowCarouselAfterSomeTime_CO() {
		yield return new WaitForSeconds( 1.1f );
		EnableDisableCarousel (1f, true, true);
	}

	public void ReloadGame() {		//THIS FUNCTION IS CALLED FROM DISCONNECT POPUP'S RELOAD BUTTON
		FlurryAdapter.Instance.LogEvent ("user_disconnected_ok");
		LeanTween.cancelAll ();
		SceneManager.LoadScene (0);
	}
}
