/*
 * A struct with no fields. Write emits only a struct begin, a stop marker and a struct end. Read
 * discards every incoming field until the stop marker, so extra fields from a sender are consumed
 * without error.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class QuickGame : Thrift.Protocol.TBase
	{
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
		}

		public QuickGame() {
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
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("QuickGame");
			oprot.WriteStructBegin(struc);
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("QuickGame(");
			// The result is therefore always "QuickGame()".
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
