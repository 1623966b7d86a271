/*
 * Reports the end of a trading round with three optional fields: a 64-bit pot rake, a list of
 * SidePot structs and a 64-bit dealer bank. Setters mark each field in __isset. Write emits fields
 * in ID order 1 to 3: the two longs when flagged, and the side pot list only when it is flagged
 * and non-null. Read loops over incoming fields until the stop marker, routes each one by ID and
 * type to a setter and skips anything else, so fields absent from the stream keep their earlier
 * values.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class EndTradeRound : Thrift.Protocol.TBase
	{
		private long _potRake;

		private List<SidePot> _sidePots;

		private long _dealerBank;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool potRake;
			public bool sidePots;
			public bool dealerBank;
		}

		public EndTradeRound() {
		}

		public long PotRake
		{
			get
			{
				return _potRake;
			}
			set
			{
				__isset.potRake = true;
				this._potRake = value;
			}
		}

		public List<SidePot> SidePots
		{
			get
			{
				return _sidePots;
			}
			set
			{
				__isset.sidePots = true;
				this._sidePots = value;
			}
		}

		public long DealerBank
		{
			get
			{
				return _dealerBank;
			}
			set
			{
				__isset.dealerBank = true;
				this._dealerBank = value;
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
						// Both long fields must arrive as I64; a rake sent as I32, for example, is
						// skipped rather than widened.
						if (field.Type == Thrift.Protocol.TType.I64) {
							PotRake = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// Side pots are decoded in stream order, so each list index
								// matches the order in which the writer iterated SidePots.
								SidePots = new List<SidePot>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									SidePot _elem3 = new SidePot();
									_elem3.Read(iprot);
									SidePots.Add(_elem3);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						// Reading does not depend on field order, because each field is matched by
						// its ID.
						if (field.Type == Thrift.Protocol.TType.I64) {
							DealerBank = iprot.ReadI64();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EndTradeRound");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Value fields depend only on their flag, so a rake of 0 is sent once assigned and
			// omitted when never set.
			if (__isset.potRake) {
				field.Name = "potRake";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(PotRake);
				oprot.WriteFieldEnd();
			}
			if (SidePots != null && __isset.sidePots) {
				field.Name = "sidePots";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, SidePots.Count));
					foreach (SidePot _iter4 in SidePots)
					{
						_iter4.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (__isset.dealerBank) {
				field.Name = "dealerBank";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(DealerBank);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndTradeRound(");
			bool __first = true;
			// Follows the field order of Write; with PotRake 10 and DealerBank 500 set and
			// SidePots unset, the text is "EndTradeRound(PotRake: 10, DealerBank: 500)".
			if (__isset.potRake) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PotRake: ");
				__sb.Append(PotRake);
			}
			if (SidePots != null && __isset.sidePots) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("SidePots: ");
				__sb.Append(SidePots);
			}
			if (__isset.dealerBank) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("DealerBank: ");
				__sb.Append(DealerBank);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
