using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HighLight : MonoBehaviour {

	public Image DefaultImage;
	public Image NotificationImage;

	public Color DefaultColor;
	public Color NotificationColor;

	bool isHighlighting  = false;
	float highLightTime = 0.2f;

	/// <summary>
	/// Blinks between the default and notification images every 0.2 s until StopHighLight clears the
	/// flag, so one cycle lasts 0.4 s.
	/// </summary>
	IEnumerator StartHighLighting( ) {
		isHighlighting = true;

		while ( isHighlighting ) {
			DefaultImage.enabled = false;

			NotificationImage.color = UIManager.Instance.NotificationColor;
			NotificationImage.gameObject.SetActive( true );

			yield return new WaitForSeconds ( highLightTime );

			DefaultImage.enabled = true;
			NotificationImage.gameObject.SetActive( false );

			yield return new WaitForSeconds ( highLightTime );
		}

		// After the loop the notification image is shown and hidden in the same frame, so the
		// default image is what stays visible.
		DefaultImage.enabled = false;

		NotificationImage.color = UIManager.Instance.NotificationColor;
		NotificationImage.gameObject.SetActive( true );

		DefaultImage.enabled = true;
		NotificationImage.gameObject.SetActive( false );
	}

	/*	START AND STOP HIGHLIGHING NOTIFICATION COLOR


	This scripts is attached to button

	for STOP
		StopHighLight();

	for START
		StartHighLight();
	*/
	public void StopHighLight() {
		isHighlighting = false;
	}

	public void StartHighLight() {
		// The flag stops a second blink coroutine from starting while one is running. Both blink
		// loops share this flag, so StopHighLight ends either one.
		if( !isHighlighting ) {
			StartCoroutine (StartHighLighting ());
		}
	}

	/*	TO START AND STOP HIGHLIGHT NOTIFICATION COLOR


	This script is attached to button

	for START
		StartColorHighLight();
	 */


	IEnumerator StartColorHighLight_CO() {
		// Uses the same flag as the image blink, so StartHighLight is ignored while this color
		// blink runs.
		isHighlighting = true;
		while ( isHighlighting ) {
			DefaultImage.color = UIManager.Instance.NotificationColor;
			yield return new WaitForSeconds ( highLightTime );
			DefaultImage.color = DefaultColor;
			yield return new WaitForSeconds ( highLightTime );
		}
		// Both assignments run in one frame, so the button ends on DefaultColor.
		DefaultImage.color = UIManager.Instance.NotificationColor;
		DefaultImage.color = DefaultColor;
	}

	IEnumerator StartColorHighLightProcess_CO() {
		CanvasGroup canvas = transform.parent.GetComponent<CanvasGroup>();
		// Blinking waits until the parent CanvasGroup becomes interactable.
		yield return new WaitUntil (() => canvas.interactable);
		StartCoroutine (StartColorHighLight_CO ());
	}

	public void StartColorHighLight() {
		// The index comes from the grandparent's sibling position, so this button must sit two
		// levels below a carousel item.
		CarouselPicker.Instance.rotationIndex = transform.parent.parent.GetSiblingIndex ();
		StartCoroutine (StartColorHighLightProcess_CO ());
	}
}
