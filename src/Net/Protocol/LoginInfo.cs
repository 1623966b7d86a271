/*
 * Holds login request values and moves them to and from a Thrift protocol stream. Read fills the
 * object field by field through its property setters, Write emits only what has been set, and
 * ToString lists the same fields. Each setter raises its matching flag in __isset, and that flag,
 * together with a null check for the three strings, decides whether a field is sent or printed.
 * Read stops at the Stop field that Write always ends with, so the two must keep the same field
 * IDs and wire types.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class LoginInfo : Thrift.Protocol.TBase
	{
		private LoginType _type;

		private string _externalUserId;

		private string _password;

		private string _accessToken;

		private bool _standalone;

		/// <summary>
		/// Presence flags, one per field, are raised by the setters and never cleared by this
		/// class. The getters return the plain default (0, null, false) for a field that was never
		/// set, so callers must test these flags to tell unset from a real zero or false.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool type;
			public bool externalUserId;
			public bool password;
			public bool accessToken;
			public bool standalone;
		}

		public LoginInfo() {
		}

		public LoginType Type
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

		public bool Standalone
		{
			get
			{
				return _standalone;
			}
			set
			{
				__isset.standalone = true;
				this._standalone = value;
			}
		}

		/// <summary>
		/// Read does not reset earlier values, so on an object reused for several messages a field
		/// missing from the new input keeps its old value and flag. A known ID arriving with a
		/// different wire type is skipped rather than failing, as is any unknown ID.
		/// </summary>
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
							// The cast accepts any 32-bit value, including numbers with no named
							// LoginType member.
							Type = (LoginType)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.String) {
							ExternalUserId = iprot.ReadString();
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
							AccessToken = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == Thrift.Protocol.TType.Bool) {
							Standalone = iprot.ReadBool();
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

		/// <summary>
		/// Fields 1 and 5 are value types, so only their flags are tested; a string property set to
		/// null raises its flag yet is left out here.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LoginInfo");
			oprot.WriteStructBegin(struc);
			// One TField is reused for every field; Name, Type and ID are all reassigned before
			// each WriteFieldBegin.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.type) {
				field.Name = "type";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)Type);
				oprot.WriteFieldEnd();
			}
			if (ExternalUserId != null && __isset.externalUserId) {
				field.Name = "externalUserId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(ExternalUserId);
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
			if (AccessToken != null && __isset.accessToken) {
				field.Name = "accessToken";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(AccessToken);
				oprot.WriteFieldEnd();
			}
			if (__isset.standalone) {
				field.Name = "standalone";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(Standalone);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// __first adds the ", " separator only before the second and later present fields, so
		/// ExternalUserId = "u1" and Standalone = true with nothing else set gives
		/// "LoginInfo(ExternalUserId: u1, Standalone: True)".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("LoginInfo(");
			bool __first = true;
			if (__isset.type) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Type: ");
				__sb.Append(Type);
			}
			if (ExternalUserId != null && __isset.externalUserId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ExternalUserId: ");
				__sb.Append(ExternalUserId);
			}
			if (Password != null && __isset.password) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Password: ");
				__sb.Append(Password);
			}
			if (AccessToken != null && __isset.accessToken) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("AccessToken: ");
				__sb.Append(AccessToken);
			}
			if (__isset.standalone) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Standalone: ");
				__sb.Append(Standalone);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
