/*
 * Holds one achievement code as a signed byte and moves it over Thrift as field 1 of wire type
 * Byte. Player reads and writes a list of these, each as its own struct ending in a Stop marker.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class PlayerAchievement : Thrift.Protocol.TBase
	{
		/// <summary>
		/// An sbyte, so codes range from -128 to 127.
		/// </summary>
		private sbyte _code;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool code;
		}

		public PlayerAchievement() {
		}

		public sbyte Code
		{
			get
			{
				return _code;
			}
			set
			{
				__isset.code = true;
				this._code = value;
			}
		}

		/// <summary>
		/// Field 1 is accepted only as Byte; anything else is skipped, and Code keeps its previous
		/// value and flag when no valid field 1 arrives.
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
						if (field.Type == Thrift.Protocol.TType.Byte) {
							Code = iprot.ReadByte();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayerAchievement");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// A code set to 0 is still written, because only the flag is checked.
			if (__isset.code) {
				field.Name = "code";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(Code);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Yields "PlayerAchievement(Code: n)" when set, else "PlayerAchievement()".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("PlayerAchievement(");
			bool __first = true;
			if (__isset.code) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Code: ");
				__sb.Append(Code);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
