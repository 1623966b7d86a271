/*
 * Carries one optional UserId struct as field 1. The setter marks it present. Write delegates to
 * UserId.Write when the field is marked and non-null. Read builds a new UserId and lets it read
 * its own fields, skipping other IDs or a field 1 that isn't a struct.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class LeaveRoom : Thrift.Protocol.TBase
	{
		private UserId _userId;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool userId;
		}

		public LeaveRoom() {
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
							// The new UserId is assigned through the setter before reading, so the
							// flag is set even if the nested struct turns out empty.
							UserId = new UserId();
							UserId.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LeaveRoom");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Assigning null marks the field, but it is still left out here, so the receiver sees
			// no field 1.
			if (UserId != null && __isset.userId) {
				field.Name = "userId";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				UserId.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("LeaveRoom(");
			bool __first = true;
			if (UserId != null && __isset.userId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("UserId: ");
				__sb.Append(UserId);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
