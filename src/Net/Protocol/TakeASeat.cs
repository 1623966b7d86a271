/*
 * Carries three optional values to and from a Thrift protocol: a 64-bit Stack, a bool AutoRefill
 * and a signed-byte Seat. Each setter raises a flag in __isset. Read assigns through the setters
 * for fields whose ID and wire type match, and Write and ToString include a field only when its
 * flag is raised.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class TakeASeat : Thrift.Protocol.TBase
	{
		private long _stack;

		private bool _autoRefill;

		private sbyte _seat;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool stack;
			public bool autoRefill;
			public bool seat;
		}

		public TakeASeat() {
		}

		public long Stack
		{
			get
			{
				return _stack;
			}
			// Setting Stack to 0 still raises the flag, so a zero stack is sent rather than
			// omitted.
			set
			{
				__isset.stack = true;
				this._stack = value;
			}
		}

		public bool AutoRefill
		{
			get
			{
				return _autoRefill;
			}
			set
			{
				__isset.autoRefill = true;
				this._autoRefill = value;
			}
		}

		/// <summary>
		/// Seat is signed, so only values from -128 to 127 can be held and sent.
		/// </summary>
		public sbyte Seat
		{
			get
			{
				return _seat;
			}
			set
			{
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
				// The loop ends only on a Stop field. Fields with other IDs or mismatched types
				// are skipped, and their flags stay false.
				if (field.Type == Thrift.Protocol.TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.I64) {
							Stack = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.Bool) {
							AutoRefill = iprot.ReadBool();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.Byte) {
							// ReadByte yields an sbyte here, matching Seat without a cast.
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TakeASeat");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// These value fields need only the flag check, and they go out in ID order 1, 2, 3.
			if (__isset.stack) {
				field.Name = "stack";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Stack);
				oprot.WriteFieldEnd();
			}
			if (__isset.autoRefill) {
				field.Name = "autoRefill";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(AutoRefill);
				oprot.WriteFieldEnd();
			}
			if (__isset.seat) {
				field.Name = "seat";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(Seat);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("TakeASeat(");
			// With AutoRefill = true and Seat = 2 set but Stack never set, the result is
			// "TakeASeat(AutoRefill: True, Seat: 2)".
			bool __first = true;
			if (__isset.stack) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Stack: ");
				__sb.Append(Stack);
			}
			if (__isset.autoRefill) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("AutoRefill: ");
				__sb.Append(AutoRefill);
			}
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
