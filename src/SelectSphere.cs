/*
 * Stores in SelectedObject whichever collider was last reported as staying inside this object's
 * trigger during physics steps.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Collider))]
public class SelectSphere : MonoBehaviour
{

    public GameObject SelectedObject;

    void OnTriggerStay(Collider other)
    {
        SelectedObject = other.gameObject;
    }

    public void SetDepartmentName(string name)
    {
    }

}
