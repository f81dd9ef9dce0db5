using UnityEngine;

public class StarFieldScroll : MonoBehaviour
{
    private Renderer rend;
    private Vector2 offset;

    public float scrollSpeed = 0.01f;

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The offset grows with Time.time, so the texture's wrap mode must be Repeat for the
        // scroll to loop.
        offset = new Vector2(Time.time * scrollSpeed, 0);
        rend.material.mainTextureOffset = offset;
    }
}
