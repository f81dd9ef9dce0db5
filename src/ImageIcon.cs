/*
 * Component that holds one icon Image for other scripts to reach.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageIcon : MonoBehaviour {
    public Image Imageicon;
}
