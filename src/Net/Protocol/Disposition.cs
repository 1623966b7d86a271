/*
 * Describes table state as a Thrift struct with four optional fields: a 64-bit pot, a list of card
 * bytes, a list of RoundBet structs and the dealer as a byte. Each setter flags its field in
 * __isset. Read decodes fields by ID through those setters and skips anything unexpected. Write
 * emits fields in ID order 1 to 4, and writes the two lists only when they are also non-null. Card
 * bytes are written one by one with WriteByte, while each RoundBet element writes itself.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class Disposition : Thrift.Protocol.TBase
	{
		private long _pot;

		private List<sbyte> _cards;

		private List<RoundBet> _roundBets;

		/// <summary>
		/// Inside this class the name Dealer refers to this byte property, not to the Dealer struct
		/// type in the same namespace.
		/// </summary>
		private sbyte _dealer;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool pot;
			public bool cards;
			public bool roundBets;
			public bool dealer;
		}

		public Disposition() {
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

		public List<sbyte> Cards
		{
			get
			{
				return _cards;
			}
			set
			{
				__isset.cards = true;
				this._cards = value;
			}
		}

		public List<RoundBet> RoundBets
		{
			get
			{
				return _roundBets;
			}
			set
			{
				__isset.roundBets = true;
				this._roundBets = value;
			}
		}

		public sbyte Dealer
		{
			get
			{
				return _dealer;
			}
			set
			{
				__isset.dealer = true;
				this._dealer = value;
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
						// Pot must arrive as I64; a pot sent with any other type is skipped and
						// leaves Pot and its flag untouched.
						if (field.Type == Thrift.Protocol.TType.I64) {
							Pot = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// Cards are raw signed bytes, one ReadByte call per count in the
								// list header; a header with count 3 leads to three ReadByte
								// calls.
								Cards = new List<sbyte>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									sbyte _elem3;
									_elem3 = iprot.ReadByte();
									Cards.Add(_elem3);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// Each RoundBet reads its whole nested struct, including its stop
								// marker, before the next element begins.
								RoundBets = new List<RoundBet>();
								Thrift.Protocol.TList _list4 = iprot.ReadListBegin();
								for (int _i5 = 0; _i5 < _list4.Count; ++_i5)
								{
									RoundBet _elem6 = new RoundBet();
									_elem6.Read(iprot);
									RoundBets.Add(_elem6);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.Byte) {
							Dealer = iprot.ReadByte();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Disposition");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.pot) {
				field.Name = "pot";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Pot);
				oprot.WriteFieldEnd();
			}
			if (Cards != null && __isset.cards) {
				field.Name = "cards";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				{
					// The header declares Byte elements and Cards.Count, and that count must match
					// the bytes written below so the reading side consumes them all.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Byte, Cards.Count));
					foreach (sbyte _iter7 in Cards)
					{
						oprot.WriteByte(_iter7);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (RoundBets != null && __isset.roundBets) {
				field.Name = "roundBets";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, RoundBets.Count));
					foreach (RoundBet _iter8 in RoundBets)
					{
						_iter8.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			// Dealer is a value field, so only the flag guards it, with no null check.
			if (__isset.dealer) {
				field.Name = "dealer";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(Dealer);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			// Fields appear in ID order, and every present field except the first is preceded by a
			// comma.
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Disposition(");
			bool __first = true;
			if (__isset.pot) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Pot: ");
				__sb.Append(Pot);
			}
			if (Cards != null && __isset.cards) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Cards: ");
				__sb.Append(Cards);
			}
			if (RoundBets != null && __isset.roundBets) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RoundBets: ");
				__sb.Append(RoundBets);
			}
			if (__isset.dealer) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Dealer: ");
				__sb.Append(Dealer);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
