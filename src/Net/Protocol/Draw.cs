/*
 * Carries drawn cards for a game round: an optional GameRound enum sent as a 32-bit integer and an
 * optional list of card bytes. Setters flag each field in __isset. Write sends only flagged
 * fields, and sends the list only when it is also non-null. Read restores both fields through the
 * setters.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class Draw : Thrift.Protocol.TBase
	{
		private GameRound _round;

		private List<sbyte> _cards;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool round;
			public bool cards;
		}

		public Draw() {
		}

		public GameRound Round
		{
			get
			{
				return _round;
			}
			set
			{
				__isset.round = true;
				this._round = value;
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
							// The enum travels as its underlying int. The cast accepts any int32,
							// so a value with no named GameRound member still decodes and sets the
							// flag.
							Round = (GameRound)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// The list is rebuilt from the header count, with one ReadByte per
								// card.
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
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Draw");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.round) {
				field.Name = "round";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// Casting back to int mirrors the read side, so Round round-trips as its numeric
				// value, not its name.
				oprot.WriteI32((int)Round);
				oprot.WriteFieldEnd();
			}
			if (Cards != null && __isset.cards) {
				field.Name = "cards";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Byte, Cards.Count));
					foreach (sbyte _iter4 in Cards)
					{
						oprot.WriteByte(_iter4);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Draw(");
			bool __first = true;
			if (__isset.round) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Round: ");
				// Appending the enum gives its member name when the value matches a member, and
				// otherwise its number.
				__sb.Append(Round);
			}
			if (Cards != null && __isset.cards) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Cards: ");
				__sb.Append(Cards);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
