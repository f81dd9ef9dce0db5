namespace WebSocketSharp
{
    /// <summary>
    /// Indicates the compression method.
    /// </summary>
    public enum CompressionMethod : byte {
        /// <summary>
        /// Specifies the no compression.
        /// </summary>
        None,
        /// <summary>
        /// Specifies DEFLATE.
        /// </summary>
        Deflate,
    }
}
