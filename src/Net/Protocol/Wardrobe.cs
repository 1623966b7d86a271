/*
 * Holds a wardrobe message with three optional fields (a body, a list of items and emotions) and
 * moves it through a Thrift protocol. Each property setter records in __isset that its field was
 * given. Write emits only fields that are both flagged and non-null, in ID order 1 to 3, then a
 * stop marker. Read fills the properties from the stream until that marker, flagging them again
 * through the same setters. Nested Body, Item and Emotions values serialize themselves with their
 * own Read and Write on the same protocol.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class Wardrobe : Thrift.Protocol.TBase
	{
		private Body _body;

		private List<Item> _itemList;

		private Emotions _emotions;

		/// <summary>
		/// There is one flag per field, set by the property setters and by Read. Because this is a
		/// public field rather than a property, callers can clear a flag in place. That keeps the
		/// field out of Write and ToString even when its value is non-null.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool body;
			public bool itemList;
			public bool emotions;
		}

		public Wardrobe() {
		}

		public Body Body
		{
			get
			{
				return _body;
			}
			set
			{
				__isset.body = true;
				this._body = value;
			}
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

		public Emotions Emotions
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
		/// Unknown IDs are skipped, and so are fields whose wire type differs from the expected
		/// one, leaving those properties and flags as they were. When reading into an existing
		/// object, fields absent from the stream also keep their earlier values.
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
						if (field.Type == Thrift.Protocol.TType.Struct) {
							Body = new Body();
							Body.Read(iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								ItemList = new List<Item>();
								// The element count comes from the list header, and each element
								// is a full Item struct read in sequence. A repeated field 2
								// replaces the list rather than extending it.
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
					case 3:
						if (field.Type == Thrift.Protocol.TType.Struct) {
							Emotions = new Emotions();
							Emotions.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Wardrobe");
			oprot.WriteStructBegin(struc);
			// A single TField is reused for every field written; its name, type and ID are
			// reassigned before each WriteFieldBegin.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Body != null && __isset.body) {
				field.Name = "body";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Body.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (ItemList != null && __isset.itemList) {
				field.Name = "itemList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ItemList.Count));
					foreach (Item _iter4 in ItemList)
					{
						_iter4.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (Emotions != null && __isset.emotions) {
				field.Name = "emotions";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				Emotions.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Wardrobe(");
			bool __first = true;
			if (Body != null && __isset.body) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Body: ");
				__sb.Append(Body);
			}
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
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
