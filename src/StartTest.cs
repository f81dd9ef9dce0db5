/*
 * Two button handlers that load scenes 1 and 2 by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartTest : MonoBehaviour {

    public void OpenPassengersScene()
    {
        SceneManager.LoadScene(1);
    }

    public void OpenPushTokenScene()
    {
        SceneManager.LoadScene(2);
    }
}
