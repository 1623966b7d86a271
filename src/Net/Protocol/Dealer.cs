/*
 * Holds one optional signed byte, the seat, as a Thrift struct. The setter flags the value in
 * __isset, and Write sends field 1 only when it is flagged. Read assigns through the setter and
 * skips any field that is not ID 1 with byte type.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class Dealer : Thrift.Protocol.TBase
	{
		private sbyte _seat;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool seat;
		}

		public Dealer() {
		}

		public sbyte Seat
		{
			get
			{
				return _seat;
			}
			set
			{
				// An unset Seat also reads as 0, so only this flag tells an assigned seat 0 apart
				// from no seat at all.
				__isset.seat = true;
				this._seat = value;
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
						if (field.Type == Thrift.Protocol.TType.Byte) {
							Seat = iprot.ReadByte();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Dealer");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.seat) {
				field.Name = "seat";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(Seat);
				oprot.WriteFieldEnd();
			}
			// The stop marker is written even when no field was, producing an empty struct that
			// Read decodes without setting the flag.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Dealer(");
			bool __first = true;
			if (__isset.seat) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Seat: ");
				__sb.Append(Seat);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
