using UnityEngine;

/// <summary>
/// Sits on the carousel's "SwipeArea"; isSwiped is set while a swipe turns the carousel, so that the
/// swipe is not taken for a click on a chat button (ChatButtonData reads and clears it).
/// </summary>
public class OverrideCarouselPicker : MonoBehaviour
{
    public bool isSwiped;
}
