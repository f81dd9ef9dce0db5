/*
 * One task row: SetData fills its text and id, and OnTaskComplete swaps the bullet to the done
 * sprite and sets isDone, which nothing resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskLog : MonoBehaviour
{
    public Text task;
    public Image bullete;
    public Sprite doneBullete;
    public bool isDone = false;
    public int id;
    public void SetData(string taskMessage, int id)
    {
        task.text = taskMessage;
        this.id = id;
    }

    public void OnTaskComplete()
    {
        bullete.sprite = doneBullete;
        isDone = true;
    }

 
}
