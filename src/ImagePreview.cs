using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-size preview of a loaded image tile; a tap or the back button closes it and returns to the
/// image panel.
/// </summary>
public class ImagePreview : MonoBehaviour
{
    public GameObject preview_GO;
    public Image previewImage;

    public void ShowImage(Sprite sprite)
    {
        previewImage.sprite = sprite;
        preview_GO.SetActive(true);
        UIManager.Instance.OnScaleUp();
    }

    public void OnImageClicked()
    {
        preview_GO.SetActive(false);
        UIManager.Instance.OnScaleDown();
        BackButtonHandler._instance.CurrentPopUpStates = PopUpStates.IMAGESUI;
    }
}
