/*
 * Carries an optional list of UserId structs as field 1. Write sends a list header with element
 * type Struct and the count, then each UserId writes itself. Read builds a new list, reads exactly
 * the count given in the header, and marks the field present through the setter. A field 1 with a
 * mismatched wire type is skipped, leaving the list unset.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class GetPlayersAccounts : Thrift.Protocol.TBase
	{
		private List<UserId> _userIdList;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool userIdList;
		}

		public GetPlayersAccounts() {
		}

		public List<UserId> UserIdList
		{
			get
			{
				return _userIdList;
			}
			set
			{
				__isset.userIdList = true;
				this._userIdList = value;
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
								// The list is replaced, not appended to, so reading twice into one
								// object keeps only the latest list. An incoming count of 0 yields
								// an empty but present list.
								UserIdList = new List<UserId>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									UserId _elem3 = new UserId();
									_elem3.Read(iprot);
									UserIdList.Add(_elem3);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetPlayersAccounts");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// An empty list still passes this check and is written as a header with count 0 and no
			// elements.
			if (UserIdList != null && __isset.userIdList) {
				field.Name = "userIdList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, UserIdList.Count));
					foreach (UserId _iter4 in UserIdList)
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
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPlayersAccounts(");
			bool __first = true;
			if (UserIdList != null && __isset.userIdList) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("UserIdList: ");
				__sb.Append(UserIdList);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
