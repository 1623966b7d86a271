/*
 * Identifies a user by a 64-bit Id, a LoginType enum and an optional ExternalId string, and moves
 * them to and from a Thrift protocol. Setters raise flags in __isset that decide what Write sends
 * and what ToString prints. Read assigns through those setters, so only matched fields become
 * flagged. UserWin embeds this struct and calls its Read and Write on the same stream.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class UserId : Thrift.Protocol.TBase
	{
		private long _id;

		private LoginType _loginType;

		private string _externalId;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool id;
			public bool loginType;
			public bool externalId;
		}

		public UserId() {
		}

		public long Id
		{
			get
			{
				return _id;
			}
			// Id = 0 is flagged and written like any other value.
			set
			{
				__isset.id = true;
				this._id = value;
			}
		}

		public LoginType LoginType
		{
			get
			{
				return _loginType;
			}
			set
			{
				__isset.loginType = true;
				this._loginType = value;
			}
		}

		public string ExternalId
		{
			get
			{
				return _externalId;
			}
			set
			{
				__isset.externalId = true;
				this._externalId = value;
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
						if (field.Type == Thrift.Protocol.TType.I64) {
							// Only an I64 field is accepted for ID 1; an I32 sent instead is
							// skipped, not widened.
							Id = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32) {
							// The int is cast to LoginType without a check, so unnamed values pass
							// through.
							LoginType = (LoginType)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.String) {
							ExternalId = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("UserId");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.id) {
				field.Name = "id";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Id);
				oprot.WriteFieldEnd();
			}
			if (__isset.loginType) {
				field.Name = "loginType";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)LoginType);
				oprot.WriteFieldEnd();
			}
			// Id and the enum need only their flags, but ExternalId also needs a non-null value;
			// assigning null marks it yet leaves it out.
			if (ExternalId != null && __isset.externalId) {
				field.Name = "externalId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(ExternalId);
				oprot.WriteFieldEnd();
			}
			// The stop marker matters when this struct is nested: it tells the enclosing reader's
			// UserId.Read where these fields end.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("UserId(");
			bool __first = true;
			// With Id = 7 and ExternalId set to null through the setter, the result is "UserId(Id:
			// 7)".
			if (__isset.id) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Id: ");
				__sb.Append(Id);
			}
			if (__isset.loginType) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("LoginType: ");
				__sb.Append(LoginType);
			}
			if (ExternalId != null && __isset.externalId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ExternalId: ");
				__sb.Append(ExternalId);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
