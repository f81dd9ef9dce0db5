/*
 * Bundles an optional nested Decision and Acknowledge from Network.Response, a reset flag and a
 * story_open number into one protobuf-net message. Every field is optional, so a single message
 * may carry any mix of them, and unknown fields are kept in the extension object.
 */
namespace Network.Response
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    
    [ProtoContract(Name="Response"), Serializable]
    public class Response : IExtensible
    {
        /// <summary>
        /// Resolves to Network.Response.Decision, the type with story, node and index numbers, not
        /// the Network.Request one, since this class sits in Network.Response and imports no other
        /// namespace.
        /// </summary>
        private Decision _decision = null;
        private Acknowledge _acknowledge = null;
        private bool _reset = false;
        private int _story_open = 0;
        private IExtension extensionObject;
        
        public Response()
        {
        }
        
        [ProtoMember(1, IsRequired=false, Name="decision", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public Decision decision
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
        
        [DefaultValue((string) null), ProtoMember(2, IsRequired=false, Name="acknowledge", DataFormat=DataFormat.Default)]
        public Acknowledge acknowledge
        {
            get
            {
                return this._acknowledge;
            }
            set
            {
                this._acknowledge = value;
            }
        }

        /// <summary>
        /// Written as a varint 1 only when true; false equals the default and is omitted, so only a
        /// set flag takes space on the wire.
        /// </summary>
        [DefaultValue(false), ProtoMember(3, IsRequired=false, Name="reset", DataFormat=DataFormat.Default)]
        public bool reset
        {
            get
            {
                return this._reset;
            }
            set
            {
                this._reset = value;
            }
        }
        
        [ProtoMember(4, IsRequired=false, Name="story_open", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int story_open
        {
            get
            {
                return this._story_open;
            }
            set
            {
                this._story_open = value;
            }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
