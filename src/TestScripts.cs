/*
 * Starts the Facebook SDK and wires a button that runs a read-permission login, spinning a loader
 * until the login callback arrives. A counter also runs down from 100 by one per frame, and
 * FuelNotification waits until it reaches zero.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine.UI;

public class TestScripts : MonoBehaviour
{
    public GameObject btn;
    public RectTransform loader;
    public float loaderSpeed;

    public int counter = 0;
    void Awake()
    {
        // Init is called with null callbacks, so nothing here waits for initialisation before a
        // login can start.
        FB.Init(null, null, null);

        Button b = btn.GetComponent<Button>();
        b.onClick.AddListener(OnBtnClick);
    }

    void OnBtnClick()
    {
        StartCoroutine(LoginToFacebook());
    }

    IEnumerator LoginToFacebook()
    {
        // Login runs asynchronously; the loop below polls until its callback comes, so a cancelled
        // or failed login hides the loader too.
        bool isLoginDone = false;
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email","user_friends" }, result => isLoginDone = true);

        loader.gameObject.SetActive(true);
        while (!isLoginDone)
        {
            // A new rotation tween is started on every frame of the wait, each turning the loader
            // by loaderSpeed degrees over one second.
            LeanTween.rotateAround(loader, Vector3.forward,loaderSpeed, 1.0f);

            yield return null;
        }

        if (FB.IsLoggedIn)
        {
            OnLoggedIn();
        }
        else
        {
            loader.gameObject.SetActive(false);
        }
    }

    void OnLoggedIn()
    {
        loader.gameObject.SetActive(false);
        Debug.Log("Logged in successfully");
    }

    // Use this for initialization
    void Start ()
    {
        // Start runs after Awake, so the countdown begins at 100 and reaches zero about 100 frames
        // later.
        counter = 100;
	}

    IEnumerator FuelNotification()
    {
        Debug.Log("Waiting for tank to get empty");

        // WaitUntil checks the condition once per frame and resumes on the first frame the counter
        // is zero or below.
        yield return new WaitUntil(() => counter <= 0);

        Debug.Log("Tank Empty!");
    }
	
    // Update is called once per frame
	void Update ()
    {
        // The guard stops the counter at zero instead of letting it go negative.
        if (counter > 0)
        {
            counter--;
        }
	}
}
