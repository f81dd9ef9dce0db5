/// <summary>
/// Enumerates popup states, starting with NONE at value zero.
/// </summary>
public enum PopUpStates
{
    NONE,
    Exit,
    ERROR,
    TASKLOG,
    INVESTIGATIONSNAPSHOT,
    INVESTIGATIONREPORT,
    AVALONTRANSMISSION,
    IMAGESUI,
    VIDEOUI,
    RESET,
    SETTINGS,
    IMAGEPREVIEW
}
