// The game server stand-in (a plain stand-in, not the real server): the chat WebSocket at
// /connect?s=TOKEN. It sends Network.Request.Request messages (nodes, status, unlocks) one node a
// second and reads Network.Response.Response messages, in the game's own protobuf classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Network.Request;
using WebSocketSharp;
using WebSocketSharp.Server;
using Response = Network.Response.Response;

namespace Server
{
    public class ChatSession : WebSocketBehavior
    {
        static readonly Dictionary<string, int> StatusCodes = new Dictionary<string, int>
        { { "online", 1 }, { "offline", 2 }, { "away", 3 }, { "typing", 4 } };

        Player player;
        Timer timer;
        int lastStory;
        bool closed;

        protected override void OnOpen()
        {
            lock (Store.Gate)
            {
                player = Store.ByToken(Context.QueryString["s"]);
                if (player == null)
                {
                    Program.Log("ws connect with unknown token -> closed");
                    closed = true;
                    Context.WebSocket.CloseAsync(CloseStatusCode.PolicyViolation, "unknown token");
                    return;
                }
                player.Session = this;
                foreach (var s in Store.Data.stories)
                    if (!player.Stories.ContainsKey(s.id) && s.nodes.Count > 0)
                        player.Stories[s.id] = new StoryState { Next = s.nodes[0].id };
                Program.Log($"ws connect user {player.Id}: " + string.Join(", ", Store.Data.stories.Select(s =>
                {
                    if (!player.Stories.TryGetValue(s.id, out var st)) return $"story {s.id} empty";
                    return $"story {s.id} " + (st.Waiting != 0 ? $"waits at decision {st.Waiting}" : st.Next != 0 ? $"next node {st.Next}" : "finished");
                })));
            }
            timer = new Timer(_ => Tick(), null, 1000, 1000);
        }

        protected override void OnClose(CloseEventArgs e)
        {
            timer?.Dispose();
            lock (Store.Gate)
            {
                closed = true;
                if (player == null) return;
                if (player.Session == this) player.Session = null;
                Program.Log($"ws close user {player.Id}");
            }
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            if (!e.IsBinary) return;
            Response r;
            using (var ms = new MemoryStream(e.RawData))
                r = (Response)new NetworkSerializer().Deserialize(ms, null, typeof(Response));
            bool reset = false;
            lock (Store.Gate)
            {
                if (player == null || closed) return;
                if (r.decision != null) Decide(r.decision.story_id, r.decision.node_id, r.decision.index);
                if (r.acknowledge != null)
                {
                    var ok = player.Unlocked.TryGetValue(r.acknowledge.table, out var m) && m.ContainsKey(r.acknowledge.id);
                    if (ok) m[r.acknowledge.id] = true;
                    Program.Log($"acknowledge {r.acknowledge.table} {r.acknowledge.id} (user {player.Id})" + (ok ? "" : " not unlocked, ignored"));
                }
                if (r.story_open != 0)
                {
                    Program.Log($"story_open {r.story_open} (user {player.Id}) -> status online");
                    Push(new Request { status = new Status { story_id = r.story_open, status = StatusCodes["online"] } });
                }
                if (r.reset)
                {
                    player.Wipe();
                    player.Session = null;
                    closed = true;
                    reset = true;
                    Program.Log($"reset user {player.Id}: progress wiped, closing the socket");
                }
            }
            if (reset) { timer?.Dispose(); Context.WebSocket.CloseAsync(); }
        }

        void Decide(int storyId, int nodeId, int index)
        {
            var story = Store.Data.stories.FirstOrDefault(s => s.id == storyId);
            var node = story?.Node(nodeId);
            if (node?.decision == null || !player.Stories.TryGetValue(storyId, out var st) || st.Waiting != nodeId
                || index < 0 || index >= node.decision.Count)
            {
                Program.Log($"decision story {storyId} node {nodeId} index {index} (user {player.Id}) not awaited, ignored");
                return;
            }
            // Stored as the game marks an answered decision: story_id -1, node_id the chosen index.
            var asked = st.History.LastOrDefault(n => n.story_id == storyId && n.node_id == nodeId && n.decision.Count > 0);
            if (asked != null) { asked.story_id = -1; asked.node_id = index; }
            st.Waiting = 0;
            st.Next = node.decision[index].next;
            Program.Log($"decision story {storyId} node {nodeId} index {index} (user {player.Id}) -> next node {st.Next}");
        }

        // Once a second: the next node of one running story, taking the stories in turn.
        void Tick()
        {
            lock (Store.Gate)
            {
                if (closed || player.Session != this) return;
                var running = Store.Data.stories.Where(s => player.Stories.TryGetValue(s.id, out var st) && st.Waiting == 0 && st.Next != 0).ToList();
                var story = running.FirstOrDefault(s => s.id > lastStory) ?? running.FirstOrDefault();
                if (story == null) return;
                lastStory = story.id;
                Step(story, player.Stories[story.id]);
            }
        }

        void Step(Story story, StoryState st)
        {
            var n = story.Node(st.Next);
            if (n == null) { Program.Log($"story {story.id} has no node {st.Next}; finished"); st.Next = 0; return; }
            st.Next = story.After(n);
            if (n.status != null)
            {
                Program.Log($"send story {story.id} node {n.id}: status {n.status}");
                Push(new Request { status = new Status { story_id = story.id, status = StatusCodes[n.status] } });
            }
            else if (n.decision != null || !string.IsNullOrEmpty(n.text))
            {
                var nosave = n.text != null && n.text.StartsWith("nosave=");
                if (!nosave) st.History.Add(Make(story.id, n));  // the game keeps no nosave= nodes either
                if (n.decision != null) { st.Waiting = n.id; st.Next = 0; }
                Program.Log($"send story {story.id} node {n.id}: " + (n.decision != null
                    ? "decision " + string.Join(" | ", n.decision.Select(c => c.button_text)) + " (waiting)"
                    : n.text + (nosave ? " (not kept)" : "")));
                Push(new Request { node = Make(story.id, n) });
            }
            foreach (var u in n.unlock ?? new List<UnlockRef>())
            {
                if (!player.Unlock(u.table, u.id)) continue;
                var item = Store.Item(u.table, u.id);
                Program.Log($"unlock {u.table} {u.id} (user {player.Id})");
                Push(new Request { unlock = new Unlock { table = u.table, id = u.id, description = item?.description ?? "", long_description = item?.long_description ?? "" } });
            }
            if (st.Next == 0 && st.Waiting == 0) Program.Log($"story {story.id} finished (user {player.Id})");
        }

        static Node Make(int storyId, ScriptNode n) => new Node
        {
            story_id = storyId,
            node_id = n.id,
            text = n.decision != null ? "" : n.text,
            decision = (n.decision ?? new List<Choice>()).Select(c => new Decision { button_text = c.button_text, display_text = c.display_text }).ToList(),
        };

        void Push(Request r)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    new NetworkSerializer().Serialize(ms, r);
                    Send(ms.ToArray());
                }
            }
            catch (Exception ex) { Program.Log("send failed: " + ex.Message); }
        }
    }
}
