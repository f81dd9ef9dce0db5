/*
 * Holds a task id and, when OnTaskArrived runs, shows the taskDonde sprite and sets isDone.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskIcon : MonoBehaviour
{
    public Image taskIcon;
    public Sprite taskDonde;
    public bool isDone = false;
    public int id;
    public void OnTaskArrived()
    {
        taskIcon.sprite = taskDonde;
        isDone = true;
    }

    public void SetId(int id)
    {
        this.id = id;
    }
}
