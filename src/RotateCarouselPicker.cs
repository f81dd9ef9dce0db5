/*
 * Passes the fixed step rotateValue to the carousel picker's rotation index whenever Rotate is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;
public class RotateCarouselPicker : MonoBehaviour {

    public CarouselPicker carouselPicker;
    public int rotateValue=1;

    public void Rotate()
    {
        carouselPicker.ChangeRotationIndex(rotateValue);
    }
}
