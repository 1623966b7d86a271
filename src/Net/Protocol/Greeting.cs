/*
 * Holds four optional handshake values: two strings (fields 1 and 2), a bool (field 3) and a
 * Language enum carried as a 32-bit integer (field 4). Each setter flips its own Isset flag, and
 * Write, ToString and Read all key off those flags, so only assigned fields are sent or shown.
 * Read skips unknown IDs, and any known ID whose wire type doesn't match, leaving that field
 * unset.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class Greeting : Thrift.Protocol.TBase
	{
		private string _session;

		private string _version;

		private bool _restoreIfPossible;

		private Language _language;

		/// <summary>
		/// Value-type fields such as RestoreIfPossible cannot signal absence by null, so these
		/// flags are the only way to tell "set to false" from "never set".
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool session;
			public bool version;
			public bool restoreIfPossible;
			public bool language;
		}

		public Greeting() {
		}

		public string Session
		{
			get
			{
				return _session;
			}
			set
			{
				__isset.session = true;
				this._session = value;
			}
		}

		public string Version
		{
			get
			{
				return _version;
			}
			set
			{
				__isset.version = true;
				this._version = value;
			}
		}

		public bool RestoreIfPossible
		{
			get
			{
				return _restoreIfPossible;
			}
			set
			{
				__isset.restoreIfPossible = true;
				this._restoreIfPossible = value;
			}
		}

		public Language Language
		{
			get
			{
				return _language;
			}
			set
			{
				__isset.language = true;
				this._language = value;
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
							Session = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.String) {
							Version = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.Bool) {
							RestoreIfPossible = iprot.ReadBool();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.I32) {
							// The cast accepts any 32-bit value, including numbers with no named
							// Language member; nothing here validates it.
							Language = (Language)iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Greeting");
			oprot.WriteStructBegin(struc);
			// One TField instance is reused; each block below sets its name, type and ID before
			// WriteFieldBegin, so every written header carries its own values.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Session != null && __isset.session) {
				field.Name = "session";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Session);
				oprot.WriteFieldEnd();
			}
			if (Version != null && __isset.version) {
				field.Name = "version";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Version);
				oprot.WriteFieldEnd();
			}
			// Unlike the string fields there is no null check: RestoreIfPossible set to false is
			// still written, as field 3 with value false.
			if (__isset.restoreIfPossible) {
				field.Name = "restoreIfPossible";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(RestoreIfPossible);
				oprot.WriteFieldEnd();
			}
			if (__isset.language) {
				field.Name = "language";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)Language);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Greeting(");
			// For example, with only Session = "abc" and RestoreIfPossible = false assigned, the
			// result is "Greeting(Session: abc, RestoreIfPossible: False)"; __first keeps the
			// comma off the first printed field.
			bool __first = true;
			if (Session != null && __isset.session) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Session: ");
				__sb.Append(Session);
			}
			if (Version != null && __isset.version) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Version: ");
				__sb.Append(Version);
			}
			if (__isset.restoreIfPossible) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RestoreIfPossible: ");
				__sb.Append(RestoreIfPossible);
			}
			if (__isset.language) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Language: ");
				// An enum value with no named member prints as its number.
				__sb.Append(Language);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
