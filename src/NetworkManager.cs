/*
 * Drives startup against the game server: a connectivity probe, then authentication, then parallel
 * downloads of the game tables, each handed to its UI handler. After authentication the server
 * access token is kept in PlayerPrefs, and every later request sends it in the x-access-token
 * header. Six completion flags gate LoadGame. LoadGame replays the user's saved read and unread
 * progress from the cached authentication, task log, media and chat history responses, then shows
 * the main menu. The class also registers the push token and fetches images through a local disk
 * cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using JsonFx;
using System;
using Pathfinding.Serialization.JsonFx;
using Network.Request;
using System.IO;

public class NetworkManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; other classes reach the manager through it.
    /// </summary>
    public static NetworkManager Instance;
    public AvalonTransmissionHandler avalonTransmissionHandler;
    public InvestigationToolHandler investigationToolHandler;
    public TaskLogHandler taskLogHandler;
    public StoryDataHandler storyDataHandler;
    public NetworkChatTest networkChatTest;
    public GameObject NetworkFailPopUp;
    public MyTimer myTimer;
    public MainMenu mainMenu;
    public ImagePanelHandler imagePanelHandler;
    public SettingHandler settingHandler;
    /// <summary>
    /// Chooses what OnDownLoadFail does: false shows the failure popup, true reloads the game
    /// through mainMenu.
    /// </summary>
    public bool isFromReset;

    /// <summary>
    /// Both stay empty until SubmitPushToken stores them; SendPush does nothing while regId is
    /// empty.
    /// </summary>
    private string regId = string.Empty;
    private string hardwareId = string.Empty;

    /// <summary>
    /// Each flag is set only by its download's success callback, and OnDownLoadComplete needs all
    /// six; labels have no flag.
    /// </summary>
    private bool isDownLoadTransmissionComplete;
    private bool isDownloadTaskLogComplete;
    private bool isStoryDataComplete;
    private bool isDownloadHistoryComplete;
    private bool isDownloadMediaComplete;
    private bool isInvestigationToolComplete;

    public TextManager textManager;
    bool isNewChatArrived;
    /// <summary>
    /// Filled by DownloadTaskLog; LoadHistory uses it to map task indices to their order positions.
    /// </summary>
    TaskLogResult taskLogResult;
    /// <summary>
    /// Latest authenticate response; LoadHistory reads the user's per-table progress lists from it.
    /// </summary>
    Authentication currentAuth;

    public bool isGameStarted = false;

    void Awake()
    {
        // The first instance becomes the singleton; a later one removes its own component and
        // leaves Instance unchanged.
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    // Use this for initialization
    void Start ()
    {
		FlurryAdapter.Instance.LogEvent("app_launch");
		// The callback passes pushToken as regId and playerId as hardwareId, so argument order
		// matters; the values wait until Authenticate calls SendPush.
		OneSignal.IdsAvailable((playerId, pushToken) => SubmitPushToken(pushToken, playerId));
	}

    public void InitAuthentication()
    {
        // The connectivity check must pass before Authenticate runs, and every download starts
        // only after authentication succeeds, because the downloads read the access token that
        // Authenticate stores.
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                StartCoroutine(Authenticate((isSuccess) =>
                {
                    if (!isSuccess)
                    {
                        OnDownLoadFail();
                        return;
                    }
                    mainMenu.PostFBLogin();
                    // The labels result is ignored and is not part of the completion gate, so
                    // LoadGame can start before the labels arrive or even if they fail.
                    StartCoroutine(DownloadLabels((flag) =>
                    {

                    }));
                    // All six table downloads run concurrently. Any success calls
                    // OnDownLoadComplete and any failure calls OnDownLoadFail, so several failures
                    // can each raise it.
                    StartCoroutine(DownloadTransmission((isComplete) =>
                    {
                        if (isComplete)
                        {
                            isDownLoadTransmissionComplete = true;
                            OnDownLoadComplete();
                        }
                        else
                        {
                            OnDownLoadFail();
                        }

                    }));
                    StartCoroutine(DownloadTaskLog((isComplete) =>
                    {
                        if (isComplete)
                        {
                            isDownloadTaskLogComplete = true;
                            OnDownLoadComplete();
                        }
                        else
                        {
                            OnDownLoadFail();
                        }

                    }));
                    StartCoroutine(DownloadInvestigationTool((isComplete) =>
                    {
                        if (isComplete)
                        {
                            isInvestigationToolComplete = true;
                            OnDownLoadComplete();
                        }
                        else
                        {
                            OnDownLoadFail();
                        }

                    }));
                    // DownloadHistory waits on the flag set here, so the story tables are stored
                    // before the chat history request goes out.
                    StartCoroutine(DownloadStories((isComplete) =>
                    {
                        if (isComplete)
                        {
                            isStoryDataComplete = true;
                            OnDownLoadComplete();
                        }
                        else
                        {
                            OnDownLoadFail();
                        }
                    }));
                    StartCoroutine(DownloadHistory((isComplete) =>
                    {
                        if (isComplete)
                        {
                            isDownloadHistoryComplete = true;
                            OnDownLoadComplete();
                        }
                        else
                        {
                            OnDownLoadFail();
                        }

                    }));
                    StartCoroutine(DownloadMedia((isComplete) =>
                    {
                        if (isComplete)
                        {
                            isDownloadMediaComplete = true;
                            OnDownLoadComplete();
                        }
                        else
                        {
                            OnDownLoadFail();
                        }
                    }));
                }));
            }
            else
            {
                Debug.LogWarning("-----> No Network <-----");
                OnDownLoadFail();
            }
        }));

        
    }

    /// <summary>
    /// Runs after each successful table download; only the call that finds all six flags set starts
    /// LoadGame.
    /// </summary>
    void OnDownLoadComplete()
    {
        if (isDownLoadTransmissionComplete && isDownloadTaskLogComplete && 
            isStoryDataComplete && isDownloadHistoryComplete && isInvestigationToolComplete
            && isDownloadMediaComplete)
        {
            StartCoroutine(LoadGame());
        }
    }

    /// <summary>
    /// The fixed pauses add up to 5 + 1 + 2 + 1 = 9 seconds, plus 4 × 0.3 = 1.2 seconds inside
    /// LoadHistory, before the main menu appears.
    /// </summary>
    IEnumerator LoadGame()
    {
        yield return new WaitForSeconds(5f);
        mainMenu.DisableStarField();
        RequestManager.Instance.Init();
		// The request queue is initialised and set before progress is replayed and history is
		// added.
		RequestManager.Instance.SetCurrentQueue(1);
        yield return new WaitForSeconds(1f);
        // Yielding on the started coroutine waits until LoadHistory has finished.
        yield return StartCoroutine(LoadHistory());

        // history was filled by DownloadHistory, which completed before the gate opened.
        storyDataHandler.AddHistory(history.data);
        yield return new WaitForSeconds(2f);
        mainMenu.DisableConnectingText();
        // Not awaited; this loop keeps running alongside the rest of LoadGame.
        StartCoroutine(CheckChatAvailable());
        yield return new WaitForSeconds(1f);
        mainMenu.ShowMainMenu();
        isGameStarted = true;
        settingHandler.SetFacebookVisibility();
    }

    public IEnumerator LoadHistory()
    {
        // With no authentication response, nothing is replayed and none of the pauses happen.
        if (currentAuth != null)
        {
            if (currentAuth.data.AvalonTransmission.Count >0)
            {
                // An entry's position in the user's list is used as the item index. All read
                // entries (status true) are applied before any unread ones, and null entries are
                // skipped.
                for (int i = 0; i < currentAuth.data.AvalonTransmission.Count; i++)
                {
                    if (currentAuth.data.AvalonTransmission[i] != null)
                    {
                        if (currentAuth.data.AvalonTransmission[i].status)
                        {
                            avalonTransmissionHandler.UpdateReadList(i);
                        }
                    }
                }
                for (int i = 0; i < currentAuth.data.AvalonTransmission.Count; i++)
                {
                    if (currentAuth.data.AvalonTransmission[i] != null)
                    {
                        if (!currentAuth.data.AvalonTransmission[i].status)
                        {
                            avalonTransmissionHandler.UpdateUnreadList(i);
                        }
                    }
                }
            }
            yield return new WaitForSeconds(0.3f);
            if (currentAuth.data.TaskLog.Count > 0)
            {
                
                // For each non-null user task at index i, every task-table row j whose id equals i
                // adds the 1-based position j + 1 to unlockList and i to unlockIdList. Example:
                // non-null indices 0 and 2 with table ids [2, 0, 5] give unlockList [2, 1] and
                // unlockIdList [0, 2].
                List<int> unlockList = new List<int>();
                List<int> unlockIdList = new List<int>();
                for (int i = 0; i < currentAuth.data.TaskLog.Count; i++)
                {
                    if(currentAuth.data.TaskLog[i] != null)
                    {
                        for (int j = 0; j < taskLogResult.data.Count; j++)
                        {
                            if(i == taskLogResult.data[j].id)
                            {
                                unlockList.Add(j + 1);
                                unlockIdList.Add(i);
                            }
                        }
                    }
                }
                // Only the positions are sorted, so the last element is the furthest unlocked
                // position; unlockIdList keeps index order. For the example, [1, 2] gives 2.
                unlockList.Sort();
                if (unlockList.Count > 0)
                {
                    int lastTaskOrderIndex = unlockList[unlockList.Count - 1];
                    taskLogHandler.UpdateReadList(lastTaskOrderIndex);
                    for (int i = 0; i < unlockIdList.Count; i++)
                    {
                        taskLogHandler.CompleteFillTask(unlockIdList[i]);
                    }
                    // The next task is the position after the furthest unlocked one; in the
                    // example, UpdateReadList(2) and then UpdateNextTask(3).
                    taskLogHandler.UpdateNextTask((lastTaskOrderIndex + 1));
                }
            }
            yield return new WaitForSeconds(0.3f);
            if(currentAuth.data.InvestigationTool.Count > 0)
            {
                for (int i = 0; i < currentAuth.data.InvestigationTool.Count; i++)
                {
                    if (currentAuth.data.InvestigationTool[i] != null)
                    {
                        if (currentAuth.data.InvestigationTool[i].status)
                        {
                            investigationToolHandler.UpdateReadList(i);
                        }
                    }
                }
                for (int i = 0; i < currentAuth.data.InvestigationTool.Count; i++)
                {
                    if (currentAuth.data.InvestigationTool[i] != null)
                    {
                        if (!currentAuth.data.InvestigationTool[i].status)
                        {
                            investigationToolHandler.UpdateUnreadList(i);
                        }
                    }
                }
            }
            yield return new WaitForSeconds(0.3f);
            // The image list is built from the downloaded media table before the per-index updates
            // below mark the user's entries.
            imagePanelHandler.GenerateImageList(mediasData);
            if (currentAuth.data.Media.Count > 0)
            {
                for (int i = 0; i < currentAuth.data.Media.Count; i++)
                {
                    if (currentAuth.data.Media[i] != null)
                    {
                        imagePanelHandler.UpdateImageList(i);
                    }
                }
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    public void OnDownLoadFail()
    {
       
        // Every download and auth failure ends here.
        if(isFromReset == false)
        {
            NetworkFailPopUp.SetActive(true);
            // Back-button input stays off while the failure popup is showing.
            BackButtonHandler._instance.readyForInput = false;
        }
        else
        {
            mainMenu.ReloadGame();
        }
    }

    /// <summary>
    /// JsonReader.Deserialize fills members by name, so these names must match the server's JSON
    /// keys. Each list holds one progress entry per table item, by position.
    /// </summary>
    public class  User
    {
        public string _id { get; set; }
        public string FirstName { get; set; }
        public string createdAt { get; set; }
        public List<DashBoardData> AvalonTransmission;
        public List<DashBoardData> InvestigationTool;
        public List<DashBoardData> TaskLog;
        public List<DashBoardData> Media;
    }

    public class DashBoardData
    {
        public string updatedAt { get; set; }
        public string createdAt { get; set; }
        /// <summary>
        /// LoadHistory treats true as read and false as unread.
        /// </summary>
        public bool status { get; set; }       
    }

    /// <summary>
    /// On success, LoadHistory reads data, and the token is sent as x-access-token on every later
    /// request.
    /// </summary>
    public class Authentication
    {
        public bool success { get; set; }
        public User data { get; set; }        
        public string access_token { get; set; }
    }

    IEnumerator Authenticate(System.Action<bool> OnAuthResult)
    {
        WWWForm form = new WWWForm();
        // A stored Facebook token always wins and sends Facebook credentials. UserId is sent only
        // by a returning user without Facebook; a first launch without Facebook sends Temp alone.
        if (!PlayerPrefs.HasKey("ServerUserID"))
        {
            if (!PlayerPrefs.HasKey("FBAccessToken"))
            {
                form.AddField("Type", "Temp");
            }
            else
            {
                form.AddField("Type", "Facebook");
                form.AddField("FacebookId", PlayerPrefs.GetString("FBUserID"));
                form.AddField("Token", PlayerPrefs.GetString("FBAccessToken"));
            }
        }
       
        else
        {
            if (PlayerPrefs.HasKey("FBAccessToken"))
            {
                form.AddField("Type", "Facebook");
                form.AddField("FacebookId", PlayerPrefs.GetString("FBUserID"));
                form.AddField("Token", PlayerPrefs.GetString("FBAccessToken"));
            }
            else
            {
                form.AddField("UserId", PlayerPrefs.GetString("ServerUserID"));
                form.AddField("Type", "Temp");
            }
        }

        string url = "http://game-server.example:8081/passenger/v1/api/authenticate";
        UnityWebRequest www = UnityWebRequest.Post(url, form);
        
        yield return www.Send();
        if (www.isError)
        {
            Debug.Log(www.error);
            OnAuthResult.Invoke(false);
        }
        else
        {
            string response = www.downloadHandler.text;
            // currentAuth is replaced even when success is false.
            currentAuth = JsonReader.Deserialize<Authentication>(response);
            if (currentAuth.success)
            {
                // These PlayerPrefs values carry the identity and the token to the next launch and
                // to every request in this class.
                PlayerPrefs.SetString("ServerUserID", currentAuth.data._id);
                PlayerPrefs.SetString("ServerAccessToken", currentAuth.access_token);
                // The timer is started from the account's creation time string.
                myTimer.SetTimer(currentAuth.data.createdAt);
                // The push token is sent only here, once an access token exists.
                SendPush();
                OnAuthResult.Invoke(true);
            }
            else
            {
                OnAuthResult.Invoke(false);
            }

        }
    }

    

    #region Facebook login
    public void LinkToFacebook()
    {
        StartCoroutine(LinkUserToFacebook());
    }

    /// <summary>
    /// Sends the stored Facebook id and token with the current access token. The response is only
    /// logged, and nothing here updates stored state.
    /// </summary>
    IEnumerator LinkUserToFacebook()
    {
        WWWForm form = new WWWForm();
        form.AddField("FacebookId", PlayerPrefs.GetString("FBUserID"));
        form.AddField("Token", PlayerPrefs.GetString("FBAccessToken"));

        string url = "http://game-server.example:8081/passenger/v1/api/link_facebook";
        UnityWebRequest www = UnityWebRequest.Post(url, form);
        
        www.SetRequestHeader("x-access-token",  PlayerPrefs.GetString("ServerAccessToken"));
        Debug.Log("FacebookId " + PlayerPrefs.GetString("FBUserID"));
        yield return www.Send();

        
        if (www.isError)
        {
            Debug.Log(www.error);            
        }
        else
        {
            string response = www.downloadHandler.text;
            Debug.Log(response);
        }
    }
    #endregion

    #region Chat
    /// <summary>
    /// Forwards the acknowledgement to networkChatTest unchanged.
    /// </summary>
    public void SendAcknowledge(string table, int id)
    {
        networkChatTest.SendAcknowledge(table, id);
    }
    #endregion

    #region Transmissions
    /// <summary>
    /// Any request error counts as offline. The response body is never read, so any successful
    /// reply counts as online.
    /// </summary>
    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        UnityWebRequest www = UnityWebRequest.Get("www.bing.com");
        yield return www.Send();
        if (www.isError)
        {
            action.Invoke(false);
        }
        else
        {
            action.Invoke(true);
        }
    }

    /// <summary>
    /// Serializable row of the transmission table; field names must match the JSON keys.
    /// </summary>
    [System.Serializable]
    public class Datum
    {
        public string _id;
        public string description;
        public string long_description;
        public int id;
    }

    [System.Serializable]
    public class Transmission
    {
        public bool success;
        public Datum[] data;
    }

    /// <summary>
    /// On success the rows go to avalonTransmissionHandler before the callback reports completion.
    /// </summary>
    IEnumerator DownloadTransmission(System.Action<bool> OnComplete)
    {
        string url = "http://game-server.example:8081/passenger/v1/api/game_tables/avalon_transmission";
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("x-access-token", PlayerPrefs.GetString("ServerAccessToken"));
        yield return www.Send();
        if (www.isError)
        {
            Debug.Log(www.error);
            OnComplete.Invoke(false);
        }
        else
        {
            string response = www.downloadHandler.text;
            Transmission transmission = JsonReader.Deserialize<Transmission>(response);
            avalonTransmissionHandler.AddTransmission(transmission.data);
            OnComplete.Invoke(true);
        }
    }
    #endregion

    #region Labels

    /// <summary>
    /// Hands the parsed labels to textManager. The caller ignores both outcomes.
    /// </summary>
    IEnumerator DownloadLabels(System.Action<bool> OnComplete)
    {
        string url = "http://game-server.example:8081/passenger/v1/api/app_labels";
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("x-access-token", PlayerPrefs.GetString("ServerAccessToken"));
        yield return www.Send();
        if (www.isError)
        {
            Debug.Log(www.error);
            OnComplete.Invoke(false);
        }
        else
        {
            string response = www.downloadHandler.text;
            AppLabels labels = JsonReader.Deserialize<AppLabels>(response);
            textManager.SetLabels(labels);
            OnComplete.Invoke(true);
        }
    }
    #endregion

    #region Stories
    /// <summary>
    /// Container for the story row type and its response envelope, filled by name from the stories
    /// JSON.
    /// </summary>
    public class Stories
    {
        public class Datum
        {
            public string _id { get; set; }
            public string title { get; set; }
            public string description { get; set; }
            public string icon { get; set; }
            public int id { get; set; }
        }


        public class StoryData
        {
            public bool success { get; set; }
            public List<Datum> data { get; set; }
        }
    }

    IEnumerator DownloadStories(System.Action<bool> OnComplete)
    {
        string url = "http://game-server.example:8081/passenger/v1/api/stories";
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("x-access-token", PlayerPrefs.GetString("ServerAccessToken"));
        yield return www.Send();
        if (www.isError)
        {
            Debug.Log(www.error);
            OnComplete.Invoke(false);
        }
        else
        {
            string response = www.downloadHandler.text;
            Stories.StoryData story = JsonReader.Deserialize<Stories.StoryData>(response);
            // The story rows must be stored before the completion flag is set, because
            // DownloadHistory waits on that flag.
            storyDataHandler.AddStories(story.data);
            OnComplete.Invoke(true);
        }
    }

    /// <summary>
    /// Only raises the flag; CheckChatAvailable clears it on its next pass.
    /// </summary>
    public void AnimateChat()
    {
        isNewChatArrived = true;
    }

    /// <summary>
    /// Polls every 0.1 seconds for as long as the component keeps running its coroutines. It only
    /// clears the flag that AnimateChat sets.
    /// </summary>
    IEnumerator CheckChatAvailable()
    {
        while(true)
        {
            if(isNewChatArrived)
            {
                isNewChatArrived = false;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    #region Task Log
    public class TaskLog
    {
        public string _id { get; set; }
        public string description { get; set; }
        public string long_description { get; set; }
        public int id { get; set; }
    }
    public class TaskLogResult
    {
        public bool success { get; set; }
        public List<TaskLog> data { get; set; }
    }

    

    /// <summary>
    /// Keeps the parsed result in taskLogResult for LoadHistory, as well as passing the rows to
    /// taskLogHandler.
    /// </summary>
    IEnumerator DownloadTaskLog(Action<bool> OnComplete)
    {
        string url = "http://game-server.example:8081/passenger/v1/api/game_tables/task_log";
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("x-access-token", PlayerPrefs.GetString("ServerAccessToken"));

        yield return www.Send();

        if (www.isError)
        {
            Debug.Log(www.error);
            OnComplete.Invoke(false);
        }
        else
        {
            string response = www.downloadHandler.text;
            taskLogResult = JsonReader.Deserialize<TaskLogResult>(response);
            taskLogHandler.AddTaskLog(taskLogResult.data);

            OnComplete.Invoke(true);
            
        }
    }
    #endregion

    #region Investigation Tools
    public class InvestigationTool
    {
        public string _id { get; set; }
        public string description { get; set; }
        public string long_description { get; set; }
        public int id { get; set; }
    }

    public class InvestigationToolResult
    {
        public bool success { get; set; }
        public List<InvestigationTool> data { get; set; }
    }

    /// <summary>
    /// Passes the investigation tool rows to investigationToolHandler; the user's read state for
    /// them is applied later by LoadHistory.
    /// </summary>
    IEnumerator DownloadInvestigationTool(Action<bool> OnComplete)
    {
        string url = "http://game-server.example:8081/passenger/v1/api/game_tables/investigation_tool";
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("x-access-token", PlayerPrefs.GetString("ServerAccessToken"));

        yield return www.Send();

        if (www.isError)
        {
            Debug.Log(www.error);
            OnComplete.Invoke(false);
        }
        else
        {
            string response = www.downloadHandler.text;          

            InvestigationToolResult investigationResult = JsonReader.Deserialize<InvestigationToolResult>(response);
            investigationToolHandler.AddInvestigation(investigationResult.data);

            OnComplete.Invoke(true);
        }
    }
    #endregion

    #region Push Token
    /// <summary>
    /// Only stores the values; sending happens in SendPush.
    /// </summary>
    public void SubmitPushToken(string regId, string hardwareId)
    {
        this.regId = regId;
        this.hardwareId = hardwareId;
    }

    /// <summary>
    /// Skips when no push token has arrived yet; the request's outcome is ignored.
    /// </summary>
    private void SendPush()
    {
        if (regId.CompareTo(string.Empty) == 0)
            return;

        StartCoroutine(SubmitPushToken_CO(regId, hardwareId, (isSuccess) =>
        {

        }));
    }

    IEnumerator SubmitPushToken_CO(string regId, string hardwareId, System.Action<bool> OnResult)
    {
        WWWForm form = new WWWForm();
        form.AddField("RegistrationId", regId);
        form.AddField("HardwareId", hardwareId);
        // Device is the RuntimePlatform name as text, for example "Android".
        form.AddField("Device", Application.platform.ToString());

        string url = "http://game-server.example:8081/passenger/v1/api/set_device";
        UnityWebRequest www = UnityWebRequest.Post(url, form);
        www.SetRequestHeader("x-access-token", PlayerPrefs.GetString("ServerAccessToken"));
        
        yield return www.Send();



        if (www.isError)
        {
            Debug.Log(www.error);
            OnResult.Invoke(false);
        }
        else
        {
            OnResult.Invoke(true);
            Debug.Log("Push Success");
        }
    }

    #endregion

    #region History
    public class ChatHistory
    {
        public bool success { get; set; }
        public List<List<Network.Request.Node>> data { get; set; }
    }

    /// <summary>
    /// Filled by DownloadHistory and passed to storyDataHandler in LoadGame.
    /// </summary>
    ChatHistory history;

    IEnumerator DownloadHistory(System.Action<bool> OnResult)
    {
        // Blocks until the story tables are stored, so history is applied on top of them.
        yield return new WaitUntil(() => isStoryDataComplete);
        string url = "http://game-server.example:8081/passenger/v1/api/chat_history";
        // Posts a fixed literal body; the request is a POST even though it only fetches.
        UnityWebRequest www = UnityWebRequest.Post(url, "sd");
        www.SetRequestHeader("x-access-token", PlayerPrefs.GetString("ServerAccessToken"));
        yield return www.Send();

        if (www.isError)
        {
            Debug.Log(www.error);
            OnResult.Invoke(false);
        }
        else
        {
            string response = www.downloadHandler.text;
            history = JsonReader.Deserialize<ChatHistory>(response);
            OnResult.Invoke(true);
        }
    }

    #endregion

    #region Image Download

    public class Media
    {
        public string description;
        public int id;
        public string long_description;
    }

    public class MediaList
    {
        public bool success;
        public List<Media> data;
    }

    /// <summary>
    /// Filled by DownloadMedia; LoadHistory builds the image list from it.
    /// </summary>
    MediaList mediasData;

    /// <summary>
    /// Public entry point that runs FetchImage as a coroutine on this component.
    /// </summary>
    public void DownloadImage(string url, Action<byte[], string> OnDownloadComplete)
    {
        StartCoroutine(FetchImage(url, OnDownloadComplete));
    }

    IEnumerator DownloadMedia(Action<bool> OnComplete)
    {
        string url = "http://game-server.example:8081/passenger/v1/api/game_tables/media";
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("x-access-token", PlayerPrefs.GetString("ServerAccessToken"));

        yield return www.Send();

        if (www.isError)
        {
            Debug.Log(www.error);
            OnComplete.Invoke(false);
        }
        else
        {
            string response = www.downloadHandler.text;
            mediasData = JsonReader.Deserialize<MediaList>(response);

            // Completion is reported at the end of the current frame rather than right away.
            yield return new WaitForEndOfFrame();

            OnComplete.Invoke(true);
        }
    }

    /// <summary>
    /// Returns image bytes from a local file cache when present, otherwise downloads, re-encodes
    /// and caches them. The callback always receives the URL's original file name.
    /// </summary>
    public IEnumerator FetchImage(string url, Action<byte[], string> OnDownloadComplete)
    {
        string originalFileName = Path.GetFileName(url);

        // The cache name is the URL's hash code followed by the URL's extension, so two URLs with
        // the same name in different folders get different files.
        string uniqueFileName = url.GetHashCode() + Path.GetExtension(url);

        string imageFilePath = Path.Combine(Application.persistentDataPath, uniqueFileName);

        byte[] fileData = null;

        // A cache hit skips the network entirely and returns the stored bytes as they are.
        if (File.Exists(imageFilePath))
        {
            fileData = File.ReadAllBytes(imageFilePath);
        }
        
        Texture2D myTexture = null;
        
        if(fileData == null)
        {
            //Good, I can not find local file. Let's try to get it from server.
            UnityWebRequest wwwRequest = UnityWebRequest.GetTexture(url, true);
            wwwRequest.SetRequestHeader("x-access-token", PlayerPrefs.GetString("ServerAccessToken"));
            // At most two redirects are followed.
            wwwRequest.redirectLimit = 2;
            yield return wwwRequest.Send();

            if (wwwRequest.isError)
            {
                Debug.Log(wwwRequest.error);
            }
            else
            {
                // Only the comparison is lower-cased: a URL ending in ".PNG" is encoded as PNG,
                // but the file is saved with ".PNG" in its name.
                string fileType = Path.GetExtension(imageFilePath).ToLower();

                // The bytes that are cached and returned come from re-encoding the decoded
                // texture, not from the server's original bytes.
                myTexture = ((DownloadHandlerTexture)wwwRequest.downloadHandler).texture;
                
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

                // Nothing is written for a failed request or an unsupported extension, so the next
                // call downloads again.
                if (fileData != null)
                {
                    File.WriteAllBytes(imageFilePath, fileData);
                }
            }
            wwwRequest.Dispose();
        }

        // fileData is null after a request error or an unsupported extension, and the callback
        // still runs.
        OnDownloadComplete.Invoke(fileData, originalFileName);

        // The downloaded texture is only needed for encoding, so it is destroyed once the bytes
        // have been handed off.
        Destroy(myTexture);
    }

    #endregion

}
