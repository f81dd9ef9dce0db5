// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service that can't be had here:
// only the members the game calls. A login always succeeds with a generated local user id and token.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }
    }

    public static class FB
    {
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
        {
            // Calls onInitComplete at once and ignores onHideUnity and authResponse, while the
            // real SDK completes its initialisation asynchronously before calling back.
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken
            {
                UserId = "10" + new Random().Next(100000000, 999999999),
                TokenString = Guid.NewGuid().ToString("N")
            };
            Console.WriteLine("[facebook] logged in as " + AccessToken.CurrentAccessToken.UserId + " (" + string.Join(", ", permissions) + ")");
            callback?.Invoke(new LoginResult());
        }

        class LoginResult : ILoginResult
        {
            public string Error => null;
            public AccessToken AccessToken => AccessToken.CurrentAccessToken;
        }
    }
}
