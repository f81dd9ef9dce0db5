/*
 * Shows a two-button choice window. Choice switches the window on, puts the message in the text
 * field, and wires each button to its caller-supplied action followed by closing the window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class GenericPopup : MonoBehaviour {

    public GameObject window_GO;
    public Button optionButton01;
    public Button optionButton02;
    public Text messageText;

    // Use this for initialization
    void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyUp(KeyCode.W))
	    {
	    }
        
	}

    /// <summary>
    /// Old listeners are removed first, so reusing the window never stacks callbacks from earlier
    /// calls. The caller's action is added before CloseWindow, so it runs first when the button is
    /// clicked.
    /// </summary>
    public void Choice(string message, UnityAction option01Event, UnityAction option02Event)
    {
        window_GO.SetActive(true);

        optionButton01.onClick.RemoveAllListeners();
        optionButton01.onClick.AddListener(option01Event); 
        optionButton01.onClick.AddListener(CloseWindow);
        optionButton02.onClick.RemoveAllListeners();
        optionButton02.onClick.AddListener(option02Event);
        optionButton02.onClick.AddListener(CloseWindow);

        messageText.text = message;
    }

    void CloseWindow()
    {
		window_GO.SetActive(false);
    }

    void Option01Function()
    {
        Debug.Log("Chose Option 1");
    }

    void Option02Function()
    {
        Debug.Log("Chose Option 2");
    }
}
