/*
 * Runs the client side of a chat connection over a WebSocket and routes server messages to the UI.
 * Init opens the socket, and its message callback deserializes each frame into a Request and
 * queues it. Once the connection opens, a background thread pings the server every 250 ms and
 * sends one queued Response per tick. Meanwhile a coroutine drains the incoming queue on the main
 * thread and hands each message to ProcessMessage. The public Send methods only build a Response
 * and queue it. The isConnected flag, set by the socket callbacks and the ping thread, ends the
 * coroutine and calls NetworkManager's failure handler.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using ProtoBuf;
using Network;
using Network.Request;
using Network.Response;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using WebSocketSharp;

public class NetworkChatTest : MonoBehaviour
{

    public AvalonTransmissionHandler avalonTransmissionHandler;
    public TaskLogHandler taskLogHandler;
    public InvestigationToolHandler investigationToolHandler;
    public StoryDataHandler storyDataHandler;
    public GameObject popupWindow;
    public List<int> storyID;

    // Filled and emptied from the socket and ping threads as well as the main thread.
    private ConcurrentQueue<Network.Request.Request> incomingQ = new ConcurrentQueue<Network.Request.Request>();
    /// <summary>
    /// Responses built by the Send methods wait here until PingLoop sends them, at most one per 250
    /// ms tick.
    /// </summary>
    private ConcurrentQueue<Network.Response.Response> outgoingQ = new ConcurrentQueue<Network.Response.Response>();

    private WebSocket socket;
    private Status status;

    public Text chatStatusText;

    private Thread pingThread;
    private float PingTimeout = 0.25f;
    /// <summary>
    /// Number of consecutive failed pings that marks the connection as lost.
    /// </summary>
    private int maxTries = 2;
    /// <summary>
    /// Set true in OnOpen and false on close or after maxTries failed pings in a row;
    /// ProcessIncomingQ stops once it reads false.
    /// </summary>
    private bool isConnected;

    /// <summary>
    /// Queues a decision carrying the story, node and chosen option index; nothing goes out until
    /// the ping thread dequeues it.
    /// </summary>
    public void SendResponse(int index, int story_id, int node_id)
    {
        Network.Response.Response rs = new Network.Response.Response();
        rs.decision = new Network.Response.Decision();
        rs.decision.story_id = story_id;
        rs.decision.node_id = node_id;
        rs.decision.index = index;

        outgoingQ.Enqueue(rs);
    }

    public void SendAcknowledge(string table, int id)
    {
        Network.Response.Response rs = new Network.Response.Response();
        rs.acknowledge = new Network.Response.Acknowledge();
        rs.acknowledge.table = table;
        rs.acknowledge.id = id;

        outgoingQ.Enqueue(rs);
    }

    public void SendResetReq()
    {
        Network.Response.Response rs = new Network.Response.Response();
        rs.reset = true;

        outgoingQ.Enqueue(rs);
    }

    public void SendChatOpenEvent(int id)
    {
        Network.Response.Response rs = new Network.Response.Response();
        rs.story_open = id;

        outgoingQ.Enqueue(rs);
    }

    /// <summary>
    /// Runs on pingThread. Each pass pings, counts consecutive failures, sends at most one queued
    /// response and sleeps 250 ms. With maxTries 2, a failure, a success and then a failure leave
    /// tries at 1, while two failures in a row set isConnected to false and abort the thread.
    /// </summary>
    public void PingLoop() {
        int tries = 0;
        while(true) {
            if(!socket.Ping()) {
                tries++;
                if(tries >= maxTries) {
                    isConnected = false;
                    pingThread.Abort();
                }
            } else {
                tries = 0;
            }
            Network.Response.Response outgoing;
            // Sending happens only on this thread, so responses queued before OnOpen wait until
            // the loop starts.
            if(outgoingQ.TryDequeue(out outgoing)) {
                SendQueuedResponse(outgoing);
            }
            Thread.Sleep(250);
        }
    }

    /// <summary>
    /// Serializes the response into a memory stream, rewinds it and copies its whole length into a
    /// byte array, which is sent as one binary frame.
    /// </summary>
    public void SendQueuedResponse(Network.Response.Response rs) {
        MemoryStream ms = new MemoryStream();
        NetworkSerializer ns = new NetworkSerializer();
        ns.Serialize(ms, rs);
        ms.Position = 0;
        byte[] data = new byte[ms.Length];
        ms.Read(data, 0, (int)ms.Length);
        socket.Send(data);
        ms.Dispose();
    }


    IEnumerator processIncomingQueueCoroutine;
    /// <summary>
    /// Main-thread loop that handles at most one incoming message every 0.2 s, so a burst of five
    /// messages takes about a second to show.
    /// </summary>
    IEnumerator ProcessIncomingQ() {
        while(true) {
            Network.Request.Request incoming;
            if(incomingQ.TryDequeue(out incoming)) {
                ProcessMessage(incoming);
            }
            // Checked after the dequeue, so one message can still be handled on the pass that
            // finds the connection lost; after that the failure handler runs once and the
            // coroutine ends.
            if(!isConnected) {
                NetworkManager.Instance.OnDownLoadFail();
                break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    // YES, this is how Chat Notification behavior is controlled!!!
    void ProcessMessage(Network.Request.Request msg)
    {
        // At most one branch runs per message, checked in the order status, node, unlock. Any
        // exception inside is caught below, its stack trace logged and the message dropped.
        try {
            if(msg.status != null) {
                // Presence updates only change the label when they belong to the open chat; a
                // status for any other story shows "away".
                if(StoryDataHandler.currentChat == msg.status.story_id) {
                    // The raw number is cast to Status: 1 to 4 print their names, and an undefined
                    // value such as 7 prints as "7".
                    status= (Status)msg.status.status;
                    chatStatusText.text = status.ToString();
                } else {
                    chatStatusText.text = "away";
                }

            } else if(msg.node != null) {
                // A node carries either text or decision options; a node with empty text and no
                // decisions is ignored.
                if(msg.node.text.Length > 0) {
                    // Text starting with "nosave=" has the prefix stripped and is displayed but
                    // not stored, so "nosave=Hi" shows "Hi". Because the length must exceed 7, a
                    // text that is exactly "nosave=" is stored unchanged.
                    if(msg.node.text.Length > 7 && msg.node.text.Substring(0,7) == "nosave=") {
                        msg.node.text = msg.node.text.Substring(7);
                    } else {
                        storyDataHandler.AddMessageToChatList(msg.node.story_id, msg.node);
                    }

                    if (StoryDataHandler.currentChat == msg.node.story_id)
                    { 
                        handler.ShowInputMessage(msg.node.text);
                    }
                    else if (StoryDataHandler.currentChat != msg.node.story_id)
                    {
						// The pop-up animation and icon only appear while some chat is open
						// (currentChat non-zero); the button highlight and sound below run either
						// way.
						if (StoryDataHandler.currentChat != 0)
						{
							newMessage_GO.GetComponent<Animator>().SetTrigger("NewMessage");

							// The icon path is read from storyList at story_id minus one, while
							// chatStoryButtons below is indexed by story_id itself. A missing
							// sprite falls back to the "chat_icon" resource.
							Sprite sprite = Resources.Load<Sprite>(storyDataHandler.storyList[msg.node.story_id - 1].icon);
							if (sprite == null)
							{
								sprite = Resources.Load<Sprite>("chat_icon");
							}

							newMessage_GO.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = sprite;
						}

                        storyDataHandler.chatStoryButtons[msg.node.story_id].GetComponentInChildren<HighLight>().StartColorHighLight();
                        SoundManager.Instance.PlaySFX(SoundManager.Clip.ChatIncomingInDashboard);

                    }
                } else if(msg.node.decision.Count > 0) {
                    storyDataHandler.AddMessageToChatList(msg.node.story_id, msg.node);
                    if(StoryDataHandler.currentChat == msg.node.story_id) {
                        handler.ShowDummyMessage();
                        storyDataHandler.ShowDecisionButtons(msg.node);
                    } else {
                        storyDataHandler.chatStoryButtons[msg.node.story_id].GetComponentInChildren<HighLight>().StartColorHighLight();
                    }
                }
            } else if(msg.unlock != null) {
                // Four separate checks on the table name; an unknown table matches none and is
                // ignored, and each match notifies its own handler and plays its own sound.
                if(msg.unlock.table.CompareTo("avalon_transmission") == 0) {
                    avalonTransmissionHandler.Notify(msg.unlock);
                    SoundManager.Instance.PlaySFX(SoundManager.Clip.TransmissionArrived);
                }

                if(msg.unlock.table.CompareTo("task_log") == 0) {
                    taskLogHandler.Notify(msg.unlock);
                    SoundManager.Instance.PlaySFX(SoundManager.Clip.TaskLogArrived);
                }

                if(msg.unlock.table.CompareTo("investigation_tool") == 0) {
                    investigationToolHandler.Notify(msg.unlock);
                    SoundManager.Instance.PlaySFX(SoundManager.Clip.InvestigationArrived);
                }

                if(msg.unlock.table.CompareTo("media") == 0) {
                    imagePanelHandler.Notify(msg.unlock);
                    SoundManager.Instance.PlaySFX(SoundManager.Clip.ImageArrived);
                }
            }
        } catch(Exception e) {
            Debug.Log(e.StackTrace);
        }
    }

    /// <summary>
    /// Values match the numbers carried in status.status; the member's name is what the status
    /// label shows.
    /// </summary>
    private enum Status
    {
        online = 1,
        offline = 2,
        away = 3,
        typing = 4
    }

    /// <summary>
    /// Suspends the ping thread while the app is paused and resumes it on return, so no pings or
    /// sends happen in between; before OnOpen there is no thread and nothing happens.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if(pingThread != null) {
            if(pauseStatus) {
                pingThread.Suspend();
            } else {
                pingThread.Resume();
            }
        }
    }

    public void Init() {
        string token = PlayerPrefs.GetString("ServerAccessToken");
        // The access token saved in PlayerPrefs is appended to the connect query string.
        socket = new WebSocket("ws://passengers.studio.example:3344/connect?s="+token);

        // All handlers are attached before Connect so the open event is not missed. The ping
        // thread and the incoming-queue coroutine are started only here, once the connection is
        // open.
        socket.OnOpen += (sender, e) => { 
            isConnected = true;

            pingThread = new Thread(PingLoop);
            pingThread.Priority = System.Threading.ThreadPriority.Highest;
            pingThread.Start();

            processIncomingQueueCoroutine = ProcessIncomingQ();
            StartCoroutine(processIncomingQueueCoroutine);
        };
        socket.OnClose += (sender, e) => { 
            UnityEngine.Debug.Log("disconnected");
            isConnected = false;    
        };
        socket.OnError += (sender, e) => { 
            UnityEngine.Debug.Log("OnError : "+e.Message);
            UnityEngine.Debug.Log("OnError : "+e.ToString());
        };
        // Each binary frame is deserialized as one Request, and AnimateChat runs for every frame
        // before the message is queued for the main thread.
        socket.OnMessage += (sender, e) => { 
            Network.Request.Request rs; //message
            MemoryStream ms = new MemoryStream(e.RawData);
            NetworkSerializer ns = new NetworkSerializer();
            rs = (Network.Request.Request)ns.Deserialize(ms, null, typeof(Network.Request.Request));
            ms.Dispose();

            AnimateChat();

            incomingQ.Enqueue(rs);
        };

        socket.Connect();
    }

	public void AnimateChat()
	{
		NetworkManager.Instance.AnimateChat ();
	}

    void Start()
		{
		// The ChatHandler on the same GameObject replaces any handler assigned in the inspector,
		// with null if there is none.
		handler = GetComponent<ChatHandler>();
    }
    
    IEnumerator ShowNewMessageNotification_CO()
    {
        // Spawns a separate copy of the notification prefab under the notifications parent.
        // Passing false to SetParent keeps the copy's local position, and its scale is reset to
        // one before the trigger.
        GameObject nf = Instantiate(newMessage_GO);
        nf.transform.SetParent(notificationsParent_GO.transform, false);
        nf.transform.localScale = Vector3.one;

        nf.GetComponent<Animator>().SetTrigger("NewMessage");

        yield return new WaitForSeconds(0f);
    }

	public ChatHandler handler;
	public GameObject newMessage_GO;
	public GameObject notificationsParent_GO;
	public GameObject scrollContainer_GO;
	public MainMenu mainMenu;
	public ImagePanelHandler imagePanelHandler;

	public void OnApplicationQuit(){
        // The ping thread exists only after OnOpen, hence the null check; it is aborted before the
        // socket is closed.
        if(pingThread != null) {
            pingThread.Abort();
        }
		socket.Close ();
	}

}
