/*
 * Builds the chat log as a vertical list of bubbles inside chatContainer_GO and keeps the scroll
 * view following new messages. Incoming strings go through ShowInputMessage, which uses the prefix
 * to choose an image bubble, an external link or a text bubble; outgoing ones use
 * ShowOutputMessage. Live messages, unlike history, start a short coroutine that either eases the
 * scroll to the bottom or shows the jump-to-bottom button. Tapping a loaded image switches two
 * canvas groups to a full viewer and records the CHATIMAGEPREVIEW state in BackButtonHandler,
 * which calls BackToChat to undo it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using UnityEngine.Networking;

public class ChatHandler : MonoBehaviour
{

    public GameObject incomingText_GO;
    public GameObject outgoingText_GO;
    public GameObject incomingImage_GO;
    public GameObject dummyObject;

    public GameObject chatContainer_GO;
    public Scrollbar scrollbar;
    public ScrollRect scrollRect;
    public GameObject moveToBotttom_GO;
    public CanvasGroup chat_CG;
    public CanvasGroup imageViewer_CG;
    private bool isIncomingFlag = false;
    /// <summary>
    /// Screen area captured once in Start. Visibility checks compare a bubble's world position
    /// against it.
    /// </summary>
    private Rect screenRect;
    private UIStates previousUIState;

    private string imageURL = "https://i.ytimg.com/vi/0968aYSHUXE/maxresdefault.jpg";
    /// <summary>
    /// Id of the last automatic scroll tween, kept so a new one is not started while it runs. It is
    /// -1 before any tween.
    /// </summary>
    private int tweenId = -1;

    void Start()
    {
        screenRect = new Rect(0, 0, Screen.width, Screen.height);
    }

    public void ShowInputMessage(string m)
    {
        // Each prefix check needs the string to be longer than the prefix, so a bare "img=" falls
        // through to a text bubble. For example, "img=abc" (7 characters) makes an image bubble
        // for key "abc".
        m = m.Trim();
        if (m.Length > 4 && m.Substring(0, 4) == "img=")
        {
            CreateImageChatBubble(m, false);
        }
        else if (m.Length > 5 && m.Substring(0, 5) == "rate=")
        {
            Application.OpenURL(TextManager.iOSRateURL);
        }
        else if (m.Length > 6 && m.Substring(0, 6) == "email=")
        {
            Application.OpenURL(TextManager.supportMail);
        }
        else if (m.Length > 8 && m.Substring(0, 9) == "gameover=")
        {

        }
        else {

            CreateTextChatBubble(m, false);
        }

    }

    public void ShowDummyMessage()
    {
        GameObject temp = GameObject.Instantiate(dummyObject);
        temp.transform.SetParent(chatContainer_GO.transform, false);
        temp.transform.localScale = Vector3.one;
    }

    public void ShowOutputMessage(string m, bool isHistory)
    {
        GameObject temp = GameObject.Instantiate(outgoingText_GO);
        temp.transform.SetParent(chatContainer_GO.transform, false);
        temp.transform.localScale = Vector3.one;
        temp.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = m;

        // History replays skip scrolling and the send sound; live messages scroll straight down
        // after 0.1 s.
        if (!isHistory)
        {
            StartCoroutine(SendScrollbarDirectlyToBottom_CO(0.1f, temp));
            SoundManager.Instance.PlaySFX(SoundManager.Clip.ChatOutcoming);
        }
    }

    public void CreateImageChatBubble(string msg, bool isHistory)
    {
        GameObject temp = GameObject.Instantiate(incomingImage_GO);
        temp.transform.SetParent(chatContainer_GO.transform, false);
        temp.transform.localScale = Vector3.one;
        temp.GetComponent<ImageLoadingIndicator>().ShowLoadingIndicator();

        // Replace removes every occurrence of the prefix, not just the leading one. The remainder
        // is appended to the media path from Constants.
        string imgObjectKey = msg.Replace("img=", string.Empty);

        string imageURL = Constants.ServerApiPrefix + Constants.MediaPrefix + imgObjectKey;

        NetworkManager.Instance.DownloadImage(imageURL,
            (byte[] fileData, string imgName) =>
            {
                // Unity's null check is also true for a destroyed object, so a download that
                // finishes after the bubble is gone is ignored.
                if (temp != null)
                {
                    temp.GetComponent<ImageLoadingIndicator>().HideLoadingIndicator();
                    // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded
                    // image.
                    Texture2D myTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                    myTexture.LoadImage(fileData);
                    myTexture.name = imgName;

                    Sprite sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0.5f, 0.5f));
                    temp.GetComponentInChildren<ImageInfo>().SetIncomingImage(sprite);

                    temp.GetComponent<Button>().onClick.AddListener(() => { OpenImageViewer(sprite); });
                }
            }
            );

        if (!isHistory)
        {
            // Incoming bubbles use the visibility-checking scroll, so a reader who has scrolled up
            // sees the button instead of being pulled down.
            StartCoroutine(SendScrollbarToBottom_CO(0.1f, temp));
        }
    }

    public void CreateTextChatBubble(string msg, bool isHistory)
    {
        GameObject temp = GameObject.Instantiate(incomingText_GO);
        temp.transform.SetParent(chatContainer_GO.transform, false);
        temp.transform.localScale = Vector3.one;
        temp.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = msg;

        if (!isHistory)
        {
            StartCoroutine(SendScrollbarToBottom_CO(0.1f, temp));
        }
    }

    void CheckIfMessageIsVisible(GameObject obj)
    {
        // When the new message is off screen, it is only signalled through the jump-to-bottom
        // button. When it is on screen, the list eases to the bottom (normalized position 0) over
        // one second, unless the mouse button or touch is held or the previous tween is still
        // running.
        if (!screenRect.Contains(obj.transform.position))
        {
            moveToBotttom_GO.gameObject.SetActive(true);
        }
        else
        {
            if (!Input.GetMouseButton(0) && !LeanTween.isTweening(tweenId))
            {
                tweenId = LeanTween.value(scrollRect.verticalNormalizedPosition, 0, 1f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float val) => { scrollRect.verticalNormalizedPosition = val; }).id;
            }
        }



    }

    public IEnumerator DownloadImage_CO(GameObject go, string url)
    {
        // The cache file name is the URL's hash plus its extension, stored in persistent storage.
        // Once that file exists, the request is skipped.
        string uniqueFileName = url.GetHashCode() + Path.GetExtension(url);
        string imageFilePath = Path.Combine(Application.persistentDataPath, uniqueFileName);
        Texture2D myTexture = null;
        byte[] fileData = null;



        if (File.Exists(imageFilePath))
        {
            fileData = File.ReadAllBytes(imageFilePath);
            myTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            myTexture.LoadImage(fileData);
        }

        if (myTexture == null)
        {
            // The request carries the stored server token in the x-access-token header and follows
            // at most two redirects.
            UnityWebRequest wwwRequest = UnityWebRequest.GetTexture(url, true);
            wwwRequest.SetRequestHeader("x-access-token", PlayerPrefs.GetString("ServerAccessToken"));
            wwwRequest.redirectLimit = 2;

            yield return wwwRequest.Send();
            if (wwwRequest.isError)
            {
                Debug.Log(wwwRequest.error);
            }
            else
            {
                string fileType = Path.GetExtension(imageFilePath).ToLower();

                myTexture = ((DownloadHandlerTexture)wwwRequest.downloadHandler).texture;

                // Only .jpg and .png are re-encoded and saved. Other extensions still show the
                // texture but are not cached.
                if (fileType == ".jpg")
                {
                    fileData = myTexture.EncodeToJPG();
                }
                else if (fileType == ".png")
                {
                    fileData = myTexture.EncodeToPNG();
                }
                else
                {
                    Debug.Log("*** Can not store image with extension other than jpg/png");
                }

                if (fileData != null)
                {
                    File.WriteAllBytes(imageFilePath, fileData);
                }

            }
            wwwRequest.Dispose();
        }

        if (myTexture != null)
        {
            Sprite sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0.5f, 0.5f));

            if (go != null)
            {
                go.GetComponentInChildren<ImageInfo>().SetIncomingImage(sprite);

                go.GetComponent<Button>().onClick.AddListener(() => { OpenImageViewer(sprite); });

                // For landscape images the layout padding goes negative to trim the bubble. Width
                // 800 and height 400 give (800-400)/2-10 = 190, so top and bottom padding become
                // -190.
                if (sprite.rect.height < sprite.rect.width)
                {
                    float newHeight = (sprite.rect.width - sprite.rect.height) / 2 - 10f;

                    go.transform.GetChild(0).GetComponent<VerticalLayoutGroup>().padding.top = (int)(-newHeight);
                    go.transform.GetChild(0).GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(-newHeight);
                }
            }


        }
        else
        {
            Debug.Log("Image is null");
        }
    }

    void OpenImageViewer(Sprite s)
    {
        chat_CG.alpha = 1;
        chat_CG.interactable = false;
        chat_CG.blocksRaycasts = false;

        imageViewer_CG.alpha = 1;
        imageViewer_CG.interactable = true;
        imageViewer_CG.blocksRaycasts = true;

        imageViewer_CG.GetComponentInChildren<ImageInfo>().SetIncomingImage(s);
        // The previous state must be read before the setter below overwrites it. BackToChat
        // restores it after its own setter runs.
        previousUIState = BackButtonHandler._instance.previousUIState;
        BackButtonHandler._instance.CurrentUIState = UIStates.CHATIMAGEPREVIEW;


    }

    public void BackToChat()
    {

        imageViewer_CG.alpha = 0;
        imageViewer_CG.interactable = false;
        imageViewer_CG.blocksRaycasts = false;

        chat_CG.alpha = 1;
        chat_CG.interactable = true;
        chat_CG.blocksRaycasts = true;
        BackButtonHandler._instance.CurrentUIState = UIStates.CHATUI;
        // Runs after the CurrentUIState assignment, since that setter would otherwise leave
        // CHATIMAGEPREVIEW as the previous state.
        BackButtonHandler._instance.previousUIState = previousUIState;
    }

    public IEnumerator SendScrollbarToBottom_CO(float waitTime, GameObject messageBox)
    {
        // The delay lets the layout place the new bubble before its position is tested.
        yield return new WaitForSeconds(waitTime);
        SoundManager.Instance.PlaySFX(SoundManager.Clip.ChatIncomingInChat);
        CheckIfMessageIsVisible(messageBox);
    }

    IEnumerator SendScrollbarDirectlyToBottom_CO(float waitTime, GameObject messageBox)
    {
        EnableDisableNewMessageButton(false);
        yield return new WaitForSeconds(waitTime);

        if (!LeanTween.isTweening(tweenId))
        {
            tweenId = LeanTween.value(scrollRect.verticalNormalizedPosition, 0, 1f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float val) => { scrollRect.verticalNormalizedPosition = val; }).id;
        }


    }
    public void EnableDisableNewMessageButton(bool enable)
    {
        moveToBotttom_GO.SetActive(enable);
    }
    //this function is fired when the button is clicked to send the scroll bar directly.
    public void SendScrollbarToBottom()
    {
        EnableDisableNewMessageButton(false);

        // Unlike the coroutine versions, this tween neither checks nor stores tweenId, so it can
        // overlap an automatic scroll.
        LeanTween.value(scrollRect.verticalNormalizedPosition, 0, 1f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float val) => { scrollRect.verticalNormalizedPosition = val; });

    }
    public void SetScrollbarToBottom()
    {

        scrollRect.verticalNormalizedPosition = 0;
    }

    public void OnScrollValueChanged()
    {
        float scrollPosition = chatContainer_GO.GetComponent<RectTransform>().anchoredPosition.y;
        float height = chatContainer_GO.GetComponent<RectTransform>().rect.height;
        // The button hides once the content has scrolled to within 2600 units of its height. For a
        // container 3000 high, that means an anchored y above 400.
        float deadHeight = height - 2600;

        if (scrollPosition > deadHeight)
        {
            EnableDisableNewMessageButton(false);
        }
    }
}
