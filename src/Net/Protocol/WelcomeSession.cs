/*
 * Carries a session string, a host and a port through a Thrift protocol as three optional fields.
 * Setters record in __isset which fields were given. Write emits the flagged ones in ID order,
 * leaving out a null Session or Host, and ends with the stop marker that Read loops until.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class WelcomeSession : Thrift.Protocol.TBase
	{
		private string _session;

		private string _host;

		private int _port;

		/// <summary>
		/// Port is an int, so only its flag tells a port of 0 that was set apart from one never
		/// given. Write and ToString therefore check the flag alone for it.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool session;
			public bool host;
			public bool port;
		}

		public WelcomeSession() {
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

		public string Host
		{
			get
			{
				return _host;
			}
			set
			{
				__isset.host = true;
				this._host = value;
			}
		}

		public int Port
		{
			get
			{
				return _port;
			}
			set
			{
				__isset.port = true;
				this._port = value;
			}
		}

		/// <summary>
		/// Fields may arrive in any order and are matched by ID. A field whose wire type is not the
		/// expected String or I32 is skipped whole, leaving its property unchanged.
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
						if (field.Type == Thrift.Protocol.TType.String) {
							Session = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.String) {
							Host = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.I32) {
							Port = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("WelcomeSession");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Session != null && __isset.session) {
				field.Name = "session";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Session);
				oprot.WriteFieldEnd();
			}
			// For example, if Session is "a", Host was never set and Port was set to 0, Write
			// emits fields 1 and 3 and then the stop marker. A reader then gets Host null with its
			// flag false.
			if (Host != null && __isset.host) {
				field.Name = "host";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Host);
				oprot.WriteFieldEnd();
			}
			if (__isset.port) {
				field.Name = "port";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Port);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Builds text such as WelcomeSession(Session: a, Port: 0), putting ", " only before the
		/// second and later fields that are present.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("WelcomeSession(");
			bool __first = true;
			if (Session != null && __isset.session) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Session: ");
				__sb.Append(Session);
			}
			if (Host != null && __isset.host) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Host: ");
				__sb.Append(Host);
			}
			if (__isset.port) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Port: ");
				__sb.Append(Port);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
