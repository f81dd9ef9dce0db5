// Stand-in for the JsonFx JSON library (Pathfinding.Serialization.JsonFx), which no registry serves:
// JsonReader.Deserialize<T> hands on to Newtonsoft.Json, filling public fields and properties.
using Newtonsoft.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public static class JsonReader
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            // Dates stay the strings the server sent; the game parses them itself.
            DateParseHandling = DateParseHandling.None,
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }
    }
}

// The library's root namespace, which the game imports as well.
namespace JsonFx
{
    static class JsonFxNamespace { }
}
