/*
 * Carries a purchase as a list of Item, a list of emotion ids and a GameCurrency, and moves it to
 * and from a Thrift protocol. Each setter raises its __isset flag. Write sends flagged fields in
 * id order 1 to 3, and sends the lists only when they are not null. Read assigns a field only when
 * its id and wire type match and skips everything else. The ids and types are the contract with
 * the peer.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class Buy : Thrift.Protocol.TBase
	{
		private List<Item> _itemList;

		private List<int> _emotions;

		private GameCurrency _currency;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool itemList;
			public bool emotions;
			public bool currency;
		}

		public Buy() {
		}

		public List<Item> ItemList
		{
			get
			{
				return _itemList;
			}
			set
			{
				__isset.itemList = true;
				this._itemList = value;
			}
		}

		public List<int> Emotions
		{
			get
			{
				return _emotions;
			}
			set
			{
				__isset.emotions = true;
				this._emotions = value;
			}
		}

		/// <summary>
		/// Sent as an I32; the cast on read takes any int, even one that names no GameCurrency
		/// member.
		/// </summary>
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
								// Each list field builds a new list, so a repeated field replaces
								// the earlier one rather than extending it.
								ItemList = new List<Item>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									Item _elem3 = new Item();
									_elem3.Read(iprot);
									ItemList.Add(_elem3);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// Emotions are plain I32 values read in order, as many as the list
								// header counts; an empty list gives an empty, non-null Emotions.
								Emotions = new List<int>();
								Thrift.Protocol.TList _list4 = iprot.ReadListBegin();
								for (int _i5 = 0; _i5 < _list4.Count; ++_i5)
								{
									int _elem6;
									_elem6 = iprot.ReadI32();
									Emotions.Add(_elem6);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.I32) {
							Currency = (GameCurrency)iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Buy");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// A list set to null raises the flag but is skipped here, so the peer sees the field
			// as absent rather than empty.
			if (ItemList != null && __isset.itemList) {
				field.Name = "itemList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ItemList.Count));
					foreach (Item _iter7 in ItemList)
					{
						_iter7.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (Emotions != null && __isset.emotions) {
				field.Name = "emotions";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				{
					// The I32 element type in this header must match how the peer reads the
					// emotions list.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, Emotions.Count));
					foreach (int _iter8 in Emotions)
					{
						oprot.WriteI32(_iter8);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			// Currency is written whenever it was set, even to the enum's zero value.
			if (__isset.currency) {
				field.Name = "currency";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)Currency);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Shows only flagged fields; the currency prints as its enum name, or as a number when no
		/// member matches.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Buy(");
			bool __first = true;
			if (ItemList != null && __isset.itemList) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ItemList: ");
				__sb.Append(ItemList);
			}
			if (Emotions != null && __isset.emotions) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Emotions: ");
				__sb.Append(Emotions);
			}
			if (__isset.currency) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Currency: ");
				__sb.Append(Currency);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
