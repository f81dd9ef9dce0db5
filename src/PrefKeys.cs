/*
 * Holds the string keys for stored launch, login and settings values, so callers share one
 * spelling for each key.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrefKeys : MonoBehaviour
{
    public const string firstLaunchTime = "FirstLaunchTime";
    public const string firstLaunchTicks = "FirstLaunchTicks";
    public const string facebookUserIDKey = "FBUserID";
    public const string facebookAccessTokenKey = "FBAccessToken";
    public const string serverUserIDKey = "ServerUserID";
    public const string serverAccessTokenKey = "ServerAccessToken";

    #region Settings

    /// <summary>
    /// The stored key is the string, not the field name; IsSfx, for example, writes under "IsSFX".
    /// </summary>
    public const string IsBg = "IsBg";
    public const string IsSfx = "IsSFX";
    public const string Isfacebook = "Isfacebook";

    #endregion
}
