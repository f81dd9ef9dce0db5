/*
 * Three line states, None, CR and LF, valued 0 to 2.
 */
namespace WebSocketSharp.Net {
    internal enum LineState {
        None,
		CR,
        LF,
    }
}
