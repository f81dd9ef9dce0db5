using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the carousel of chat buttons so that the item at rotationIndex stands in front; the index
/// wraps round the list.
/// </summary>
public class CarouselPicker : MonoBehaviour
{
    public static CarouselPicker Instance;

    public Transform carousel;
    public float radius = 400f;
    public List<GameObject> objectList = new List<GameObject>();
    public int rotationIndex;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    void Update()
    {
        objectList.Clear();
        foreach (Transform child in carousel)
        {
            objectList.Add(child.gameObject);
        }

        if (objectList.Count == 0)
            return;

        rotationIndex = Wrap(rotationIndex);

        // Items stand round a circle; the one at rotationIndex is in front, at x = 0 and nearest.
        for (int i = 0; i < objectList.Count; i++)
        {
            float angle = (i - rotationIndex) * 2f * Mathf.PI / objectList.Count;
            objectList[i].transform.localPosition = new Vector3(Mathf.Sin(angle) * radius, 0f, -Mathf.Cos(angle) * radius);
        }
    }

    public void ChangeRotationIndex(int value)
    {
        rotationIndex = Wrap(rotationIndex + value);
    }

    int Wrap(int index)
    {
        int count = Mathf.Max(objectList.Count, 1);
        return ((index % count) + count) % count;
    }
}
