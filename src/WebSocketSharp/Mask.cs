/*
 * Values for a mask bit held in a byte: Unmask 0, Mask 1.
 */
namespace WebSocketSharp {
    internal enum Mask : byte {
        Unmask = 0x0,
        Mask = 0x1,
    }
}
