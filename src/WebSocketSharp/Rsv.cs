/*
 * Values for a reserved bit held in a byte: Off 0, On 1.
 */
namespace WebSocketSharp {
    internal enum Rsv : byte {
        Off = 0x0,
        On = 0x1,
    }
}
