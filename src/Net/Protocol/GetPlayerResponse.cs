/*
 * Wraps one optional Player struct as field 1. The Player setter marks the field present. Write
 * serializes it only when it is both marked and non-null. Read rebuilds a fresh Player from the
 * stream and flags it present, while skipping any other field or a field 1 of the wrong wire type.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class GetPlayerResponse : Thrift.Protocol.TBase
	{
		private Player _player;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool player;
		}

		public GetPlayerResponse() {
		}

		public Player Player
		{
			get
			{
				return _player;
			}
			set
			{
				// Setting Player, even to null, marks it present, and the flag is never cleared,
				// so Write and ToString also need their null check.
				__isset.player = true;
				this._player = value;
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
						if (field.Type == Thrift.Protocol.TType.Struct) {
							// A new Player is assigned before reading, so its contents come only
							// from the stream and not from an earlier value.
							Player = new Player();
							Player.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetPlayerResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Player != null && __isset.player) {
				field.Name = "player";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Player.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPlayerResponse(");
			bool __first = true;
			if (Player != null && __isset.player) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Player: ");
				__sb.Append(Player);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
