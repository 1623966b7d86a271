/*
 * Sends a list of Item structs as one optional Thrift field with ID 1. The ItemList setter flags
 * the field, and Write emits it only when it is flagged and non-null. Read builds a new list by
 * letting each Item decode itself in turn.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class Dress : Thrift.Protocol.TBase
	{
		private List<Item> _itemList;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool itemList;
		}

		public Dress() {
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
								// Assigning through the property sets the flag before any element
								// is read, so even a list with count zero marks ItemList as
								// present.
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
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Dress");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (ItemList != null && __isset.itemList) {
				field.Name = "itemList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					// Element type Struct together with the current count tells the reader how
					// many Item structs to decode.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ItemList.Count));
					foreach (Item _iter4 in ItemList)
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
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Dress(");
			bool __first = true;
			// Both conditions mirror Write, so the text shows ItemList exactly when it would be
			// serialized.
			if (ItemList != null && __isset.itemList) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ItemList: ");
				__sb.Append(ItemList);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
