/// <summary>
/// Enumerates top-level UI screens, with SPLASH as the zero value.
/// </summary>
public enum UIStates
{
    SPLASH,
    DASHBOARD,
    SETTINGS,
    CREDITS,
    CHATUI,
    CHATIMAGEPREVIEW
}
