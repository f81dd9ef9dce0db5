/*
 * Keeps the chat history for each story and replays it into the chat view. storyList, from the
 * network, gives the title and icon for story id n at index n-1, and storyDict maps each story id
 * to its Node list. A chat button is created the first time a story id appears. AddMessagesToChat
 * turns the stored nodes into bubbles or decision buttons. onClick1 and onClick2 send the chosen
 * answer and mark the last node as answered, so a later replay shows the chosen text.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Network.Request;
using System;

public class StoryDataHandler : MonoBehaviour
{

    public Transform messangerRoot_GO;
    public GameObject chatButton_GO;
    public GameObject chatContainer_GO;
    public Text departmentNameText;
    public Image departmentIcon;
    public ChatHandler chatHandler;


    public List<NetworkManager.Stories.Datum> storyList;
    /// <summary>
    /// Each key is a story id and each list holds that story's nodes in arrival order; the last
    /// node is taken to be the pending decision.
    /// </summary>
    public Dictionary<int, List<Node>> storyDict = new Dictionary<int, List<Node>>();

    public Animator optionsAnimator;
    public GameObject button1, button2;

    /// <summary>
    /// Update hides a button on every frame in which its text is empty, so clearing these strings
    /// is what hides the options.
    /// </summary>
    string buttonText01 = string.Empty;
    string buttonText02 = string.Empty;

    string displayText01 = string.Empty;
    string displayText02 = string.Empty;

    /// <summary>
    /// Ids of the decision now on screen, sent back with the chosen answer.
    /// </summary>
    int story_id;
    int node_id;

    public Dictionary<int, GameObject> chatStoryButtons = new Dictionary<int, GameObject>();

    /// <summary>
    /// Shared across instances. Zero means no chat is open; AddMessagesToChat reads
    /// storyList[currentChat - 1], so it needs a value of at least 1.
    /// </summary>
    public static int currentChat = 0;
    public static string defaultDepartmentName;

    public NetworkChatTest netChatTest;

    void Start()
    {
        storyList = new List<NetworkManager.Stories.Datum>();

        optionsAnimator.SetBool("In", false);
        EnableDisableButton(false);
    }

    private void EnableDisableButton(bool enable)
    {
        optionsAnimator.transform.GetChild(0).GetComponent<Button>().interactable = enable;
        optionsAnimator.transform.GetChild(1).GetComponent<Button>().interactable = enable;
    }

    public void AddStories(List<NetworkManager.Stories.Datum> data)
    {
        storyList = data;
        // Needs at least one story; the first one's title becomes the default department name.
        defaultDepartmentName = storyList[0].title;
    }

    public void AddMessageToChatList(int story_id, Node node)
    {
        // Only the first node of a story creates its button; later nodes are just appended to that
        // story's list.
        if (!storyDict.ContainsKey(story_id))
        {
            storyDict.Add(story_id, new List<Node>());

            GameObject temp_GO = Instantiate(chatButton_GO);
            temp_GO.transform.SetParent(messangerRoot_GO.transform, false);
            temp_GO.transform.localScale = Vector3.one;
            temp_GO.GetComponentInChildren<ChatButtonData>().id = story_id;
            temp_GO.name = storyList[story_id - 1].title;

            string departmentName = storyList[story_id - 1].title;

            // Falls back to the "chat_icon" sprite when the story's icon path does not load from
            // Resources.
            Sprite icon = Resources.Load<Sprite>(storyList[story_id - 1].icon);

            if (icon == null)
            {
                icon = Resources.Load<Sprite>("chat_icon");
            }

            temp_GO.GetComponentInChildren<ChatButtonData>().SetDepartmentInfo(icon, departmentName);
            chatStoryButtons[story_id] = temp_GO;

            // While no chat is open, a new button is made fully visible and clickable through its
            // CanvasGroup; otherwise it keeps its prefab settings.
            if (currentChat == 0)
            {
                temp_GO.GetComponentInChildren<CanvasGroup>().alpha = 1.0f;
                temp_GO.GetComponentInChildren<CanvasGroup>().interactable = true;
                temp_GO.GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
            }
        }

        storyDict[story_id].Add(node);
    }

    public void AddMessagesToChat(int id, Sprite s)
    {
        button1.SetActive(false);
        button2.SetActive(false);

        departmentNameText.text = storyList[currentChat - 1].title;
        departmentIcon.sprite = s;

        int count = storyDict[id].Count;

        for (int i = 0; i < count; i++)
        {
            if (storyDict[id][i].text.Length > 0)
            {
                string text = storyDict[id][i].text;
                text = text.Trim();

                // A prefix check needs more than four characters: "img=map" (7) becomes an image
                // bubble, while "img=" alone (4) becomes a text bubble.
                if (text.Length > "img=".Length)
                {
                    if (text.Substring(0, "img=".Length) == "img=")
                    {

                        chatHandler.CreateImageChatBubble(text, true);
                    }
                    else
                    {
                        chatHandler.CreateTextChatBubble(text, true);
                    }
                }
                else
                {
                    chatHandler.CreateTextChatBubble(text, true);
                }

               
            }
            else if (storyDict[id][i].decision.Count > 0)
            {
                // A story_id of -1 marks an answered decision whose node_id holds the chosen
                // index, so its display_text is shown as output; an unanswered decision brings the
                // buttons back.
                if (storyDict[id][i].story_id == -1)
                {
                    int outputIndex = storyDict[id][i].node_id;
                    chatHandler.ShowOutputMessage(storyDict[id][i].decision[outputIndex].display_text, true);
                }
                else
                {
                    ShowDecisionButtons(storyDict[id][i]);
                }
            }
        }

        netChatTest.SendChatOpenEvent(id);
    }

    public void RemoveMessagesFromChat()
    {
        optionsAnimator.SetBool("In", false);
        EnableDisableButton(false);

        foreach (Transform child in chatContainer_GO.transform)
        {
            // Destroy takes effect at the end of the frame, so the children are still present
            // while this loop runs.
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Only the first two decisions get buttons; any further decisions are ignored.
    /// </summary>
    public void ShowDecisionButtons(Node node)
    {
        story_id = node.story_id;
        node_id = node.node_id;

        for (int i = 0; i < node.decision.Count; i++)
        {
            string str;
            if (i == 0)
            {
                str = node.decision[i].display_text;
                str = str.Trim();

                buttonText01 = node.decision[i].button_text;
                button1.transform.GetComponentInChildren<Text>().text = buttonText01;
                displayText01 = str;
                button1.SetActive(true);
                
            }
            else if (i == 1)
            {
                str = node.decision[i].display_text;
                str = str.Trim();

                buttonText02 = node.decision[i].button_text;
                button2.transform.GetComponentInChildren<Text>().text = buttonText02;
                displayText02 = str;
                button2.SetActive(true);
            }
        }

        SoundManager.Instance.PlaySFX(SoundManager.Clip.Notification);

        optionsAnimator.SetBool("In", true);
        EnableDisableButton(true);
    }

    private string CheckOutputType(string m, int b_id, GameObject b)
    {
        return m;
    }

    // Update is called once per frame
    private void Update()
    {
        // A button is hidden again on the next frame if its text is cleared.
        if (buttonText01.Length == 0)
        {
            button1.SetActive(false);
        }

        if (buttonText02.Length == 0)
        {
            button2.SetActive(false);
        }
    }

    public void onClick1()
    {
        // Answer index 0 is sent with the ids stored by ShowDecisionButtons.
        netChatTest.SendResponse(0, story_id, node_id);

        buttonText01 = string.Empty;
        buttonText02 = string.Empty;

        int count = storyDict[StoryDataHandler.currentChat].Count;

        // The pending decision is taken to be the last node of the current chat. Setting story_id
        // to -1 and node_id to 0 makes the next replay show decision[0].display_text instead of
        // the buttons.
        storyDict[StoryDataHandler.currentChat][count - 1].story_id = -1;
        storyDict[StoryDataHandler.currentChat][count - 1].node_id = 0;

        chatHandler.ShowOutputMessage(displayText01, false);

        optionsAnimator.SetBool("In", false);
        EnableDisableButton(false);

    }

    public void onClick2()
    {
        netChatTest.SendResponse(1, story_id, node_id);

        buttonText01 = string.Empty;
        buttonText02 = string.Empty;

        int count = storyDict[StoryDataHandler.currentChat].Count;

        storyDict[StoryDataHandler.currentChat][count - 1].story_id = -1;
        // node_id 1 points a later replay at decision[1].display_text, the text this button shows.
        storyDict[StoryDataHandler.currentChat][count - 1].node_id = 1;

        chatHandler.ShowOutputMessage(displayText02, false);

        optionsAnimator.SetBool("In", false);
        EnableDisableButton(false);
    }

    /// <summary>
    /// The list index is the story id. Null or empty entries are skipped, and ids already in
    /// storyDict keep their existing nodes. The list instance is stored as is, so
    /// AddMessageToChatList appends to that same list. Buttons made here skip the CanvasGroup
    /// visibility step that AddMessageToChatList applies.
    /// </summary>
    public void AddHistory(List<List<Node>> data)
    {
        for (int key = 0; key < data.Count; key++)
        {
            if (data[key] != null)
            {
                if (!storyDict.ContainsKey(key))
                {
                    if (data[key].Count > 0)
                    {
                        storyDict.Add(key, data[key]);

                        GameObject temp_GO = Instantiate(chatButton_GO);
                        temp_GO.transform.SetParent(messangerRoot_GO.transform, false);
                        temp_GO.transform.localScale = Vector3.one;
                        temp_GO.GetComponentInChildren<ChatButtonData>().id = key;
                        temp_GO.name = storyList[key - 1].title;

                        chatStoryButtons[key] = temp_GO;

                        Sprite icon = Resources.Load<Sprite>(storyList[key - 1].icon);

                        if (icon == null)
                        {
                            icon = Resources.Load<Sprite>("chat_icon");
                        }

                        string departmentName = storyList[key - 1].title;
                        temp_GO.GetComponentInChildren<ChatButtonData>().SetDepartmentInfo(icon, departmentName);
                        chatStoryButtons[key] = temp_GO;
                    }
                }
            }
        }
    }

    public void ResetProgress()
    {
        NetworkManager.Instance.isFromReset = true;

        // Clears every PlayerPrefs key, including any stored login and settings values, before the
        // reset request is sent.
        PlayerPrefs.DeleteAll();
        
        netChatTest.SendResetReq();

        FlurryAdapter.Instance.LogEvent("game_reset");
    }
}
