namespace WebSocketSharp.Net {
    /// <summary>
    /// Contains the values of the authentication schemes.
    /// </summary>
    [System.FlagsAttribute]
    public enum AuthenticationSchemes {
        /// <summary>
        /// Indicates that no authentication is allowed.
        /// </summary>
        None=0,
        /// <summary>
        /// Indicates digest authentication.
        /// </summary>
        Digest=1,
        /// <summary>
        /// Indicates basic authentication.
        /// </summary>
        Basic=8,
        /// <summary>
        /// Indicates anonymous authentication.
        /// </summary>
        Anonymous=32768,
    }
}
