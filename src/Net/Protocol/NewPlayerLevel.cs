/*
 * Carries one 16-bit level number over Thrift as field 1. The setter raises __isset.level, Write
 * sends the field only when that flag is raised, and Read takes it only when it arrives typed I16.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class NewPlayerLevel : Thrift.Protocol.TBase
	{
		/// <summary>
		/// A short, so levels range from -32768 to 32767.
		/// </summary>
		private short _level;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool level;
		}

		public NewPlayerLevel() {
		}

		public short Level
		{
			get
			{
				return _level;
			}
			set
			{
				__isset.level = true;
				this._level = value;
			}
		}

		/// <summary>
		/// Reads until the Stop marker; other IDs, or field 1 sent with any type but I16, are
		/// skipped, leaving an earlier Level intact.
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
						if (field.Type == Thrift.Protocol.TType.I16) {
							Level = iprot.ReadI16();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("NewPlayerLevel");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// A level explicitly set to 0 is still written.
			if (__isset.level) {
				field.Name = "level";
				field.Type = Thrift.Protocol.TType.I16;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI16(Level);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Gives "NewPlayerLevel(Level: n)" when set and "NewPlayerLevel()" otherwise.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("NewPlayerLevel(");
			bool __first = true;
			if (__isset.level) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Level: ");
				__sb.Append(Level);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
