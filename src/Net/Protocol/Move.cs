/*
 * Describes one move as a seat number, an action code and two 64-bit amounts, serialized over
 * Thrift. Setters record presence in __isset, Write emits the present fields by ID 1 to 4 and
 * closes with a Stop marker, and Read loops over incoming fields until that marker, dispatching on
 * ID and wire type. No field is a reference type, so presence flags alone govern output.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class Move : Thrift.Protocol.TBase
	{
		/// <summary>
		/// Signed byte in memory and on the wire, so seat values are limited to -128 through 127.
		/// </summary>
		private sbyte _seat;

		/// <summary>
		/// Plain int rather than an enum; nothing in this class limits which codes are valid.
		/// </summary>
		private int _action;

		private long _dibs;

		private long _pot;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool seat;
			public bool action;
			public bool dibs;
			public bool pot;
		}

		public Move() {
		}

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

		public int Action
		{
			get
			{
				return _action;
			}
			set
			{
				__isset.action = true;
				this._action = value;
			}
		}

		public long Dibs
		{
			get
			{
				return _dibs;
			}
			set
			{
				__isset.dibs = true;
				this._dibs = value;
			}
		}

		public long Pot
		{
			get
			{
				return _pot;
			}
			set
			{
				__isset.pot = true;
				this._pot = value;
			}
		}

		/// <summary>
		/// Each case checks the wire type before reading: field 1 must arrive as Byte, 2 as I32, 3
		/// and 4 as I64. Any mismatch or unknown ID is skipped so the rest of the struct still
		/// parses, and fields not present keep their prior values.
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
						if (field.Type == Thrift.Protocol.TType.Byte) {
							Seat = iprot.ReadByte();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32) {
							Action = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.I64) {
							Dibs = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.I64) {
							Pot = iprot.ReadI64();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Move");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Seat is written with WriteByte to match the Byte type Read expects for ID 1;
			// changing either side alone would make Read skip the field.
			if (__isset.seat) {
				field.Name = "seat";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(Seat);
				oprot.WriteFieldEnd();
			}
			if (__isset.action) {
				field.Name = "action";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Action);
				oprot.WriteFieldEnd();
			}
			if (__isset.dibs) {
				field.Name = "dibs";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Dibs);
				oprot.WriteFieldEnd();
			}
			if (__isset.pot) {
				field.Name = "pot";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Pot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Example: Seat = 2 and Pot = 500 set, the others not, gives "Move(Seat: 2, Pot: 500)".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Move(");
			bool __first = true;
			if (__isset.seat) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Seat: ");
				__sb.Append(Seat);
			}
			if (__isset.action) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Action: ");
				__sb.Append(Action);
			}
			if (__isset.dibs) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Dibs: ");
				__sb.Append(Dibs);
			}
			if (__isset.pot) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Pot: ");
				__sb.Append(Pot);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
