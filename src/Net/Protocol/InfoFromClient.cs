/*
 * Carries one optional 32-bit integer named Flags as field 1. The setter marks it present, and
 * Write sends it only when marked. Read fills it from an I32 field 1, skipping any other field or
 * type.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class InfoFromClient : Thrift.Protocol.TBase
	{
		private int _flags;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool flags;
		}

		public InfoFromClient() {
		}

		public int Flags
		{
			get
			{
				return _flags;
			}
			set
			{
				__isset.flags = true;
				this._flags = value;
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
							// No masking or range check is done; any 32-bit value, including a
							// negative one, is kept as received.
							Flags = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("InfoFromClient");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Flags assigned as 0 is still sent, since only the Isset flag is tested, while a
			// Flags that was never assigned is omitted.
			if (__isset.flags) {
				field.Name = "flags";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Flags);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("InfoFromClient(");
			bool __first = true;
			if (__isset.flags) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Flags: ");
				// Prints the plain decimal value, e.g. "InfoFromClient(Flags: 5)".
				__sb.Append(Flags);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
