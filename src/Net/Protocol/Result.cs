/*
 * Carries two integer codes, a request code and a result code, through a Thrift protocol. Setters
 * record presence in __isset, and Write sends only recorded fields, as I32 fields 1 and 2. Read
 * assigns through the setters, so presence survives a round trip.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class Result : Thrift.Protocol.TBase
	{
		private int _requestCode;

		private int _resultCode;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool requestCode;
			public bool resultCode;
		}

		public Result() {
		}

		public int RequestCode
		{
			get
			{
				return _requestCode;
			}
			set
			{
				__isset.requestCode = true;
				this._requestCode = value;
			}
		}

		public int ResultCode
		{
			get
			{
				return _resultCode;
			}
			set
			{
				__isset.resultCode = true;
				this._resultCode = value;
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
						// A field with ID 1 but a non-I32 type is skipped rather than read,
						// leaving RequestCode and its flag unchanged.
						if (field.Type == Thrift.Protocol.TType.I32) {
							RequestCode = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32) {
							ResultCode = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Result");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Presence, not value, decides output: a code set to 0 is still written, while one
			// never assigned is left out even though it also reads as 0.
			if (__isset.requestCode) {
				field.Name = "requestCode";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(RequestCode);
				oprot.WriteFieldEnd();
			}
			if (__isset.resultCode) {
				field.Name = "resultCode";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(ResultCode);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Result(");
			// Tracks whether a separator is needed. With RequestCode 5 and ResultCode 0 both set,
			// the text is "Result(RequestCode: 5, ResultCode: 0)". With only ResultCode set, it is
			// "Result(ResultCode: 0)".
			bool __first = true;
			if (__isset.requestCode) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RequestCode: ");
				__sb.Append(RequestCode);
			}
			if (__isset.resultCode) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ResultCode: ");
				__sb.Append(ResultCode);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
