/*
 * Describes one choice as a protobuf-net message with two optional string fields, a button label
 * and display text, and keeps any unknown fields read from the wire in an extension object so they
 * survive a round trip.
 */
namespace Network.Request
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    
    [Serializable, ProtoContract(Name="Decision")]
    public class Decision : IExtensible
    {
        /// <summary>
        /// Starts as an empty string rather than null, and because it matches the DefaultValue, an
        /// unchanged label is left out of the serialized message.
        /// </summary>
        private string _button_text = "";
        private string _display_text = "";
        private IExtension extensionObject;
        
        public Decision()
        {
        }
        
        [DefaultValue(""), ProtoMember(1, IsRequired=false, Name="button_text", DataFormat=DataFormat.Default)]
        public string button_text
        {
            get
            {
                return this._button_text;
            }
            set
            {
                this._button_text = value;
            }
        }
        
        [DefaultValue(""), ProtoMember(2, IsRequired=false, Name="display_text", DataFormat=DataFormat.Default)]
        public string display_text
        {
            get
            {
                return this._display_text;
            }
            set
            {
                this._display_text = value;
            }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
