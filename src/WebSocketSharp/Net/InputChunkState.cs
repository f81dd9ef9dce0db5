/*
 * Four chunk reading states: None, Body, BodyFinished and Trailer, valued 0 to 3.
 */
namespace WebSocketSharp.Net {
    internal enum InputChunkState {
        None,
        Body,
        BodyFinished,
        Trailer,
    }
}
