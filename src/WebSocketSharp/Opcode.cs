namespace WebSocketSharp
{
    /// <summary>
    /// Indicates the WebSocket frame type.
    /// </summary>
    public enum Opcode : byte {
        /// <summary>
        /// Indicates that the Payload data continues.
        /// </summary>
        Cont = 0x0,
        /// <summary>
        /// Indicates that the Payload data is text data.
        /// </summary>
        Text = 0x1,
        /// <summary>
        /// Indicates that the Payload data is binary data.
        /// </summary>
        Binary = 0x2,
        /// <summary>
        /// Indicates that the connection is closed.
        /// </summary>
        Close = 0x8,
        /// <summary>
        /// Indicates that the ping is sent.
        /// </summary>
        Ping = 0x9,
        /// <summary>
        /// Indicates that the pong to the ping is sent.
        /// </summary>
        Pong = 0xa,
    }
}
