/*
 * Drives a task log panel: AddTaskLog turns task records into Unlock entries in taskLogList,
 * creates one small icon per entry and shows a row for the first. Rows are then added one at a
 * time in list order, so row a and icon a refer to the same task. When a task id arrives, its row
 * and icon are marked done and the following task's row is added. Start must run before any other
 * call, since it creates the lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Network.Request;

public class TaskLogHandler : MonoBehaviour
{
    /// <summary>
    /// NewTaskLog is set by each arrival and becomes AllDone when the panel closes or an arrival
    /// comes while it is open.
    /// </summary>
    private enum PanelStat
    {
        NoTaskLog,
        NewTaskLog,
        AllDone,

    }
    private enum VisibilityStat
    {
        Closed,
        Open
    }
    private VisibilityStat currentVisibility;
    public Transform container;
    public GameObject taskLogPrefab;
    public GameObject smallLogPrefab;
    public Transform smalltaskContainer;
    private List<Network.Request.Unlock> taskLogList;
    private List<Network.Request.Unlock> unreadTaskLogList;
    private List<Network.Request.Unlock> readTaskLogList;
    /// <summary>
    /// Never filled.
    /// </summary>
    private List<int> completedTaskLog;

    private PanelStat panelStat = PanelStat.NoTaskLog;
    public HighLight highLight;

    public ScrollRect taskScroll;

    // Start is called before the first frame update
    void Start()
    {
        completedTaskLog = new List<int>();
        readTaskLogList = new List<Network.Request.Unlock>();
        unreadTaskLogList = new List<Network.Request.Unlock>();
        taskLogList = new List<Network.Request.Unlock>();
        SetAlertMessage("No Transmissions Available.");
    }

    public void SetAlertMessage(string msg)
    {
    }

    public void Notify(Unlock unlock)
    {
        OnNewTaskLogArrived(unlock.id);
    }

    bool IsDuplicateTaskLog(int id)
    {
        for (int a = 0; a < readTaskLogList.Count; a++)
        {
            if (readTaskLogList[a].id.CompareTo(id) == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Example: with rows for positions 0 and 1 and the id matching row 1, that row and its icon
    /// are marked done, nextIndex stays 2 and the row for position 2 is added. If no row matches,
    /// the task's row is created already done and the next position is added.
    /// </summary>
    private void OnNewTaskLogArrived(int index)
    {
       
        panelStat = PanelStat.NewTaskLog;
        bool isReached = false;
        bool isNextExists = false;
        // Read before any row is added, so it points just past the current last row.
        int nextIndex = container.childCount;
        for (int a = 0; a < container.childCount; a++)
        {
           // Loops over rows but reads icons at the same index, relying on row a and icon a being
           // the same task.
           if (smalltaskContainer.GetChild(a).GetComponent<TaskIcon>().id == index)
            {
                isReached = true;
                smalltaskContainer.GetChild(a).GetComponent<TaskIcon>().OnTaskArrived();
                container.GetChild(a).GetComponent<TaskLog>().OnTaskComplete();
                
                if (a < container.childCount-1)
                {
                    isNextExists = true;
                }

                break;
            }
        }

        if (!isReached)
        {
            for (int a = 0; a < taskLogList.Count; a++)
            {
                        if(taskLogList[a].id.CompareTo(index) == 0)
                        {
                    if(taskLogList.Count> a)
                    {
                        CreateTaskLog(taskLogList[a], true);
                        nextIndex = a + 1;
                    }
                            break;
                        }




            }
        }

        // Adds the task after the one that arrived (at position childCount when its row was
        // already shown), so a row just added as done is not added again. Nothing is added past
        // the end of the list.
        if (!isNextExists)
        {
            CreateNewTask(nextIndex);
        }
      
        // While the panel is open the arrival counts as read at once; otherwise the highlight
        // runs.
        if (currentVisibility == VisibilityStat.Open)
        {
            OnTaskLogReadComplete();
        }
        else
        {
            highLight.StartHighLight();
        }




    }

    void ScrollItDown()
    {
        taskScroll.verticalNormalizedPosition = 0;
    }
    private void CreateNewTask(int index)
    {
        // Positions past the end of taskLogList add nothing.
        if (taskLogList.Count > index)
            CreateTaskLog(taskLogList[index]);
    }

    private void CreateSmallTaskLogs()
    {
        for (int a = 0; a < taskLogList.Count; a++)
        {
            CreateSmallTaskLog(taskLogList[a].id);
        }
    }

    void AddMessage(string title, string desc)
    {
        
    }

    /// <summary>
    /// Icons are made for the whole list, so a second call makes them again for earlier tasks and
    /// re-adds the first task's row.
    /// </summary>
    public void AddTaskLog(List<NetworkManager.TaskLog> data)
    {
        for (int a = 0; a < data.Count; a++)
        {
            Unlock unlock = new Unlock();
            unlock.id = data[a].id;
            unlock.description = data[a].description;
            unlock.long_description = data[a].long_description;
            unlock.table = "task_log";

            taskLogList.Add(unlock);

        }

        CreateSmallTaskLogs();
        CreateNewTask(0);
        
    }

    private void CreateSmallTaskLog(int id)
    {
        GameObject msg = Instantiate(smallLogPrefab);
        msg.transform.SetParent(smalltaskContainer, false);
        msg.GetComponent<TaskIcon>().SetId(id);
      
    }

    private void CreateTaskLog(Unlock unlock, bool isDone = false)
    {
      
        GameObject msg = Instantiate(taskLogPrefab);
        msg.transform.SetParent(container, false);
        msg.GetComponent<TaskLog>().SetData(unlock.description,unlock.id);
        if (isDone)
        {
            msg.GetComponent<TaskLog>().OnTaskComplete();
            // Icons are made in taskLogList order, so the task's list position is its icon's index.
            smalltaskContainer.GetChild(taskLogList.IndexOf(unlock)).GetComponent<TaskIcon>().OnTaskArrived();
        }
      
    }

    /// <summary>
    /// Closing after a new arrival counts it as read and ends the highlight.
    /// </summary>
    public void OnClosed()
    {
        currentVisibility = VisibilityStat.Closed;

        if (panelStat == PanelStat.NewTaskLog)
        {
            OnTaskLogReadComplete();
        }
        
    }

    private void OnTaskLogReadComplete()
    {
        highLight.StopHighLight();
        panelStat = PanelStat.AllDone;

       
        unreadTaskLogList.Clear();
    }

    /// <summary>
    /// Only stops the highlight; panelStat stays NewTaskLog, so OnClosed later marks the arrival
    /// read.
    /// </summary>
    public void OnPanelClicked()
    {
       

        currentVisibility = VisibilityStat.Open;

        if (panelStat == PanelStat.NewTaskLog)
        {
            highLight.StopHighLight();
        }

       
        
    }

    /// <summary>
    /// Ids not in taskLogList are ignored; a match goes into unreadTaskLogList, which
    /// OnTaskLogReadComplete empties, and is processed as an arrival.
    /// </summary>
    public void UpdateUnreadList(int id)
    {
       

        for (int a = 0; a < taskLogList.Count; a++)
        {
            if (taskLogList[a].id.CompareTo(id) == 0)
            {
                unreadTaskLogList.Add(taskLogList[a]);
                OnNewTaskLogArrived(id);
                break;
            }
        }



    }

    /// <summary>
    /// Adds rows for positions 1 to index - 1, not marked done, since AddTaskLog adds position 0.
    /// Example: index 3 adds positions 1 and 2; index 1 or less adds none.
    /// </summary>
    public void UpdateReadList(int index)
    {
        
        for (int a = 1; a < index; a++)
        {
           
           CreateNewTask(a);


        }
    }

    /// <summary>
    /// The id is not used; the row for the position after the last shown row is added.
    /// </summary>
    public void UpdateNextTask(int id)
    {
        
        CreateNewTask(container.childCount);
      
    }

    /// <summary>
    /// Unlike OnNewTaskLogArrived, this marks every matching row and adds no next task.
    /// </summary>
    public void CompleteFillTask(int id)
    {
        
        // Checks only as many icons as there are rows, pairing row a with icon a.
        for (int a = 0; a < container.childCount; a++)
        {
            if (smalltaskContainer.GetChild(a).GetComponent<TaskIcon>().id == id)
            {
                smalltaskContainer.GetChild(a).GetComponent<TaskIcon>().OnTaskArrived();
                container.GetChild(a).GetComponent<TaskLog>().OnTaskComplete();
            }
        }
    }
}
