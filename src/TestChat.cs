/*
 * Plays a scripted chat. StartChat reveals the three texts1 messages two seconds apart and then
 * slides the options up. onUserReply shows the reply, slides the options down to -600 and reveals
 * texts2 the same way. DisableObjects puts everything back for another run.
 */
using UnityEngine;
using System.Collections;

public class TestChat : MonoBehaviour
{
    public GameObject[] texts1;
    public GameObject[] texts2;

    public GameObject userReply;

    public RectTransform options;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void StartChat()
    {
        StartCoroutine(StartChat1_CO());
    }

    IEnumerator StartChat1_CO()
    {
        // Messages appear at 2, 4 and 6 s; the options start sliding up at 7 s and finish at 8 s.
        for(int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(2.0f);

            texts1[i].SetActive(true);
        }

        yield return new WaitForSeconds(1.0f);

        LeanTween.moveY(options, 0, 1.0f);
    }

    IEnumerator StartChat2_CO()
    {
        userReply.SetActive(true);

        yield return new WaitForSeconds(1.0f);

        // The reply appears at once, and the three follow-up messages appear at 3, 5 and 7 s.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(2.0f);

            texts2[i].SetActive(true);
        }
    }

   public void onUserReply()
    {
        StartCoroutine(StartChat2_CO());

        LeanTween.moveY(options, -600, 1.0f);
    }

    /// <summary>
    /// Both arrays need at least three entries; the options snap back to -600 over 0.1 s.
    /// </summary>
    public void DisableObjects()
    {
        texts1[0].SetActive(false);
        texts1[1].SetActive(false);
        texts1[2].SetActive(false);

        texts2[0].SetActive(false);
        texts2[1].SetActive(false);
        texts2[2].SetActive(false);

        userReply.SetActive(false);

        LeanTween.moveY(options, -600f, 0.1f);
    }
}
