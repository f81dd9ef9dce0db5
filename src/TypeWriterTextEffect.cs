/*
 * Reveals a Text's fullText one character at a time, flashing three random characters at each
 * position before the real one, with a looping sound started at the beginning. DisableText stops
 * that sound and fades the text out before deactivating the object.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class TypeWriterTextEffect : MonoBehaviour{

    public float delayBeteweenChars;
    public float delayBeteweenRandomChars;
    public string fullText;


    Text animatedText;
    string currentText = string.Empty;

    void Start()
    {
        animatedText = GetComponent<Text>();

        StartCoroutine(ShowText());
    }

    IEnumerator ShowText()
    {
        // fullText is read only after this one-second wait, so a value assigned during it is used.
        yield return new WaitForSeconds(1.0f);

        SoundManager.Instance.PlayLoopSound();
        for (int i = 0; i < fullText.Length; i++)
        {
            // For "OK", the display runs "x", "y", "z", "O", then "Ox", "Oy", "Oz", "OK", with x,
            // y and z random; each character takes three random-char delays plus one character
            // delay.
            for (int j = 0; j < 3; j++)
            {
                currentText = fullText.Substring(0, i) + GenerateRandomChar().ToString();

                animatedText.text = currentText;

                yield return new WaitForSeconds(delayBeteweenRandomChars);
            }

            yield return new WaitForSeconds(delayBeteweenChars);

            //Display text
            animatedText.text = fullText.Substring(0, i + 1);
        }

        yield return new WaitForSeconds(2.0f);
    }

    char GenerateRandomChar()
    {
        string characterSet = "$%#@!*abcdefghijklmnopqrstuvwxyz1234567890?;:ABCDEFGHIJKLMNOPQRSTUVWXYZ^&";
        // Random.Range with integers excludes the upper bound, so the index stays within the
        // string.
        return characterSet[Random.Range(0, characterSet.Length)];
    }

    public void DisableText()
    {
        SoundManager.Instance.StopLoopSound();
        // The object is deactivated only when the one-second fade completes.
        LeanTween.alphaText(GetComponent<RectTransform>(), 0, 1f).setOnComplete(()=>
        {
            gameObject.SetActive(false);
        });
    }
}
