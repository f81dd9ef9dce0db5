namespace WebSocketSharp
{
    /// <summary>
    /// Indicates the WebSocket connection state.
    /// </summary>
    public enum WebSocketState : ushort {
        /// <summary>
        /// Indicates that the WebSocket connection has not been established or
        /// has been closed.
        /// </summary>
        Closed = 3,
        /// <summary>
        /// Indicates that the WebSocket connection is being closed.
        /// </summary>
        Closing = 2,
        /// <summary>
        /// Indicates that the WebSocket connection has been established and
        /// the communication is possible.
        /// </summary>
        Open = 1,
        /// <summary>
        /// Indicates that the WebSocket connection has not been established
        /// yet.
        /// </summary>
        Connecting = 0,
    }
}
