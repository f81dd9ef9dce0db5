/*
 * Wraps up to three optional nested messages, Status, Node and Unlock, in one protobuf-net message
 * under field numbers 1 to 3. Any of them may be set or left null, and the code does not limit how
 * many are present at once. Unknown fields ride along in the extension object.
 */
namespace Network.Request
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    
    [Serializable, ProtoContract(Name="Request")]
    public class Request : IExtensible
    {
        /// <summary>
        /// Null means absent: a null nested message is not written, and after reading a message
        /// that lacks this field it stays null, so readers must check before use.
        /// </summary>
        private Status _status = null;
        private Node _node = null;
        private Unlock _unlock = null;
        private IExtension extensionObject;
        
        public Request()
        {
        }
        
        [ProtoMember(1, IsRequired=false, Name="status", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public Status status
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

        [ProtoMember(2, IsRequired=false, Name="node", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public Node node
        {
            get
            {
                return this._node;
            }
            set
            {
                this._node = value;
            }
        }

        [ProtoMember(3, IsRequired=false, Name="unlock", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public Unlock unlock
        {
            get
            {
                return this._unlock;
            }
            set
            {
                this._unlock = value;
            }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
