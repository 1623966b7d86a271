/*
 * Sends a single nickname string as field 1 over a Thrift protocol. Setting Nickname flags it in
 * __isset. Write emits it only when it is flagged and non-null. Read assigns it through the setter
 * when a String-typed field 1 arrives.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class SetNickname : Thrift.Protocol.TBase
	{
		private string _nickname;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool nickname;
		}

		public SetNickname() {
		}

		public string Nickname
		{
			get
			{
				return _nickname;
			}
			set
			{
				__isset.nickname = true;
				this._nickname = value;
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
						// A field 1 of any other type is skipped, so Nickname and its flag stay as
						// they were.
						if (field.Type == Thrift.Protocol.TType.String) {
							Nickname = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SetNickname");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Assigning null still sets the flag, so this double test is what keeps a null
			// nickname out of the stream.
			if (Nickname != null && __isset.nickname) {
				field.Name = "nickname";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Nickname);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetNickname(");
			bool __first = true;
			if (Nickname != null && __isset.nickname) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Nickname: ");
				// With Nickname "abc" the result is "SetNickname(Nickname: abc)"; an unset or null
				// nickname gives "SetNickname()".
				__sb.Append(Nickname);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
