/*
 * Sends back a table name and an integer id as a protobuf-net message, with field numbers 1 and 2
 * matching the table and id fields of the Unlock type in Network.Request; unknown fields go to the
 * extension object.
 */
namespace Network.Response
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    
    [ProtoContract(Name="Acknowledge"), Serializable]
    public class Acknowledge : IExtensible
    {
        private string _table = "";
        /// <summary>
        /// An id of 0 matches the default and is omitted, so on the receiving side 0 cannot be told
        /// apart from a missing id.
        /// </summary>
        private int _id = 0;
        private IExtension extensionObject;
        
        public Acknowledge()
        {
        }
        
        [DefaultValue(""), ProtoMember(1, IsRequired=false, Name="table", DataFormat=DataFormat.Default)]
        public string table
        {
            get
            {
                return this._table;
            }
            set
            {
                this._table = value;
            }
        }
        
        [DefaultValue(0), ProtoMember(2, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement)]
        public int id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
