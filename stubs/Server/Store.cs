// The game server stand-in (a plain stand-in, not the real server): its content, read from
// data.json, and its players, kept in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Server
{
    public class Content
    {
        public List<Label> labels;
        public Dictionary<string, List<Item>> tables;
        public List<Story> stories;
    }

    public class Label { public string key, text; public int size; }

    public class Item { public int id; public string description, long_description; }

    public class Story
    {
        public int id;
        public string title, description, icon;
        public List<ScriptNode> nodes;

        public ScriptNode Node(int id) => nodes.FirstOrDefault(n => n.id == id);

        // The node after n: its own "next" when it names one (0 ends), else the following entry.
        public int After(ScriptNode n)
        {
            if (n.next.HasValue) return n.next.Value;
            int i = nodes.IndexOf(n);
            return i + 1 < nodes.Count ? nodes[i + 1].id : 0;
        }
    }

    public class ScriptNode
    {
        public int id;
        public string text, status;
        public int? next;
        public List<Choice> decision;
        public List<UnlockRef> unlock;
    }

    public class Choice { public string button_text, display_text; public int next; }

    public class UnlockRef { public string table; public int id; }

    public class StoryState
    {
        public int Next;     // the node to send next; 0 when finished or waiting
        public int Waiting;  // the decision node awaiting an answer; 0 when none
        public List<Network.Request.Node> History = new List<Network.Request.Node>();
    }

    public class Player
    {
        public string Id, Token, FirstName, FacebookId, FacebookToken, RegistrationId, HardwareId, Device;
        public DateTime Created = DateTime.UtcNow;
        public Dictionary<string, Dictionary<int, bool>> Unlocked = new Dictionary<string, Dictionary<int, bool>>(); // table -> id -> read
        public Dictionary<int, StoryState> Stories = new Dictionary<int, StoryState>();
        public ChatSession Session;

        public void Wipe() { Unlocked.Clear(); Stories.Clear(); }

        public bool Unlock(string table, int id)
        {
            if (!Unlocked.TryGetValue(table, out var m)) Unlocked[table] = m = new Dictionary<int, bool>();
            if (m.ContainsKey(id)) return false;
            m[id] = false;
            return true;
        }

        // The list the game reads at login: index = item id, null where locked, {status: read} where
        // unlocked; empty when nothing of the table is unlocked (the game's task log needs that).
        public List<object> Dashboard(string table)
        {
            var list = new List<object>();
            if (Unlocked.TryGetValue(table, out var m) && m.Count > 0)
                for (int i = 0; i <= m.Keys.Max(); i++)
                    list.Add(m.TryGetValue(i, out var read) ? new { status = read } : null);
            return list;
        }
    }

    public static class Store
    {
        public static readonly object Gate = new object(); // guards every player and their state
        public static Content Data;
        static readonly Dictionary<string, Player> byId = new Dictionary<string, Player>();
        static readonly Dictionary<string, Player> byToken = new Dictionary<string, Player>();
        static int lastId;

        public static void Load(string path)
        {
            Data = JsonConvert.DeserializeObject<Content>(File.ReadAllText(path));
            Data.stories = Data.stories.OrderBy(s => s.id).ToList();
        }

        public static Item Item(string table, int id) =>
            Data.tables.TryGetValue(table, out var items) ? items.FirstOrDefault(i => i.id == id) : null;

        public static Player ByToken(string token) =>
            token != null && byToken.TryGetValue(token, out var p) ? p : null;

        public static Player ById(string id) => id != null && byId.TryGetValue(id, out var p) ? p : null;

        public static Player ByFacebook(string fbId) =>
            string.IsNullOrEmpty(fbId) ? null : byId.Values.FirstOrDefault(p => p.FacebookId == fbId);

        // A new player; keeps a given id (a returning player the stand-in forgot when it restarted).
        public static Player Create(string id = null)
        {
            if (string.IsNullOrEmpty(id) || byId.ContainsKey(id))
                do id = (++lastId).ToString(); while (byId.ContainsKey(id));
            var p = new Player { Id = id, Token = Guid.NewGuid().ToString("N"), FirstName = "Passenger " + id };
            byId[id] = p;
            byToken[p.Token] = p;
            return p;
        }
    }
}
