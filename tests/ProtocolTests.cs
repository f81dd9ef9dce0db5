/*
 * Round-trips the wire messages through NetworkSerializer in memory and checks that every field
 * set on the way in comes back equal. Requests and responses are compared through nested lists and
 * tuples of values. A last test appends an unknown field to a serialized message to show that
 * reading and rewriting it reproduces the same bytes.
 */
using System.IO;
using System.Linq;
using Network.Request;
using Xunit;
using Response = Network.Response;

public class ProtocolTests
{
    /// <summary>
    /// Writes the message into one stream, then reads it back from the start with a second
    /// serializer and casts it to the type it was written as.
    /// </summary>
    static T RoundTrip<T>(T message)
    {
        var stream = new MemoryStream();
        new NetworkSerializer().Serialize(stream, message);
        // Without rewinding, the read would start at the stream's end and find no fields.
        stream.Position = 0;
        return (T)new NetworkSerializer().Deserialize(stream, null, typeof(T));
    }

    [Fact]
    public void RequestWithANodeOfThreeDecisionsComesBackWhole()
    {
        var node = new Node { story_id = 2, node_id = 7, text = "" };
        for (int i = 0; i < 3; i++)
            node.decision.Add(new Decision { button_text = "b" + i, display_text = "d" + i });
        var back = RoundTrip(new Request { node = node, status = new Status { story_id = 2, status = 4 }, unlock = new Unlock { table = "media", id = 3, description = "img=k", long_description = "l" } });

        // Comparing the joined pairs in sequence also checks that the three decisions keep their
        // order.
        Assert.Equal(new[] { "b0:d0", "b1:d1", "b2:d2" }, back.node.decision.Select(d => d.button_text + ":" + d.display_text));
        Assert.Equal((2, 7), (back.node.story_id, back.node.node_id));
        Assert.Equal((2, 4), (back.status.story_id, back.status.status));
        Assert.Equal(("media", 3, "img=k", "l"), (back.unlock.table, back.unlock.id, back.unlock.description, back.unlock.long_description));
    }

    [Fact]
    public void ResponseCarriesDecisionAcknowledgeResetAndStoryOpen()
    {
        var back = RoundTrip(new Response.Response
        {
            decision = new Response.Decision { story_id = 1, node_id = 5, index = 1 },
            acknowledge = new Response.Acknowledge { table = "task_log", id = 4 },
            reset = true,
            story_open = 3
        });

        Assert.Equal((1, 5, 1), (back.decision.story_id, back.decision.node_id, back.decision.index));
        Assert.Equal(("task_log", 4), (back.acknowledge.table, back.acknowledge.id));
        Assert.True(back.reset);
        Assert.Equal(3, back.story_open);
    }

    [Fact]
    public void UnknownFieldSurvivesAReadAndAWrite()
    {
        var stream = new MemoryStream();
        new NetworkSerializer().Serialize(stream, new Response.Acknowledge { table = "media", id = 2 });
        // Field 9, varint 42: a field this side doesn't know.
        stream.Write(new byte[] { 9 << 3, 42 }, 0, 2);
        stream.Position = 0;
        var read = (Response.Acknowledge)new NetworkSerializer().Deserialize(stream, null, typeof(Response.Acknowledge));

        var again = new MemoryStream();
        new NetworkSerializer().Serialize(again, read);

        Assert.Equal(("media", 2), (read.table, read.id));
        // Equal bytes mean the read object held on to the unknown field and wrote it back where it
        // was, after the known fields.
        Assert.Equal(stream.ToArray(), again.ToArray());
    }
}
