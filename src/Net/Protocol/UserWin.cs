/*
 * Pairs a nested UserId with a 64-bit Win and a signed-byte Seat, moving them to and from a Thrift
 * protocol. The nested struct is read and written by its own Read and Write on the same protocol,
 * inside this struct's field 1. Setters raise flags in __isset that gate Write and ToString, and
 * the UserId field also needs a non-null value.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class UserWin : Thrift.Protocol.TBase
	{
		private UserId _userId;

		private long _win;

		private sbyte _seat;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool userId;
			public bool win;
			public bool seat;
		}

		public UserWin() {
		}

		public UserId UserId
		{
			get
			{
				return _userId;
			}
			set
			{
				__isset.userId = true;
				this._userId = value;
			}
		}

		public long Win
		{
			get
			{
				return _win;
			}
			set
			{
				__isset.win = true;
				this._win = value;
			}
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
						if (field.Type == Thrift.Protocol.TType.Struct) {
							// A new UserId is created and assigned before reading, which raises
							// the flag first; the flag therefore stays set even if the nested read
							// throws. Any earlier UserId is replaced rather than merged.
							UserId = new UserId();
							// The nested Read consumes up to and including the nested struct's
							// stop marker, leaving the stream at this struct's next field.
							UserId.Read(iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I64) {
							Win = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("UserWin");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (UserId != null && __isset.userId) {
				field.Name = "userId";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// UserId.Write emits its own struct begin, fields and stop between this field's
				// begin and end.
				UserId.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (__isset.win) {
				field.Name = "win";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Win);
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
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("UserWin(");
			bool __first = true;
			if (UserId != null && __isset.userId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("UserId: ");
				// The nested struct prints through its own ToString. For example, with Seat unset
				// the result is "UserWin(UserId: UserId(Id: 7), Win: 500)".
				__sb.Append(UserId);
			}
			if (__isset.win) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Win: ");
				__sb.Append(Win);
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
