namespace WebSocketSharp
{
    /// <summary>
    /// Indicates the byte order.
    /// </summary>
    public enum ByteOrder : byte {
        /// <summary>
        /// Specifies Little-endian.
        /// </summary>
        Little,
        /// <summary>
        /// Specifies Big-endian.
        /// </summary>
        Big,
    }
}
