/*
 * Holds one chat message, with its text, the sender's UserId, a ChatType and a ChatGroup, and
 * reads or writes it through a Thrift protocol. Setters raise the __isset flags. Write sends the
 * flagged fields in id order 1 to 4, and sends text and sender only when they are not null. Read
 * takes a field only when its id and wire type match and skips the rest.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class ChatMessage : Thrift.Protocol.TBase
	{
		private string _text;

		private UserId _sender;

		private ChatType _type;

		private ChatGroup _group;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool text;
			public bool sender;
			public bool type;
			public bool group;
		}

		public ChatMessage() {
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				__isset.text = true;
				this._text = value;
			}
		}

		/// <summary>
		/// A nested struct: Read creates a fresh UserId and lets it read its own fields, and Write
		/// hands the protocol to Sender.Write.
		/// </summary>
		public UserId Sender
		{
			get
			{
				return _sender;
			}
			set
			{
				__isset.sender = true;
				this._sender = value;
			}
		}

		public ChatType Type
		{
			get
			{
				return _type;
			}
			set
			{
				__isset.type = true;
				this._type = value;
			}
		}

		public ChatGroup Group
		{
			get
			{
				return _group;
			}
			set
			{
				__isset.group = true;
				this._group = value;
			}
		}

		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			iprot.ReadStructBegin();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (field.Type == Thrift.Protocol.TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.String) {
							Text = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						// Sender must arrive as a struct; any other type under id 2 is skipped and
						// Sender is left as it was.
						if (field.Type == Thrift.Protocol.TType.Struct) {
							Sender = new UserId();
							Sender.Read(iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						// Type and Group are cast from any int, so unknown values pass through as
						// bare numbers.
						if (field.Type == Thrift.Protocol.TType.I32) {
							Type = (ChatType)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.I32) {
							Group = (ChatGroup)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ChatMessage");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Setting Text to null raises the flag but writes nothing, so the peer sees no text
			// field.
			if (Text != null && __isset.text) {
				field.Name = "text";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Text);
				oprot.WriteFieldEnd();
			}
			if (Sender != null && __isset.sender) {
				field.Name = "sender";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				Sender.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// Type goes out as a plain I32, the enum's underlying number.
			if (__isset.type) {
				field.Name = "type";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)Type);
				oprot.WriteFieldEnd();
			}
			// Once set, the group is sent even when it is the enum's zero value.
			if (__isset.group) {
				field.Name = "group";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)Group);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Shows only flagged fields in id order, with Text appended as it is; a message whose only
		/// field is the text "hi" gives "ChatMessage(Text: hi)".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("ChatMessage(");
			bool __first = true;
			if (Text != null && __isset.text) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Text: ");
				__sb.Append(Text);
			}
			if (Sender != null && __isset.sender) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Sender: ");
				__sb.Append(Sender);
			}
			if (__isset.type) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Type: ");
				__sb.Append(Type);
			}
			if (__isset.group) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Group: ");
				__sb.Append(Group);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
