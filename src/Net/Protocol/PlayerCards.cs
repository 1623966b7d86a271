/*
 * Holds a seat number and a list of byte-sized card values and moves them through a Thrift
 * protocol. Each property setter marks its flag in __isset. Write emits only fields whose flag is
 * set, and for the list only when it is also non-null. Read fills the properties through those
 * same setters, so a decoded object flags exactly the fields that arrived with the expected type.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class PlayerCards : Thrift.Protocol.TBase
	{
		private sbyte _seat;

		private List<sbyte> _cards;

		/// <summary>
		/// Flags telling which fields were assigned. A field left unset is neither written nor
		/// shown by ToString, and its backing value stays at its default (0 or null) unless
		/// assigned.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool seat;
			public bool cards;
		}

		public PlayerCards() {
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

		public List<sbyte> Cards
		{
			get
			{
				return _cards;
			}
			set
			{
				// Assigning null still sets the flag; Write and ToString skip the field only
				// because they also test for null.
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
						if (field.Type == Thrift.Protocol.TType.Byte) {
							Seat = iprot.ReadByte();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// A fresh list replaces any previous one, so reading again does
								// not append to earlier cards. A list count of 0 leaves an empty,
								// non-null list.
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
				// Called for read and skipped fields alike, keeping field framing balanced before
				// the next field header.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayerCards");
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
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("PlayerCards(");
			bool __first = true;
			if (__isset.seat) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Seat: ");
				__sb.Append(Seat);
			}
			if (Cards != null && __isset.cards) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Cards: ");
				// Appends the List object itself, so the text shows List<T>.ToString's type name
				// rather than the card values.
				__sb.Append(Cards);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
