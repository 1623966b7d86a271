/*
 * Reports that a user played an emotion by pairing a UserId struct for the caster with a nested
 * Emotion struct. Both fields are optional references whose setters flag them. Write sends each
 * field only when it is flagged and non-null, delegating to the nested struct's own Write. Read
 * creates a fresh nested instance and lets it read its own fields.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class EmotionPlayed : Thrift.Protocol.TBase
	{
		private UserId _caster;

		private Emotion _emotion;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool caster;
			public bool emotion;
		}

		public EmotionPlayed() {
		}

		public UserId Caster
		{
			get
			{
				return _caster;
			}
			set
			{
				__isset.caster = true;
				this._caster = value;
			}
		}

		public Emotion Emotion
		{
			get
			{
				return _emotion;
			}
			set
			{
				__isset.emotion = true;
				this._emotion = value;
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
							// The new instance is assigned before its Read is called, so the flag
							// is set even if the nested struct has no fields.
							Caster = new UserId();
							Caster.Read(iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.Struct) {
							// Emotion on the left is the property and new Emotion() is the type;
							// C# resolves the shared name from context.
							Emotion = new Emotion();
							Emotion.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EmotionPlayed");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Caster != null && __isset.caster) {
				field.Name = "caster";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Caster.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// A flagged but null Emotion is left out entirely rather than written as an empty
			// struct.
			if (Emotion != null && __isset.emotion) {
				field.Name = "emotion";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				Emotion.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("EmotionPlayed(");
			bool __first = true;
			if (Caster != null && __isset.caster) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Caster: ");
				__sb.Append(Caster);
			}
			if (Emotion != null && __isset.emotion) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Emotion: ");
				__sb.Append(Emotion);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
