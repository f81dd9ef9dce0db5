/// <summary>
/// Converts eight network message types to and from the protobuf wire format by hand, with no
/// reflection. The base model looks up a type's key through GetKeyImpl, which is its position in
/// knownTypes, and then calls Serialize or Deserialize with that key. Those two switches pass the
/// value to the matching Write or Read overload. Nested messages recurse through the same overloads
/// inside length-prefixed sub-items. Writers leave out fields that hold default values, and readers
/// merge incoming fields into an existing instance when one is passed, creating one only when
/// needed. Unknown fields are kept as extension data in both directions.
/// </summary>
public sealed class NetworkSerializer : ProtoBuf.Meta.TypeModel
{
  /// <summary>
  /// Each type's index in this array is its key, and the case numbers in Serialize and Deserialize
  /// must follow the same order. For example, Network.Request.Status sits at index 3, so key 3
  /// sends a Status to Write(Status) and Read(Status). Reordering or inserting entries without
  /// updating both switches would route values to the wrong overload.
  /// </summary>
  private static readonly System.Type[] knownTypes = new System.Type[]{
typeof(global::Network.Request.Decision),
typeof(global::Network.Request.Node),
typeof(global::Network.Request.Request),
typeof(global::Network.Request.Status),
typeof(global::Network.Request.Unlock),
typeof(global::Network.Response.Acknowledge),
typeof(global::Network.Response.Decision),
typeof(global::Network.Response.Response)
};

#region Write
/// <summary>
/// Writes field 1 and then field 2 as length-delimited strings, then appends any preserved unknown
/// fields.
/// </summary>
private static void Write(global::Network.Request.Decision a, ProtoBuf.ProtoWriter b)
{
// Only the exact declared type is accepted, because the writer below knows only this type's
// fields; an instance of a derived class throws instead of losing its extra data without notice.
if((object)((object)a).GetType() != (object)typeof(global::Network.Request.Decision)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Network.Request.Decision), ((object)a).GetType());
{
// button_text
var c = a.button_text;
if (c != null)
{
// Null and empty strings both write nothing, so a reader sees no field 1 and keeps whatever
// button_text it already had; an empty string and null cannot be told apart after a round trip.
if (c != "")
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
global::ProtoBuf.ProtoWriter.WriteString(c, b);
}
}
}
{
// display_text
var c = a.display_text;
if (c != null)
{
if (c != "")
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
global::ProtoBuf.ProtoWriter.WriteString(c, b);
}
}
}
// Appends the unknown fields that Read stored on this object, so fields this model does not know
// survive a read–write round trip; the message type must implement ProtoBuf.IExtensible or this
// cast throws.
ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)a, b);
}
/// <summary>
/// Writes two ints, a string and a repeated nested field; the nested Decision entries are written
/// through the Request.Decision overload above.
/// </summary>
private static void Write(global::Network.Request.Node a, ProtoBuf.ProtoWriter b)
{
if((object)((object)a).GetType() != (object)typeof(global::Network.Request.Node)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Network.Request.Node), ((object)a).GetType());
{
// story_id
var c = a.story_id;
// A zero int is left out, in the usual proto3 style, so a reader treats a missing field 1 as
// "leave the current value", which is 0 on a new object.
if (c != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
}
}
{
// node_id
var c = a.node_id;
if (c != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
}
}
{
// text
var c = a.text;
if (c != null)
{
if (c != "")
{
ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, b);
global::ProtoBuf.ProtoWriter.WriteString(c, b);
}
}
}
{
// decision
var c = a.decision;
if (c != null)
{
// Each list element gets its own field 4 header and sub-item, which is unpacked repeated encoding;
// a list of three decisions writes three separate field 4 entries in list order, and a null list
// writes none.
foreach (var d in c)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, b);
// StartSubItem reserves space for the length prefix, and EndSubItem fills it in once the nested
// message is written; the two calls must pair up around the nested Write, or the length will not
// match the bytes.
var token = ProtoBuf.ProtoWriter.StartSubItem(d, b);
Write(d, b);
ProtoBuf.ProtoWriter.EndSubItem(token, b);
}
}
}
ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)a, b);
}
/// <summary>
/// Writes each of the three nested messages as its own length-delimited sub-item under fields 1 to
/// 3, in that order.
/// </summary>
private static void Write(global::Network.Request.Request a, ProtoBuf.ProtoWriter b)
{
if((object)((object)a).GetType() != (object)typeof(global::Network.Request.Request)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Network.Request.Request), ((object)a).GetType());
{
// status
var c = a.status;
// A null nested message writes no header at all, so the reader's existing status, if any, is left
// as it is.
if (c != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
var token = ProtoBuf.ProtoWriter.StartSubItem(c, b);
Write(c, b);
ProtoBuf.ProtoWriter.EndSubItem(token, b);
}
}
{
// node
var c = a.node;
if (c != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
var token = ProtoBuf.ProtoWriter.StartSubItem(c, b);
Write(c, b);
ProtoBuf.ProtoWriter.EndSubItem(token, b);
}
}
{
// unlock
var c = a.unlock;
if (c != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, b);
var token = ProtoBuf.ProtoWriter.StartSubItem(c, b);
Write(c, b);
ProtoBuf.ProtoWriter.EndSubItem(token, b);
}
}
ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)a, b);
}
/// <summary>
/// Writes two int fields, each only when it is non-zero.
/// </summary>
private static void Write(global::Network.Request.Status a, ProtoBuf.ProtoWriter b)
{
if((object)((object)a).GetType() != (object)typeof(global::Network.Request.Status)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Network.Request.Status), ((object)a).GetType());
{
// story_id
var c = a.story_id;
if (c != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
}
}
{
// status
var c = a.status;
if (c != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
}
}
ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)a, b);
}
/// <summary>
/// Writes fields 1 and 3 to 4 as strings and field 2 as an int, each skipped when it holds its
/// default value.
/// </summary>
private static void Write(global::Network.Request.Unlock a, ProtoBuf.ProtoWriter b)
{
if((object)((object)a).GetType() != (object)typeof(global::Network.Request.Unlock)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Network.Request.Unlock), ((object)a).GetType());
{
// table
var c = a.table;
if (c != null)
{
if (c != "")
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
global::ProtoBuf.ProtoWriter.WriteString(c, b);
}
}
}
{
// id
var c = a.id;
if (c != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
}
}
{
// description
var c = a.description;
if (c != null)
{
if (c != "")
{
ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, b);
global::ProtoBuf.ProtoWriter.WriteString(c, b);
}
}
}
{
// long_description
var c = a.long_description;
if (c != null)
{
if (c != "")
{
ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, b);
global::ProtoBuf.ProtoWriter.WriteString(c, b);
}
}
}
ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)a, b);
}
/// <summary>
/// Writes the same field layout as the first two fields of Unlock: a string at field 1 and an int
/// at field 2.
/// </summary>
private static void Write(global::Network.Response.Acknowledge a, ProtoBuf.ProtoWriter b)
{
if((object)((object)a).GetType() != (object)typeof(global::Network.Response.Acknowledge)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Network.Response.Acknowledge), ((object)a).GetType());
{
// table
var c = a.table;
if (c != null)
{
if (c != "")
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
global::ProtoBuf.ProtoWriter.WriteString(c, b);
}
}
}
{
// id
var c = a.id;
if (c != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
}
}
ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)a, b);
}
/// <summary>
/// A separate type from Network.Request.Decision with its own int-only layout; both share the name,
/// so the overload is chosen by the static parameter type.
/// </summary>
private static void Write(global::Network.Response.Decision a, ProtoBuf.ProtoWriter b)
{
if((object)((object)a).GetType() != (object)typeof(global::Network.Response.Decision)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Network.Response.Decision), ((object)a).GetType());
{
// story_id
var c = a.story_id;
if (c != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
}
}
{
// node_id
var c = a.node_id;
if (c != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
}
}
{
// index
var c = a.index;
if (c != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
}
}
ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)a, b);
}
/// <summary>
/// Writes two nested messages at fields 1 and 2, then a bool and an int, each omitted when it holds
/// its default value.
/// </summary>
private static void Write(global::Network.Response.Response a, ProtoBuf.ProtoWriter b)
{
if((object)((object)a).GetType() != (object)typeof(global::Network.Response.Response)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Network.Response.Response), ((object)a).GetType());
{
// decision
var c = a.decision;
if (c != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
var token = ProtoBuf.ProtoWriter.StartSubItem(c, b);
Write(c, b);
ProtoBuf.ProtoWriter.EndSubItem(token, b);
}
}
{
// acknowledge
var c = a.acknowledge;
if (c != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
var token = ProtoBuf.ProtoWriter.StartSubItem(c, b);
Write(c, b);
ProtoBuf.ProtoWriter.EndSubItem(token, b);
}
}
{
// reset
var c = a.reset;
// The flag is written only when true, so false and absent look the same on the wire.
if (c)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteBoolean(c, b);
}
}
{
// story_open
var c = a.story_open;
if (c != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, b);
global::ProtoBuf.ProtoWriter.WriteInt32(c, b);
}
}
ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)a, b);
}
#endregion
#region Read
/// <summary>
/// Reads fields until the end of the current message or sub-item. Fields are merged into the passed
/// instance, or into a new one when null is passed, and the result is never null.
/// </summary>
private static global::Network.Request.Decision Read(global::Network.Request.Decision a, ProtoBuf.ProtoReader b)
{
int fieldNumber;
// ReadFieldHeader returns 0 once the reader reaches the end of the enclosing message or sub-item,
// which ends the loop.
while ((fieldNumber = b.ReadFieldHeader()) > 0)
switch (fieldNumber)
{
case 1:
{
// The instance is created lazily on the first field and registered with the reader through
// NoteObject before any field is stored in it.
if((object)a == null) { a = new global::Network.Request.Decision(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// button_text
var d = b.ReadString();
// Only a non-null result replaces the current text; a repeated field 1 overwrites the earlier one,
// so the last value wins.
if (d != null)
a.button_text = d;
break;
}
case 2:
{
if((object)a == null) { a = new global::Network.Request.Decision(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// display_text
var d = b.ReadString();
if (d != null)
a.display_text = d;
break;
}
default:
{
if((object)a == null) { a = new global::Network.Request.Decision(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// Any field number other than 1 or 2 is stored on the object as extension data rather than
// dropped, so Write can send it out again.
b.AppendExtensionData((ProtoBuf.IExtensible)a);
break;
}
}
// Covers an empty message: a zero-length sub-item still yields a default instance, so callers
// never get null back.
if((object)a == null) { a = new global::Network.Request.Decision(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
return a;
}
/// <summary>
/// Reads the ints and string as scalars and collects field 4 entries into the decision list,
/// appending them to any list already present.
/// </summary>
private static global::Network.Request.Node Read(global::Network.Request.Node a, ProtoBuf.ProtoReader b)
{
int fieldNumber;
while ((fieldNumber = b.ReadFieldHeader()) > 0)
switch (fieldNumber)
{
case 1:
{
if((object)a == null) { a = new global::Network.Request.Node(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// story_id
int i;
i = b.ReadInt32();
// Ints are assigned without any default check, so an explicit 0 on the wire overwrites a non-zero
// value already present.
a.story_id = i;
break;
}
case 2:
{
if((object)a == null) { a = new global::Network.Request.Node(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// node_id
int i;
i = b.ReadInt32();
a.node_id = i;
break;
}
case 3:
{
if((object)a == null) { a = new global::Network.Request.Node(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// text
var d = b.ReadString();
if (d != null)
a.text = d;
break;
}
case 4:
{
if((object)a == null) { a = new global::Network.Request.Node(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// decision
var d = a.decision;
var e = d;
if (d == null)
{
d = new global::System.Collections.Generic.List<global::Network.Request.Decision>();
}
int h;
h = b.FieldNumber;
// Reads one decision, then keeps reading while the next header is also field 4, so a run of
// consecutive entries is consumed in one pass; entries that come later after other fields re-enter
// case 4 and are added to the same list.
do
{
{
var g = d;
var token = ProtoBuf.ProtoReader.StartSubItem(b);
// Passing null makes each element a new Decision rather than merging into an earlier one.
var f = Read((global::Network.Request.Decision)null, b);
ProtoBuf.ProtoReader.EndSubItem(token, b);
g.Add(f);
}
}
while (b.TryReadFieldHeader(h));
// When the existing list was reused, the items were already added to it, so d is cleared to skip a
// pointless reassignment. For example, an existing list of one item plus two incoming entries
// leaves that same list with three; a null list plus two entries assigns a new list of two.
d = (object)e == (object)d ? null : d;
if (d != null)
a.decision = d;
break;
}
default:
{
if((object)a == null) { a = new global::Network.Request.Node(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
b.AppendExtensionData((ProtoBuf.IExtensible)a);
break;
}
}
if((object)a == null) { a = new global::Network.Request.Node(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
return a;
}
/// <summary>
/// Each nested field is read inside its own sub-item, so a nested Read stops at the sub-item's end
/// and not at the end of the outer message.
/// </summary>
private static global::Network.Request.Request Read(global::Network.Request.Request a, ProtoBuf.ProtoReader b)
{
int fieldNumber;
while ((fieldNumber = b.ReadFieldHeader()) > 0)
switch (fieldNumber)
{
case 1:
{
if((object)a == null) { a = new global::Network.Request.Request(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// status
{
var c = a.status;
var token = ProtoBuf.ProtoReader.StartSubItem(b);
// The current nested value is passed in, so a second field 1 merges into the Status already read
// instead of replacing it; for example, a second entry carrying only field 2 keeps the earlier
// story_id.
var d = Read(c, b);
ProtoBuf.ProtoReader.EndSubItem(token, b);
if (d != null)
a.status = d;
}
break;
}
case 2:
{
if((object)a == null) { a = new global::Network.Request.Request(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// node
{
var c = a.node;
var token = ProtoBuf.ProtoReader.StartSubItem(b);
var d = Read(c, b);
ProtoBuf.ProtoReader.EndSubItem(token, b);
if (d != null)
a.node = d;
}
break;
}
case 3:
{
if((object)a == null) { a = new global::Network.Request.Request(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// unlock
{
var c = a.unlock;
var token = ProtoBuf.ProtoReader.StartSubItem(b);
var d = Read(c, b);
ProtoBuf.ProtoReader.EndSubItem(token, b);
if (d != null)
a.unlock = d;
}
break;
}
default:
{
if((object)a == null) { a = new global::Network.Request.Request(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
b.AppendExtensionData((ProtoBuf.IExtensible)a);
break;
}
}
if((object)a == null) { a = new global::Network.Request.Request(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
return a;
}
/// <summary>
/// Reads two int fields; the last value of a repeated field wins.
/// </summary>
private static global::Network.Request.Status Read(global::Network.Request.Status a, ProtoBuf.ProtoReader b)
{
int fieldNumber;
while ((fieldNumber = b.ReadFieldHeader()) > 0)
switch (fieldNumber)
{
case 1:
{
if((object)a == null) { a = new global::Network.Request.Status(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// story_id
int i;
i = b.ReadInt32();
a.story_id = i;
break;
}
case 2:
{
if((object)a == null) { a = new global::Network.Request.Status(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// status
int i;
i = b.ReadInt32();
a.status = i;
break;
}
default:
{
if((object)a == null) { a = new global::Network.Request.Status(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
b.AppendExtensionData((ProtoBuf.IExtensible)a);
break;
}
}
if((object)a == null) { a = new global::Network.Request.Status(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
return a;
}
/// <summary>
/// Reads fields 1, 3 and 4 as strings and field 2 as an int; any other field number goes to
/// extension data.
/// </summary>
private static global::Network.Request.Unlock Read(global::Network.Request.Unlock a, ProtoBuf.ProtoReader b)
{
int fieldNumber;
while ((fieldNumber = b.ReadFieldHeader()) > 0)
switch (fieldNumber)
{
case 1:
{
if((object)a == null) { a = new global::Network.Request.Unlock(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// table
var d = b.ReadString();
if (d != null)
a.table = d;
break;
}
case 2:
{
if((object)a == null) { a = new global::Network.Request.Unlock(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// id
int i;
i = b.ReadInt32();
a.id = i;
break;
}
case 3:
{
if((object)a == null) { a = new global::Network.Request.Unlock(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// description
var d = b.ReadString();
if (d != null)
a.description = d;
break;
}
case 4:
{
if((object)a == null) { a = new global::Network.Request.Unlock(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// long_description
var d = b.ReadString();
if (d != null)
a.long_description = d;
break;
}
default:
{
if((object)a == null) { a = new global::Network.Request.Unlock(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
b.AppendExtensionData((ProtoBuf.IExtensible)a);
break;
}
}
if((object)a == null) { a = new global::Network.Request.Unlock(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
return a;
}
/// <summary>
/// Reads the same string-and-int layout as fields 1 and 2 of Unlock.
/// </summary>
private static global::Network.Response.Acknowledge Read(global::Network.Response.Acknowledge a, ProtoBuf.ProtoReader b)
{
int fieldNumber;
while ((fieldNumber = b.ReadFieldHeader()) > 0)
switch (fieldNumber)
{
case 1:
{
if((object)a == null) { a = new global::Network.Response.Acknowledge(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// table
var d = b.ReadString();
if (d != null)
a.table = d;
break;
}
case 2:
{
if((object)a == null) { a = new global::Network.Response.Acknowledge(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// id
int i;
i = b.ReadInt32();
a.id = i;
break;
}
default:
{
if((object)a == null) { a = new global::Network.Response.Acknowledge(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
b.AppendExtensionData((ProtoBuf.IExtensible)a);
break;
}
}
if((object)a == null) { a = new global::Network.Response.Acknowledge(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
return a;
}
/// <summary>
/// Reads three int fields into a new or passed Response.Decision.
/// </summary>
private static global::Network.Response.Decision Read(global::Network.Response.Decision a, ProtoBuf.ProtoReader b)
{
int fieldNumber;
while ((fieldNumber = b.ReadFieldHeader()) > 0)
switch (fieldNumber)
{
case 1:
{
if((object)a == null) { a = new global::Network.Response.Decision(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// story_id
int i;
i = b.ReadInt32();
a.story_id = i;
break;
}
case 2:
{
if((object)a == null) { a = new global::Network.Response.Decision(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// node_id
int i;
i = b.ReadInt32();
a.node_id = i;
break;
}
case 3:
{
if((object)a == null) { a = new global::Network.Response.Decision(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// index
int i;
i = b.ReadInt32();
a.index = i;
break;
}
default:
{
if((object)a == null) { a = new global::Network.Response.Decision(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
b.AppendExtensionData((ProtoBuf.IExtensible)a);
break;
}
}
if((object)a == null) { a = new global::Network.Response.Decision(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
return a;
}
/// <summary>
/// Merges nested decision and acknowledge messages into any existing instances, and reads the bool
/// and int fields directly.
/// </summary>
private static global::Network.Response.Response Read(global::Network.Response.Response a, ProtoBuf.ProtoReader b)
{
int fieldNumber;
while ((fieldNumber = b.ReadFieldHeader()) > 0)
switch (fieldNumber)
{
case 1:
{
if((object)a == null) { a = new global::Network.Response.Response(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// decision
{
var c = a.decision;
var token = ProtoBuf.ProtoReader.StartSubItem(b);
var d = Read(c, b);
ProtoBuf.ProtoReader.EndSubItem(token, b);
if (d != null)
a.decision = d;
}
break;
}
case 2:
{
if((object)a == null) { a = new global::Network.Response.Response(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// acknowledge
{
var c = a.acknowledge;
var token = ProtoBuf.ProtoReader.StartSubItem(b);
var d = Read(c, b);
ProtoBuf.ProtoReader.EndSubItem(token, b);
if (d != null)
a.acknowledge = d;
}
break;
}
case 3:
{
if((object)a == null) { a = new global::Network.Response.Response(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// reset
bool i;
// An explicit false on the wire does set reset to false, even though Write never emits false.
i = b.ReadBoolean();
a.reset = i;
break;
}
case 4:
{
if((object)a == null) { a = new global::Network.Response.Response(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
// story_open
int i;
i = b.ReadInt32();
a.story_open = i;
break;
}
default:
{
if((object)a == null) { a = new global::Network.Response.Response(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
b.AppendExtensionData((ProtoBuf.IExtensible)a);
break;
}
}
if((object)a == null) { a = new global::Network.Response.Response(); ProtoBuf.ProtoReader.NoteObject((object)a, b); }
return a;
}

#endregion
/// <summary>
/// Returns the type's index in knownTypes, or -1 when IList.IndexOf finds no match; types are
/// compared exactly, so a derived type gets -1.
/// </summary>
protected override int GetKeyImpl(System.Type type)
{
    return ((System.Collections.IList)knownTypes).IndexOf(type);
}
/// <summary>
/// Routes by the key from GetKeyImpl; the cast in each case throws if the value is not of the type
/// at that index.
/// </summary>
protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest)
{
    switch(key)
    {
        case 0:
            Write((global::Network.Request.Decision)value, dest);
            break;
        case 1:
            Write((global::Network.Request.Node)value, dest);
            break;
        case 2:
            Write((global::Network.Request.Request)value, dest);
            break;
        case 3:
            Write((global::Network.Request.Status)value, dest);
            break;
        case 4:
            Write((global::Network.Request.Unlock)value, dest);
            break;
        case 5:
            Write((global::Network.Response.Acknowledge)value, dest);
            break;
        case 6:
            Write((global::Network.Response.Decision)value, dest);
            break;
        case 7:
            Write((global::Network.Response.Response)value, dest);
            break;
        // A key outside 0 to 7 writes nothing and raises no error.
        default:
            break;
    }
}
    
/// <summary>
/// Routes by key to the matching Read, passing the existing value so fields merge into it; a null
/// value makes Read create a new instance.
/// </summary>
protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source)
{
    switch(key)
    {
        case 0:
            return Read((global::Network.Request.Decision)value, source);
        case 1:
            return Read((global::Network.Request.Node)value, source);
        case 2:
            return Read((global::Network.Request.Request)value, source);
        case 3:
            return Read((global::Network.Request.Status)value, source);
        case 4:
            return Read((global::Network.Request.Unlock)value, source);
        case 5:
            return Read((global::Network.Response.Acknowledge)value, source);
        case 6:
            return Read((global::Network.Response.Decision)value, source);
        case 7:
            return Read((global::Network.Response.Response)value, source);
        // An unknown key reads nothing and returns null.
        default:
            return null;
    }
}
}
