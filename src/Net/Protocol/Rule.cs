/*
 * Describes one rule set for transfer over a Thrift protocol as fields 1 to 7: an id, a
 * GameCurrency, small and big bet amounts, an entrance value, a maximum stack and a move time.
 * Every property setter marks its flag in __isset, and Read, Write and ToString all consult those
 * flags, so an unset field is never sent or printed while a field explicitly set to 0 is. Read
 * dispatches on field ID and checks the wire type before each read. Mismatches and unknown IDs are
 * skipped, so the rest of the struct still decodes. Rules reads and writes lists of these
 * instances.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class Rule : Thrift.Protocol.TBase
	{
		private int _ruleId;

		/// <summary>
		/// Kept as the enum in memory but carried on the wire as an I32.
		/// </summary>
		private GameCurrency _currency;

		/// <summary>
		/// The two bet amounts are 64-bit, while entrance, max stack and move time are 32-bit. The
		/// type tests in Read and Write follow that split.
		/// </summary>
		private long _smallBet;

		private long _bigBet;

		private int _entrance;

		private int _maxStack;

		private int _moveTime;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool ruleId;
			public bool currency;
			public bool smallBet;
			public bool bigBet;
			public bool entrance;
			public bool maxStack;
			public bool moveTime;
		}

		public Rule() {
		}

		public int RuleId
		{
			get
			{
				return _ruleId;
			}
			set
			{
				__isset.ruleId = true;
				this._ruleId = value;
			}
		}

		public GameCurrency Currency
		{
			get
			{
				return _currency;
			}
			set
			{
				__isset.currency = true;
				this._currency = value;
			}
		}

		public long SmallBet
		{
			get
			{
				return _smallBet;
			}
			set
			{
				__isset.smallBet = true;
				this._smallBet = value;
			}
		}

		public long BigBet
		{
			get
			{
				return _bigBet;
			}
			set
			{
				__isset.bigBet = true;
				this._bigBet = value;
			}
		}

		public int Entrance
		{
			get
			{
				return _entrance;
			}
			set
			{
				__isset.entrance = true;
				this._entrance = value;
			}
		}

		public int MaxStack
		{
			get
			{
				return _maxStack;
			}
			set
			{
				__isset.maxStack = true;
				this._maxStack = value;
			}
		}

		public int MoveTime
		{
			get
			{
				return _moveTime;
			}
			set
			{
				__isset.moveTime = true;
				this._moveTime = value;
			}
		}

		/// <summary>
		/// Flags and values from an earlier state are not cleared, so reading into a reused
		/// instance keeps fields the new message omitted.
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
							RuleId = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32) {
							// The cast accepts any 32-bit number, including codes with no named
							// GameCurrency member.
							Currency = (GameCurrency)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						// A bet amount sent as I32 does not match I64 here. It is skipped rather
						// than widened, leaving SmallBet unset.
						if (field.Type == Thrift.Protocol.TType.I64) {
							SmallBet = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.I64) {
							BigBet = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == Thrift.Protocol.TType.I32) {
							Entrance = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						if (field.Type == Thrift.Protocol.TType.I32) {
							MaxStack = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 7:
						if (field.Type == Thrift.Protocol.TType.I32) {
							MoveTime = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				// Called for every field, whether read or skipped, before the next field header is
				// read.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Rule");
			oprot.WriteStructBegin(struc);
			// One TField instance serves all seven fields; each block overwrites its Name, Type
			// and ID before WriteFieldBegin.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.ruleId) {
				field.Name = "ruleId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(RuleId);
				oprot.WriteFieldEnd();
			}
			// Written as the enum's integer value, the inverse of the cast in Read.
			if (__isset.currency) {
				field.Name = "currency";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)Currency);
				oprot.WriteFieldEnd();
			}
			if (__isset.smallBet) {
				field.Name = "smallBet";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(SmallBet);
				oprot.WriteFieldEnd();
			}
			if (__isset.bigBet) {
				field.Name = "bigBet";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(BigBet);
				oprot.WriteFieldEnd();
			}
			if (__isset.entrance) {
				field.Name = "entrance";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Entrance);
				oprot.WriteFieldEnd();
			}
			if (__isset.maxStack) {
				field.Name = "maxStack";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(MaxStack);
				oprot.WriteFieldEnd();
			}
			if (__isset.moveTime) {
				field.Name = "moveTime";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(MoveTime);
				oprot.WriteFieldEnd();
			}
			// The stop marker ends the struct, which lets a reader such as the loop in Read
			// terminate even when no field was set.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Rule(");
			// With only RuleId 4 and MoveTime 30 set, the result is "Rule(RuleId: 4, MoveTime:
			// 30)".
			bool __first = true;
			if (__isset.ruleId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RuleId: ");
				__sb.Append(RuleId);
			}
			if (__isset.currency) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Currency: ");
				// Shows the enum member's name, or the bare number if it has none.
				__sb.Append(Currency);
			}
			if (__isset.smallBet) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("SmallBet: ");
				__sb.Append(SmallBet);
			}
			if (__isset.bigBet) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("BigBet: ");
				__sb.Append(BigBet);
			}
			if (__isset.entrance) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Entrance: ");
				__sb.Append(Entrance);
			}
			if (__isset.maxStack) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("MaxStack: ");
				__sb.Append(MaxStack);
			}
			if (__isset.moveTime) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("MoveTime: ");
				__sb.Append(MoveTime);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
