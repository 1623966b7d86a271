/*
 * Carries a LoginType enum and four optional strings between C# properties and a Thrift protocol.
 * Each setter raises a matching flag in __isset. Read fills properties through those setters when
 * the field ID and wire type match. Write sends the enum whenever its flag is raised, but sends
 * each string only when it is both flagged and non-null. ToString applies the same tests field by
 * field.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class UpgradeAccount : Thrift.Protocol.TBase
	{
		private LoginType _loginType;

		private string _email;

		private string _password;

		private string _externalUserId;

		private string _accessToken;

		/// <summary>
		/// A field whose flag is false is ignored by Write and ToString, even when its backing
		/// value holds something.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool loginType;
			public bool email;
			public bool password;
			public bool externalUserId;
			public bool accessToken;
		}

		public UpgradeAccount() {
		}

		public LoginType LoginType
		{
			get
			{
				return _loginType;
			}
			// Setting LoginType to the enum's zero value still marks it, so it is written.
			set
			{
				__isset.loginType = true;
				this._loginType = value;
			}
		}

		public string Email
		{
			get
			{
				return _email;
			}
			// Assigning null still raises the flag; Write and ToString then skip Email because of
			// their null test.
			set
			{
				__isset.email = true;
				this._email = value;
			}
		}

		public string Password
		{
			get
			{
				return _password;
			}
			set
			{
				__isset.password = true;
				this._password = value;
			}
		}

		public string ExternalUserId
		{
			get
			{
				return _externalUserId;
			}
			set
			{
				__isset.externalUserId = true;
				this._externalUserId = value;
			}
		}

		public string AccessToken
		{
			get
			{
				return _accessToken;
			}
			set
			{
				__isset.accessToken = true;
				this._accessToken = value;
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
							// The cast has no range check: an int that names no LoginType member
							// is stored and later written back as the same number.
							LoginType = (LoginType)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.String) {
							// Only a String-typed field is accepted; otherwise it is skipped and
							// Email stays as it was.
							Email = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.String) {
							Password = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.String) {
							ExternalUserId = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == Thrift.Protocol.TType.String) {
							AccessToken = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				// Called after each field, read or skipped, so the next ReadFieldBegin starts at a
				// field boundary.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("UpgradeAccount");
			oprot.WriteStructBegin(struc);
			// The same TField instance carries each field's header in turn, so Name, Type and ID
			// are reset before every WriteFieldBegin.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.loginType) {
				field.Name = "loginType";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// Sent as an I32 to match the cast in Read.
				oprot.WriteI32((int)LoginType);
				oprot.WriteFieldEnd();
			}
			if (Email != null && __isset.email) {
				field.Name = "email";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Email);
				oprot.WriteFieldEnd();
			}
			if (Password != null && __isset.password) {
				field.Name = "password";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Password);
				oprot.WriteFieldEnd();
			}
			if (ExternalUserId != null && __isset.externalUserId) {
				field.Name = "externalUserId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(ExternalUserId);
				oprot.WriteFieldEnd();
			}
			if (AccessToken != null && __isset.accessToken) {
				field.Name = "accessToken";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(AccessToken);
				oprot.WriteFieldEnd();
			}
			// Fields are written in ID order 1 to 5, followed by the stop marker that ends Read's
			// loop on the receiving side.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("UpgradeAccount(");
			// __first keeps a comma from leading the list. With only Email set, the result is
			// "UpgradeAccount(Email: " followed by the address and ")".
			bool __first = true;
			if (__isset.loginType) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("LoginType: ");
				__sb.Append(LoginType);
			}
			if (Email != null && __isset.email) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Email: ");
				__sb.Append(Email);
			}
			if (Password != null && __isset.password) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Password: ");
				__sb.Append(Password);
			}
			if (ExternalUserId != null && __isset.externalUserId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ExternalUserId: ");
				__sb.Append(ExternalUserId);
			}
			if (AccessToken != null && __isset.accessToken) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("AccessToken: ");
				__sb.Append(AccessToken);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
