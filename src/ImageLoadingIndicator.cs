/*
 * Shows or hides a loading indicator and fires the matching animator trigger, activating the
 * object before ShowLoading and deactivating it after HideLoading.
 */
using UnityEngine;

public class ImageLoadingIndicator : MonoBehaviour {

    public Animator loadingAnimator;
    public GameObject LoadingIndicator;
		
	public void ShowLoadingIndicator() {
        LoadingIndicator.SetActive( true );
        loadingAnimator.SetTrigger("ShowLoading");
    }   
    
    public void HideLoadingIndicator() {
        loadingAnimator.SetTrigger("HideLoading");
        LoadingIndicator.SetActive( false );
    }
}
