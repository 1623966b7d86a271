/*
 * Defines a message with no fields. Write emits only the struct framing and the stop marker. Read
 * consumes fields until the stop marker and discards them all.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class KeepAlive : Thrift.Protocol.TBase
	{
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
		}

		public KeepAlive() {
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
					// Any field a peer adds is skipped by its wire type, so the stream stays
					// aligned for whatever follows.
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("KeepAlive");
			oprot.WriteStructBegin(struc);
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("KeepAlive(");
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
