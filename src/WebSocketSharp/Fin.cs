/*
 * One-bit flag values held in a byte: More is 0, Final is 1.
 */
namespace WebSocketSharp {
    internal enum Fin : byte {
        More = 0x0,
        Final = 0x1,
    }
}
