using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Network.Request;

/// <summary>
/// Lists story transmissions, counts unread ones, highlights the panel while it is closed and
/// acknowledges reads to the server.
/// </summary>
public class AvalonTransmissionHandler : MonoBehaviour
{
    private enum PanelStat
    {
        NoTransmission,
        Unread,
        AllRead

    }
    private enum VisibilityStat
    {
        Closed,
        Open
    }
    public Text unreadTransmission;
    public Text totalTransmission;
    public Image transmissionImage;

    
    public Color defaultColor;
    public Transform messageContainer;
    public GameObject messagePrefab;

    /// <summary>
    /// Every transmission known from AddTransmission; Notify and UpdateUnreadList only act on ids
    /// found here.
    /// </summary>
    protected List<Network.Request.Unlock> transmissionList;
    private List<Network.Request.Unlock> unreadTransmissionList;
    /// <summary>
    /// Filled as unread items are acknowledged, so the duplicate check below drops them when they
    /// are notified again.
    /// </summary>
    private List<Network.Request.Unlock> readTransmissionList;
    private PanelStat panelStat = PanelStat.NoTransmission;
    public HighLight highLight;
    private VisibilityStat currentVisibility;
    // Start is called before the first frame update
    void Start()
    {
        readTransmissionList = new List<Network.Request.Unlock>();
        unreadTransmissionList = new List<Network.Request.Unlock>();
        transmissionList = new List<Network.Request.Unlock>();
        SetAlertMessage("0","0");
    }

    public void SetAlertMessage(string unread,string total)
    {
        unreadTransmission.text = unread;
        totalTransmission.text = total;
    }
   
    /// <summary>
    /// Ids missing from transmissionList are ignored, and the first match ends the search.
    /// </summary>
    public void Notify(Unlock unlock)
   {
        if(IsDuplicateTransmission(unlock.id))
        {
            return;
        }
        for (int a = 0; a < transmissionList.Count; a++) {
          if(transmissionList[a].id.CompareTo (unlock.id) == 0)
          {
            // The incoming unlock is queued for acknowledgement, but the message text shown comes
            // from the stored entry with the same id.
            unreadTransmissionList.Add(unlock);
            OnNewTransmissionArrived(transmissionList[a]);
            break;
            }
        }
      
   }

    bool IsDuplicateTransmission(int id)
    {
        for (int a = 0; a < readTransmissionList.Count; a++) {
            if(readTransmissionList[a].id.CompareTo(id)== 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The total count is taken from the container's child count, so it includes messages added by
    /// UpdateReadList as well as new arrivals.
    /// </summary>
    private void OnNewTransmissionArrived(Unlock unlock)
    {
       
                panelStat = PanelStat.Unread;
                AddMessage(unlock.description, unlock.long_description);
                SetAlertMessage(unreadTransmissionList.Count.ToString(), messageContainer.childCount.ToString());
               
                // With the panel open the message counts as read at once and is acknowledged now;
                // otherwise the highlight stays on until the panel is clicked.
                if (currentVisibility == VisibilityStat.Open)
                {
                    OnTransmissionReadComplete();
                }
                else
                {
                    highLight.StartHighLight();
                }
               
               
       
    }

    void AddMessage(string title, string desc)
    {
        GameObject msg = Instantiate(messagePrefab);
        msg.GetComponent<TransmissionMessage>().SetData(title, desc);
        msg.transform.SetParent(messageContainer, false);
        // Newest message goes on top of the list.
        msg.transform.SetAsFirstSibling();
    }

    public void AddTransmission(NetworkManager.Datum[] data)
    {
        for (int a = 0; a < data.Length; a++) {
            Unlock unlock = new Unlock();
            unlock.id = data[a].id;
            unlock.description = data[a].description;
            unlock.long_description = data[a].long_description;
            unlock.table = "avalon_transmission";
         
            transmissionList.Add(unlock);
            
        }
    }

    public void OnClosed()
    {
        currentVisibility = VisibilityStat.Closed;
    }

    /// <summary>
    /// Sends one acknowledgement per queued unread item and then empties the queue, so each item is
    /// sent once per queue entry.
    /// </summary>
    private void OnTransmissionReadComplete()
    {
        highLight.StopHighLight();
        panelStat = PanelStat.AllRead;
            for (var i = 0; i < unreadTransmissionList.Count; i++)
            {
                NetworkManager.Instance.SendAcknowledge(unreadTransmissionList[i].table, unreadTransmissionList[i].id);
            }

            readTransmissionList.AddRange(unreadTransmissionList);
            unreadTransmissionList.Clear();
        
        SetAlertMessage(unreadTransmissionList.Count.ToString(), messageContainer.childCount.ToString());
       
        
    }

    /// <summary>
    /// Opening the panel only acknowledges when something arrived since the last read.
    /// </summary>
    public void OnPanelClicked()
    {
        currentVisibility = VisibilityStat.Open;
        if (panelStat == PanelStat.Unread)
        {
            OnTransmissionReadComplete();
        }
    }

    public void UpdateUnreadList(int id)
    {
        for (int a = 0; a < transmissionList.Count; a++)
        {
            if (transmissionList[a].id.CompareTo(id) == 0)
            {
                unreadTransmissionList.Add(transmissionList[a]);
                OnNewTransmissionArrived(transmissionList[a]);
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds already-read messages without touching the unread count; a repeated id in
    /// transmissionList adds the message more than once.
    /// </summary>
    public void UpdateReadList(int id)
    {
        for (int a = 0; a < transmissionList.Count; a++)
        {
            if (transmissionList[a].id.CompareTo(id) == 0)
            {
                AddMessage(transmissionList[a].description, transmissionList[a].long_description);
            }
        }

        SetAlertMessage(unreadTransmissionList.Count.ToString(), messageContainer.childCount.ToString());
    }

    /// <summary>
    /// Acknowledges items that arrived while the chat screen covered an open panel.
    /// </summary>
    public void OnBackFromChat()
    {
        if(currentVisibility == VisibilityStat.Open)
        {
            if (unreadTransmissionList.Count > 0)
            {
                Debug.Log("Send Ack");
                OnTransmissionReadComplete();
            }
        }
    }
}
