/*
 * Transfers a list of PlayerCards entries as list field 1 over a Thrift protocol. Read creates a
 * fresh list and has each PlayerCards decode its own seat and cards from the shared protocol in
 * turn. Write declares the Struct element type and count, then lets each entry write itself. The
 * list is sent only when it is flagged in __isset and non-null.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class ShowPlayerCards : Thrift.Protocol.TBase
	{
		private List<PlayerCards> _playerCards;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool playerCards;
		}

		public ShowPlayerCards() {
		}

		/// <summary>
		/// The property shares its name with the element type. Inside this class, the name means
		/// the property in expressions such as PlayerCards.Add, and the type where a type is
		/// expected, as in new PlayerCards().
		/// </summary>
		public List<PlayerCards> PlayerCards
		{
			get
			{
				return _playerCards;
			}
			set
			{
				__isset.playerCards = true;
				this._playerCards = value;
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
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// Replaces any earlier list; an element count of 0 leaves an
								// empty, non-null list.
								PlayerCards = new List<PlayerCards>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									PlayerCards _elem3 = new PlayerCards();
									_elem3.Read(iprot);
									PlayerCards.Add(_elem3);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ShowPlayerCards");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (PlayerCards != null && __isset.playerCards) {
				field.Name = "playerCards";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					// Elements are written in list order, and Read restores that same order.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, PlayerCards.Count));
					foreach (PlayerCards _iter4 in PlayerCards)
					{
						_iter4.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("ShowPlayerCards(");
			bool __first = true;
			if (PlayerCards != null && __isset.playerCards) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PlayerCards: ");
				__sb.Append(PlayerCards);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
