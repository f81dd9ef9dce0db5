/*
 * Shows a sprite in the incoming image and, when one is set, in the background image; on destroy
 * it frees their textures immediately.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImageInfo : MonoBehaviour {

	//Incoming Image List
	public Image incomingImage;
	public Image bgImage;
	// Set Image
	public void SetIncomingImage( Sprite s ) {
        incomingImage.sprite = s;
        if ( bgImage != null ) {
            bgImage.sprite = s;
        }
    }

	void OnDestroy() {
        if ( bgImage != null && bgImage.sprite != null )
            DestroyImmediate(bgImage.sprite.texture);
		DestroyImmediate (incomingImage.sprite.texture);
	}
}
