/*
 * Shows a title and description by writing them into two Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransmissionMessage : MonoBehaviour
{
    public Text Title;
    public Text Description;

	public void SetData(string title,string desc)
    {
        Title.text = title;
        Description.text = desc;
    }
}
