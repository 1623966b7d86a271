/*
 * Carries a Thrift struct of four optional numbers: an int mask under field ID 1, and three 64-bit
 * amounts under IDs 2 to 4 (round bet, call and minimum raise). Setters flag each field in
 * __isset, and Write emits only the flagged fields, in ID order, ending with a stop marker. Read
 * decodes fields in any order and skips unknown IDs and mismatched types.
 */
namespace Net.Protocol
{
	/** Represents a yours turn info */
	[System.Serializable()]
	public class YourTurn : Thrift.Protocol.TBase
	{
		/// <summary>
		/// Handled only as a whole i32; this class neither tests nor combines its bits.
		/// </summary>
		private int _mask;

		private long _roundBet;


		/** min call */
		private long _call;


		/** min rise to */
		private long _minRaise;

		/// <summary>
		/// The flags decide what Write and ToString include, so an unset Call and a Call set to 0
		/// differ on the wire: the first is omitted and the second is sent as 0.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool mask;
			public bool roundBet;
			public bool call;
			public bool minRaise;
		}

		public YourTurn() {
		}

		public int Mask
		{
			get
			{
				return _mask;
			}
			set
			{
				__isset.mask = true;
				this._mask = value;
			}
		}

		public long RoundBet
		{
			get
			{
				return _roundBet;
			}
			set
			{
				__isset.roundBet = true;
				this._roundBet = value;
			}
		}

		/** min call */
		public long Call
		{
			get
			{
				return _call;
			}
			set
			{
				__isset.call = true;
				this._call = value;
			}
		}

		/** min rise to */
		public long MinRaise
		{
			get
			{
				return _minRaise;
			}
			set
			{
				__isset.minRaise = true;
				this._minRaise = value;
			}
		}

		/// <summary>
		/// Values are assigned through the properties, so each decoded field becomes flagged.
		/// Fields absent from the input keep their prior values and flags, since nothing is reset
		/// at the start.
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
							Mask = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I64) {
							RoundBet = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Call and MinRaise must arrive as i64; an i32 under ID 3 or 4 is skipped
					// rather than widened.
					case 3:
						if (field.Type == Thrift.Protocol.TType.I64) {
							Call = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.I64) {
							MinRaise = iprot.ReadI64();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("YourTurn");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.mask) {
				field.Name = "mask";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Mask);
				oprot.WriteFieldEnd();
			}
			if (__isset.roundBet) {
				field.Name = "roundBet";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(RoundBet);
				oprot.WriteFieldEnd();
			}
			if (__isset.call) {
				field.Name = "call";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Call);
				oprot.WriteFieldEnd();
			}
			if (__isset.minRaise) {
				field.Name = "minRaise";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(MinRaise);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// With only Call = 100 and MinRaise = 200 set, the result is "YourTurn(Call: 100,
		/// MinRaise: 200)"; a separator is added only after the first present field.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("YourTurn(");
			bool __first = true;
			if (__isset.mask) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Mask: ");
				__sb.Append(Mask);
			}
			if (__isset.roundBet) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RoundBet: ");
				__sb.Append(RoundBet);
			}
			if (__isset.call) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Call: ");
				__sb.Append(Call);
			}
			if (__isset.minRaise) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("MinRaise: ");
				__sb.Append(MinRaise);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
