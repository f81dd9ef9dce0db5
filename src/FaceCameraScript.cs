/*
 * Each frame, turns this object to face the same direction as the main camera.
 */
using UnityEngine;

public class FaceCameraScript : MonoBehaviour {


    void Update()
    {

        transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward);
    }
}
