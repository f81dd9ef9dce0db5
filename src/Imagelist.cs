/*
 * A media slot that downloads its image through RequestManager's queue and keeps the raw bytes,
 * building a texture when the slot enters a vertical screen band and destroying it when the slot
 * leaves, so slots outside the band hold bytes but usually no texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Imagelist : MonoBehaviour {
    public Image image;
    
    public bool isUnlock;
    public Animator loadingAnimator;
    public GameObject LoadingIndicator;
    
    bool isLoading;
	void Start () {}
    
    void OnEnable() {
        if( isLoading )
            ShowLoadingIndicator();
    } 
    
    void OnDisable(){
        if( isLoading )
            HideLoadingIndicator();
    }
    
    void ShowLoadingIndicator() {
        LoadingIndicator.SetActive( true );
        loadingAnimator.SetTrigger("ShowLoading");
    }
    
    void HideLoadingIndicator() {
        loadingAnimator.SetTrigger("HideLoading");
        LoadingIndicator.SetActive( false );
    }
    
	public void SetImage( string msg ){

		// Stays set until the download returns; OnEnable uses it to show the indicator again if
		// the slot is re-enabled mid-load.
		isLoading = true;
        
        // If RequestManager has no active queue this request is dropped and isLoading stays set.
        RequestManager.Instance.AddRequest( ()=> {
			string url = msg.Replace( "img=", string.Empty ); 
			url = "http://media.example:8081/passenger/v1/api/media/" + url;
			NetworkManager.Instance.DownloadImage(url, ( byte[] fileData, string imgname ) => {
				isLoading = false;
				HideLoadingIndicator();
				isUnlock = true;
				imageData = fileData;
				name = imgname;
				if ( isVisible )
					StartCoroutine(UpdateImage(0f));
				// Frees the slot this request took in RequestManager so the next queued download
				// can start.
				RequestManager.Instance.OnExecutionDone();
			});
		});
	}
    
    byte[] imageData;

    
    public bool isVisible;
	IEnumerator UpdateImage(float time)
	{
		yield return new WaitForSeconds (time);
		// isVisible is read after the delay rather than when the coroutine was scheduled.
		if ( !isVisible && image.sprite != null) {
			image.sprite = null;
			Destroy (texture);
			texture = null;
			image.gameObject.SetActive( false );
		}
		else {
			if( imageData != null && image.sprite == null ) {
				texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
				texture.LoadImage (imageData);
				texture.name = name;
				Sprite sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f), 100);
				image.sprite = sprite;
                image.gameObject.SetActive( true );
			}
		}
		yield return null;
	}
    Texture2D texture;
	public void Update() {
		// With Screen.height 1920 the band is 50 < y < 1820; crossing an edge flips isVisible once
		// and schedules UpdateImage.
		if ( transform.position.y < Screen.height - 100 )
		{
			if ( transform.position.y > 50f )
			{
				if ( !isVisible ) {
					isVisible = true;
                    StartCoroutine( UpdateImage( 0.7f ) );
                }
				return;
			}
		}
		if ( isVisible ) {
			isVisible = false;
            StartCoroutine( UpdateImage( 0.7f ) );
        }
	}

	public void OnImageButtonClicked() {
		if (isUnlock && image.sprite != null) {
			UIManager.Instance.ShowImagePreview (image.sprite);

			BackButtonHandler._instance.CurrentPopUpStates = PopUpStates.IMAGEPREVIEW;
		}
	}

}
