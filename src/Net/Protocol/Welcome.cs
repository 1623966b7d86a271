/*
 * Holds a welcome message with four optional fields (a user id struct, an int result code, a list
 * of strings and a bool) and moves it through a Thrift protocol. Setters flag each field in
 * __isset. Write emits the flagged fields in ID order 1 to 4 followed by a stop marker, and Read
 * consumes fields until that marker, setting values through the same setters. Reference fields
 * must also be non-null to be written, while the int and bool go out whenever flagged, whatever
 * their value.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class Welcome : Thrift.Protocol.TBase
	{
		private UserId _userId;

		private int _resultCode;

		private List<string> _messages;

		private bool _confirmed;

		/// <summary>
		/// The flags make the value-typed fields optional on the wire. A ResultCode set to 0 is
		/// flagged and written as 0, while a never-set ResultCode stays 0 with its flag false and
		/// field 2 is left out.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool userId;
			public bool resultCode;
			public bool messages;
			public bool confirmed;
		}

		public Welcome() {
		}

		public UserId UserId
		{
			get
			{
				return _userId;
			}
			set
			{
				__isset.userId = true;
				this._userId = value;
			}
		}

		public int ResultCode
		{
			get
			{
				return _resultCode;
			}
			set
			{
				__isset.resultCode = true;
				this._resultCode = value;
			}
		}

		public List<string> Messages
		{
			get
			{
				return _messages;
			}
			set
			{
				__isset.messages = true;
				this._messages = value;
			}
		}

		public bool Confirmed
		{
			get
			{
				return _confirmed;
			}
			set
			{
				__isset.confirmed = true;
				this._confirmed = value;
			}
		}

		/// <summary>
		/// Unknown IDs and wire-type mismatches go to Skip, which consumes the value so the next
		/// field header lines up; the matching property and flag stay untouched. For example, a
		/// field 2 sent as a string is skipped, so a fresh object keeps ResultCode 0 with
		/// __isset.resultCode false.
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
							UserId = new UserId();
							UserId.Read(iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32) {
							ResultCode = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// Setting Messages first flags the field even when the header
								// gives 0 elements. An empty list read in is therefore written
								// back as an empty list rather than omitted.
								Messages = new List<string>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									string _elem3;
									_elem3 = iprot.ReadString();
									Messages.Add(_elem3);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.Bool) {
							Confirmed = iprot.ReadBool();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Welcome");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (UserId != null && __isset.userId) {
				field.Name = "userId";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				UserId.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (__isset.resultCode) {
				field.Name = "resultCode";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(ResultCode);
				oprot.WriteFieldEnd();
			}
			if (Messages != null && __isset.messages) {
				field.Name = "messages";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				{
					// The list header carries the element type String and the count, which Read
					// uses to know how many strings follow.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, Messages.Count));
					foreach (string _iter4 in Messages)
					{
						oprot.WriteString(_iter4);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (__isset.confirmed) {
				field.Name = "confirmed";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(Confirmed);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Welcome(");
			bool __first = true;
			if (UserId != null && __isset.userId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("UserId: ");
				__sb.Append(UserId);
			}
			if (__isset.resultCode) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ResultCode: ");
				__sb.Append(ResultCode);
			}
			if (Messages != null && __isset.messages) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Messages: ");
				__sb.Append(Messages);
			}
			if (__isset.confirmed) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Confirmed: ");
				__sb.Append(Confirmed);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
