/*
 * Carries a character-creation message as a Thrift struct with three optional fields: a one-byte
 * gender, a 16-bit gear set id and a list of starting Item structs. Each property setter raises
 * the matching flag in __isset. Write and ToString emit only flagged fields, so a field never
 * assigned is absent on the wire rather than sent as zero. Read matches incoming fields by ID and
 * assigns them through the same setters, so after decoding, the flags mark exactly the fields that
 * arrived with the expected type.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class CreateCharacter : Thrift.Protocol.TBase
	{
		private sbyte _gender;

		private short _gearSetId;

		private List<Item> _startItems;

		/// <summary>
		/// Because this is a public struct field, a flag can be cleared directly through __isset;
		/// the setters only ever set flags to true.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool gender;
			public bool gearSetId;
			public bool startItems;
		}

		public CreateCharacter() {
		}

		public sbyte Gender
		{
			get
			{
				return _gender;
			}
			set
			{
				__isset.gender = true;
				this._gender = value;
			}
		}

		public short GearSetId
		{
			get
			{
				return _gearSetId;
			}
			set
			{
				__isset.gearSetId = true;
				this._gearSetId = value;
			}
		}

		public List<Item> StartItems
		{
			get
			{
				return _startItems;
			}
			set
			{
				__isset.startItems = true;
				this._startItems = value;
			}
		}

		/// <summary>
		/// Nothing is reset before the loop, so fields missing from the stream keep whatever value
		/// and flag this instance already had.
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
				// An unknown ID, or a known ID with an unexpected wire type, goes to Skip, which
				// keeps the reader aligned on the next field header.
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.Byte) {
							Gender = iprot.ReadByte();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I16) {
							GearSetId = iprot.ReadI16();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// The list is replaced rather than appended to, and its length
								// comes from the list header's count; each element decodes itself
								// through Item.Read.
								StartItems = new List<Item>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									Item _elem3 = new Item();
									_elem3.Read(iprot);
									StartItems.Add(_elem3);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CreateCharacter");
			oprot.WriteStructBegin(struc);
			// One TField instance is reused for every field, and only its name, type and ID change
			// between writes.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.gender) {
				field.Name = "gender";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(Gender);
				oprot.WriteFieldEnd();
			}
			if (__isset.gearSetId) {
				field.Name = "gearSetId";
				field.Type = Thrift.Protocol.TType.I16;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI16(GearSetId);
				oprot.WriteFieldEnd();
			}
			// Reference fields need both a non-null value and the flag, so a flagged null list is
			// left out.
			if (StartItems != null && __isset.startItems) {
				field.Name = "startItems";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, StartItems.Count));
					foreach (Item _iter4 in StartItems)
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
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("CreateCharacter(");
			// Decides whether a separator is needed: with Gender 1 and GearSetId 5 set and no
			// items, the result is "CreateCharacter(Gender: 1, GearSetId: 5)".
			bool __first = true;
			if (__isset.gender) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Gender: ");
				__sb.Append(Gender);
			}
			if (__isset.gearSetId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("GearSetId: ");
				__sb.Append(GearSetId);
			}
			if (StartItems != null && __isset.startItems) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("StartItems: ");
				__sb.Append(StartItems);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
