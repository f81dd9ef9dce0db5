/*
 * Holds one story node as a protobuf-net message: the story and node numbers, the node's text, and
 * a repeated list of Decision entries from Network.Request. Unknown fields read from the wire are
 * kept in the extension object across a round trip.
 */
namespace Network.Request
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    [Serializable, ProtoContract(Name="Node")]
    public class Node : IExtensible
    {
        private int _story_id = 0;
        private int _node_id = 0;
        private string _text = "";
        /// <summary>
        /// Created at construction so callers can add to it at once without a null check; each
        /// entry is written as its own field 4 element, and an empty list writes nothing.
        /// </summary>
        private List<Decision> _decision = new List<Decision>();
        private IExtension extensionObject;
        
        public Node()
        {
        }
        
        /// <summary>
        /// TwosComplement writes a plain varint, so a value of 0, equal to the default, is skipped,
        /// while a negative number takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="story_id", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int story_id
        {
            get
            {
                return this._story_id;
            }
            set
            {
                this._story_id = value;
            }
        }
        
        [DefaultValue(0), ProtoMember(2, IsRequired=false, Name="node_id", DataFormat=DataFormat.TwosComplement)]
        public int node_id
        {
            get
            {
                return this._node_id;
            }
            set
            {
                this._node_id = value;
            }
        }
        
        [DefaultValue(""), ProtoMember(3, IsRequired=false, Name="text", DataFormat=DataFormat.Default)]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }

        [ProtoMember(4, Name="decision", DataFormat=DataFormat.Default)]
        public List<Decision> decision
        {
            get
            {
                return this._decision;
            }
            set
            {
                this._decision = value;
            }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
