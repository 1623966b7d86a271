/*
 * Carries three 64-bit amounts across a Thrift protocol stream. Each setter marks its field
 * present in __isset; Write sends only marked fields, in ID order 1 to 3, and ends with a Stop
 * marker that Read's loop waits for. ToString prints the same marked fields.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class Money : Thrift.Protocol.TBase
	{
		private long _chips;

		private long _gold;

		private long _stack;

		/// <summary>
		/// Flags stay false until a setter runs, so an amount of 0 that was assigned is sent while
		/// one left at its default is not.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool chips;
			public bool gold;
			public bool stack;
		}

		public Money() {
		}

		public long Chips
		{
			get
			{
				return _chips;
			}
			set
			{
				__isset.chips = true;
				this._chips = value;
			}
		}

		public long Gold
		{
			get
			{
				return _gold;
			}
			set
			{
				__isset.gold = true;
				this._gold = value;
			}
		}

		public long Stack
		{
			get
			{
				return _stack;
			}
			set
			{
				__isset.stack = true;
				this._stack = value;
			}
		}

		/// <summary>
		/// Fields absent from the input keep whatever value the object already had; an ID carrying
		/// a wire type other than I64 is skipped, not converted.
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
						if (field.Type == Thrift.Protocol.TType.I64) {
							Chips = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I64) {
							Gold = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.I64) {
							Stack = iprot.ReadI64();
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

		/// <summary>
		/// All three fields are longs, so presence flags alone decide what is written; a Money with
		/// no setter called writes only the struct frame and the Stop marker.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Money");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.chips) {
				field.Name = "chips";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Chips);
				oprot.WriteFieldEnd();
			}
			if (__isset.gold) {
				field.Name = "gold";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Gold);
				oprot.WriteFieldEnd();
			}
			if (__isset.stack) {
				field.Name = "stack";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Stack);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Example: Chips = 5 and Stack = 7 with Gold unset yields "Money(Chips: 5, Stack: 7)";
		/// nothing set yields "Money()".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Money(");
			bool __first = true;
			if (__isset.chips) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Chips: ");
				__sb.Append(Chips);
			}
			if (__isset.gold) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Gold: ");
				__sb.Append(Gold);
			}
			if (__isset.stack) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Stack: ");
				__sb.Append(Stack);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
