/*
 * Wraps a single 32-bit value for Thrift transfer as field 1. Setting Value raises its presence
 * flag, Write sends it only when that flag is up, and Read accepts it only when it arrives typed
 * I32, skipping anything else until the Stop marker.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class NewPlayerAchievement : Thrift.Protocol.TBase
	{
		private int _value;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool value;
		}

		public NewPlayerAchievement() {
		}

		public int Value
		{
			get
			{
				return _value;
			}
			set
			{
				__isset.value = true;
				this._value = value;
			}
		}

		/// <summary>
		/// An empty struct, or one whose field 1 has the wrong type, leaves Value and its flag as
		/// they were before the call.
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
						if (field.Type == Thrift.Protocol.TType.I32) {
							Value = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("NewPlayerAchievement");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// A Value assigned as 0 is still written, since only the flag is checked.
			if (__isset.value) {
				field.Name = "value";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Value);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Prints "NewPlayerAchievement(Value: n)" when set, or "NewPlayerAchievement()" otherwise.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("NewPlayerAchievement(");
			bool __first = true;
			if (__isset.value) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Value: ");
				__sb.Append(Value);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
