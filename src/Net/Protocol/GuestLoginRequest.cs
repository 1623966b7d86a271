/*
 * Carries three optional strings, session, user token and marketing ID, as fields 1 to 3. Setters
 * mark each field present. Write sends a field only when it is marked and non-null, in ID order.
 * Read fills each one from a String-typed field with the matching ID and skips anything else. A
 * receiver can tell an omitted field from an empty string by its Isset flag.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class GuestLoginRequest : Thrift.Protocol.TBase
	{
		private string _session;

		private string _userToken;

		private string _marketingId;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool session;
			public bool userToken;
			public bool marketingId;
		}

		public GuestLoginRequest() {
		}

		public string Session
		{
			get
			{
				return _session;
			}
			// Assigning null sets the flag, yet Write omits the value, so the receiver sees the
			// field as absent.
			set
			{
				__isset.session = true;
				this._session = value;
			}
		}

		public string UserToken
		{
			get
			{
				return _userToken;
			}
			set
			{
				__isset.userToken = true;
				this._userToken = value;
			}
		}

		public string MarketingId
		{
			get
			{
				return _marketingId;
			}
			set
			{
				__isset.marketingId = true;
				this._marketingId = value;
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
					// Each case checks the wire type before reading. A field 1 arriving as, say,
					// I32 is skipped whole by TProtocolUtil.Skip, so the stream stays aligned for
					// the next field header.
					case 1:
						if (field.Type == Thrift.Protocol.TType.String) {
							Session = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.String) {
							UserToken = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.String) {
							MarketingId = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GuestLoginRequest");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// A field holding an empty string passes this check and goes out with length zero,
			// unlike a null one.
			if (Session != null && __isset.session) {
				field.Name = "session";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Session);
				oprot.WriteFieldEnd();
			}
			if (UserToken != null && __isset.userToken) {
				field.Name = "userToken";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(UserToken);
				oprot.WriteFieldEnd();
			}
			if (MarketingId != null && __isset.marketingId) {
				field.Name = "marketingId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(MarketingId);
				oprot.WriteFieldEnd();
			}
			// The stop marker ends the field list; Read's loop relies on it to terminate.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("GuestLoginRequest(");
			// With only UserToken = "t" set, this builds "GuestLoginRequest(UserToken: t)" with no
			// leading comma, since __first is still true when that field is reached.
			bool __first = true;
			if (Session != null && __isset.session) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Session: ");
				__sb.Append(Session);
			}
			if (UserToken != null && __isset.userToken) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("UserToken: ");
				__sb.Append(UserToken);
			}
			if (MarketingId != null && __isset.marketingId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("MarketingId: ");
				__sb.Append(MarketingId);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
