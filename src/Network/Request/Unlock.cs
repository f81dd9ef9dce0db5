/*
 * Describes one unlocked item as a protobuf-net message: a table name and id that identify it,
 * plus a short and a long description text. All four fields are optional, and unknown fields are
 * kept in the extension object.
 */
namespace Network.Request
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    
    [ProtoContract(Name="Unlock"), Serializable]
    public class Unlock : IExtensible
    {
        /// <summary>
        /// Acknowledge in Network.Response uses the same table and id pair under the same field
        /// numbers 1 and 2.
        /// </summary>
        private string _table = "";
        private int _id = 0;
        private string _description = "";
        private string _long_description = "";
        private IExtension extensionObject;
        
        public Unlock()
        {
        }
        
        [ProtoMember(1, IsRequired=false, Name="table", DataFormat=DataFormat.Default), DefaultValue("")]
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
        
        [ProtoMember(2, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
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
        
        [ProtoMember(3, IsRequired=false, Name="description", DataFormat=DataFormat.Default), DefaultValue("")]
        public string description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }
        
        /// <summary>
        /// Like the other string fields, an empty value equals its default and is not written, so a
        /// receiver cannot tell an empty description from one never set.
        /// </summary>
        [DefaultValue(""), ProtoMember(4, IsRequired=false, Name="long_description", DataFormat=DataFormat.Default)]
        public string long_description
        {
            get
            {
                return this._long_description;
            }
            set
            {
                this._long_description = value;
            }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
