using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A panel title that types its fullText in once the panel has opened, and is hidden again when the
/// panel closes.
/// </summary>
public class AnimateText : MonoBehaviour
{
    public float delayBeteweenChars = 0.03f;
    public string fullText;

    Text animatedText;

    void Awake()
    {
        animatedText = GetComponent<Text>();
    }

    public void ShowTextOnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(ShowText());
    }

    IEnumerator ShowText()
    {
        for (int i = 0; i <= fullText.Length; i++)
        {
            animatedText.text = fullText.Substring(0, i);
            yield return new WaitForSeconds(delayBeteweenChars);
        }
    }

    public void DisableText()
    {
        StopAllCoroutines();
        animatedText.text = string.Empty;
    }
}
