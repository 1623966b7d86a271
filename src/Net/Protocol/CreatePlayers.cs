/*
 * Wraps one optional list of Player structs for Thrift transport. Setting PlayerList flags it in
 * __isset. Write emits field 1 only when that flag is set and the list is non-null, writing the
 * count and then each Player through its own Write. Read rebuilds the list element by element
 * through Player.Read.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class CreatePlayers : Thrift.Protocol.TBase
	{
		private List<Player> _playerList;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool playerList;
		}

		public CreatePlayers() {
		}

		public List<Player> PlayerList
		{
			get
			{
				return _playerList;
			}
			set
			{
				__isset.playerList = true;
				this._playerList = value;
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
								// A fresh list is built each time field 1 appears, so if the
								// stream repeats the field, only the last list is kept.
								PlayerList = new List<Player>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									Player _elem3 = new Player();
									_elem3.Read(iprot);
									PlayerList.Add(_elem3);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CreatePlayers");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// An empty but non-null list is still written as a list header with count 0, so the
			// receiver sees an empty list rather than an absent field.
			if (PlayerList != null && __isset.playerList) {
				field.Name = "playerList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, PlayerList.Count));
					foreach (Player _iter4 in PlayerList)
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
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("CreatePlayers(");
			bool __first = true;
			// When the flag is unset or the list is null, the output is just "CreatePlayers()".
			if (PlayerList != null && __isset.playerList) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PlayerList: ");
				__sb.Append(PlayerList);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
