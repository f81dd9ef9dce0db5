/*
 * Two input states, RequestLine at zero and Headers at one.
 */
namespace WebSocketSharp.Net {
    internal enum InputState {
        RequestLine,
        Headers,
    }
}
