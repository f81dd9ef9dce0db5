/*
 * Reports a choice as three integers, a story number, a node number and an index, in a
 * protobuf-net message. It shares the contract name Decision with the Network.Request type but has
 * different fields, so the two are told apart only by namespace and by which message contains
 * them.
 */
namespace Network.Response
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    
    [ProtoContract(Name="Decision"), Serializable]
    public class Decision : IExtensible
    {
        private int _story_id = 0;
        private int _node_id = 0;
        /// <summary>
        /// A value of 0 equals the default and is not written; a missing field also reads back as
        /// 0, so the two cases look the same to a receiver.
        /// </summary>
        private int _index = 0;
        private IExtension extensionObject;
        
        public Decision()
        {
        }
        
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
        
        [ProtoMember(2, IsRequired=false, Name="node_id", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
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
        
        [ProtoMember(3, IsRequired=false, Name="index", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int index
        {
            get
            {
                return this._index;
            }
            set
            {
                this._index = value;
            }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
