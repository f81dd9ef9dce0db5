/*
 * Carries two integers, a story number and a status value, as a protobuf-net message; unknown
 * fields read from the wire are kept in the extension object.
 */
namespace Network.Request
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    
    [Serializable, ProtoContract(Name="Status")]
    public class Status : IExtensible
    {
        private int _story_id = 0;
        /// <summary>
        /// No status numbers are defined here and any int is accepted; 0 matches the default, so it
        /// is not written and a missing field also reads back as 0.
        /// </summary>
        private int _status = 0;
        private IExtension extensionObject;
        
        public Status()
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
        
        [ProtoMember(2, IsRequired=false, Name="status", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
