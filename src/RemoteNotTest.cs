/*
 * Holds two Text references set in the inspector and defines no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using ProtoBuf;
using Network;
using Network.Request;
using Network.Response;
using UnityEngine.SceneManagement;

public class RemoteNotTest : MonoBehaviour {

    public Text t1;
    public Text t2;
}
