/*
 * Carries one optional 32-bit table ID as field 1. The setter marks it present, and Write sends it
 * only then. Read sets it from an I32 field 1 while skipping everything else.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class GuysAtTable : Thrift.Protocol.TBase
	{
		private int _tableId;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool tableId;
		}

		public GuysAtTable() {
		}

		public int TableId
		{
			get
			{
				return _tableId;
			}
			set
			{
				__isset.tableId = true;
				this._tableId = value;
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
							// Reading through the setter marks the field present, so a received
							// object writes the value back out if it is sent again.
							TableId = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GuysAtTable");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// There is no null check for an int, so the flag alone decides: a TableId assigned as
			// 0 is written, but the default 0 that was never assigned is not.
			if (__isset.tableId) {
				field.Name = "tableId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(TableId);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("GuysAtTable(");
			bool __first = true;
			if (__isset.tableId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("TableId: ");
				__sb.Append(TableId);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
