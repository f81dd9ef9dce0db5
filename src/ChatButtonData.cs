/*
 * Holds one department's chat button: its id, icon and name, set through SetDepartmentInfo. A tap
 * opens that department's story chat unless the carousel reports a swipe.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatButtonData : MonoBehaviour
{
    public int id;
    public Image departmentIcon;
    public Text departmentName;
    public GameObject corousalSwipe;

    public void OpenStoryChat()
    {
        //If the user is actually clicking on the button and not swiping.
        corousalSwipe = GameObject.Find("SwipeArea");

        // The carousel's isSwiped flag tells a swipe from a tap. currentChat is set before the
        // chat opens, and messages are then added for the same id.
        if (!corousalSwipe.GetComponent<OverrideCarouselPicker>().isSwiped)
        {
            GetComponent<HighLight>().StopHighLight();

            StoryDataHandler.currentChat = id;
            FindObjectOfType<MainMenu>().OpenChat();
            FindObjectOfType<StoryDataHandler>().AddMessagesToChat(id, departmentIcon.sprite);
            UIManager.Instance.OnButtonClicked();
            corousalSwipe.GetComponent<OverrideCarouselPicker>().isSwiped = false;
        }
    }

    public void SetDepartmentInfo(Sprite s, string n)
    {
        departmentIcon.sprite = s;
        departmentName.text = n;
    }
}
