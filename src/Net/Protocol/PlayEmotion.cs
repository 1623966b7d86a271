/*
 * Carries one emotion identifier over Thrift as field 1 of type I32. Setting EmotionId marks it
 * present, Write emits it only when marked, and Read fills it through the setter so a received
 * value is marked too.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class PlayEmotion : Thrift.Protocol.TBase
	{
		private int _emotionId;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool emotionId;
		}

		public PlayEmotion() {
		}

		public int EmotionId
		{
			get
			{
				return _emotionId;
			}
			set
			{
				__isset.emotionId = true;
				this._emotionId = value;
			}
		}

		/// <summary>
		/// Fields with other IDs, or field 1 in another wire type, are skipped up to the Stop
		/// marker; EmotionId keeps its prior value when not received.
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
							EmotionId = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayEmotion");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The identifier is a plain int with no range check here; 0 is sent if it was
			// assigned.
			if (__isset.emotionId) {
				field.Name = "emotionId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(EmotionId);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Output is "PlayEmotion(EmotionId: n)", or "PlayEmotion()" when unset.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("PlayEmotion(");
			bool __first = true;
			if (__isset.emotionId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("EmotionId: ");
				__sb.Append(EmotionId);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
