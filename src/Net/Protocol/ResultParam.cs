/*
 * Pairs a ResultParamType with a string value for transfer over a Thrift protocol. The type
 * travels as I32 field 1 and the string as field 2. Setters flag each field in __isset, and Write
 * sends flagged fields only; the string must also be non-null. Read restores the fields through
 * the setters.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class ResultParam : Thrift.Protocol.TBase
	{
		private ResultParamType _type;

		private string _value;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool type;
			public bool value;
		}

		public ResultParam() {
		}

		public ResultParamType Type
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

		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				__isset.value = true;
				this._value = value;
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
						if (field.Type == Thrift.Protocol.TType.I32) {
							// The cast does not check the number against the enum's named members,
							// so an unlisted code is kept as it is and written back unchanged.
							Type = (ResultParamType)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.String) {
							Value = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ResultParam");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.type) {
				field.Name = "type";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The enum goes out as its underlying integer, mirroring the cast in Read.
				oprot.WriteI32((int)Type);
				oprot.WriteFieldEnd();
			}
			// A flagged but null Value is omitted entirely, so the receiver sees the field as
			// absent rather than as some string.
			if (Value != null && __isset.value) {
				field.Name = "value";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Value);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("ResultParam(");
			bool __first = true;
			if (__isset.type) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Type: ");
				// Appends the enum member's name, or its number when the value has no named
				// member.
				__sb.Append(Type);
			}
			if (Value != null && __isset.value) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Value: ");
				__sb.Append(Value);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
