/// <summary>
/// Holds the server host name, the API base path and the endpoint path fragments that callers
/// append to it. MediaPrefix ends in a slash, so ChatHandler appends an image key to it directly.
/// It also holds the fixed status texts shown for transmissions and investigations. Every member is
/// a compile-time constant, so callers get the values built in.
/// </summary>
public class Constants
{
    public const string ServerHostName = "game-server.example";
    public const string ServerApiPrefix = "http://game-server.example:8081/passenger/v1/api";

    public const string UserAuthentication = "/authenticate";
    public const string GetUser = "/users";
    public const string GetImage = "/files";
    public const string LinkFacebook = "/link_facebook";

    public const string GameTable = "/game_tables";
    public const string AvalonTransmission = "/avalon_transmission";
    public const string TaskLog = "/task_log";
    public const string Stories = "/stories";
    public const string SetDevice = "/set_device";
    public const string ChatHistory = "/chat_history";
    public const string AppLabels = "/app_labels";

    public const string Media = "/media";
    public const string MediaPrefix = "/media/";

    public const string RateURL = "";
    public const string SupportMail = "";

    public const string NoTransmission = "No Transmissions Available.";
    public const string UnreadTransmission = "Unread Transmissions Available.";

    public const string InvestigationTool = "/investigation_tool";
    public const string NoInvestigation = "No Investigation.";
    public const string UnreadInvestigation = " Unread Investigation Available.";

}
