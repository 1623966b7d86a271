/*
 * Describes an item as a 32-bit id (field 1) and a list of signed bytes called channels (field 2),
 * both optional. Write puts the id out when its flag is set, and the list when it is set and
 * non-null, writing each byte directly rather than as a nested struct; Read mirrors this.
 * InitCharacter uses Item as the element type of its list, where each element reads and writes
 * itself.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class Item : Thrift.Protocol.TBase
	{
		private int _id;

		private List<sbyte> _channels;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool id;
			public bool channels;
		}

		public Item() {
		}

		public int Id
		{
			get
			{
				return _id;
			}
			set
			{
				__isset.id = true;
				this._id = value;
			}
		}

		public List<sbyte> Channels
		{
			get
			{
				return _channels;
			}
			set
			{
				__isset.channels = true;
				this._channels = value;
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
							Id = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// Each list element is a bare byte read with ReadByte, unlike
								// struct lists, where every element calls its own Read.
								Channels = new List<sbyte>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									sbyte _elem3;
									_elem3 = iprot.ReadByte();
									Channels.Add(_elem3);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Item");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The id is written whenever its flag is set, so an id of 0 that was assigned still
			// goes out.
			if (__isset.id) {
				field.Name = "id";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Id);
				oprot.WriteFieldEnd();
			}
			if (Channels != null && __isset.channels) {
				field.Name = "channels";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				{
					// For Channels = [1, -2], this writes a list header (Byte, 2) and then the
					// bytes 1 and -2, in list order.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Byte, Channels.Count));
					foreach (sbyte _iter4 in Channels)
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
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Item(");
			bool __first = true;
			if (__isset.id) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Id: ");
				__sb.Append(Id);
			}
			if (Channels != null && __isset.channels) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Channels: ");
				__sb.Append(Channels);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
