/*
 * Carries an achievement id, an achievement post id and a PlayerAchievementPostedType over a
 * Thrift protocol as I32 fields 1, 2 and 3. The two ids are plain integers, while the type is an
 * enum cast to and from its integer value. Setters mark fields in __isset, and Write sends only
 * marked fields, in ID order. Read fills fields through the setters, skipping any field whose ID
 * is unknown or whose type is not I32.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class SetPlayerAchievementPosted : Thrift.Protocol.TBase
	{
		private int _achievementId;

		private int _achievementPostId;

		private PlayerAchievementPostedType _type;

		/// <summary>
		/// Because the ints default to 0, these flags are the only way to tell an id set to 0 from
		/// one never assigned.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool achievementId;
			public bool achievementPostId;
			public bool type;
		}

		public SetPlayerAchievementPosted() {
		}

		public int AchievementId
		{
			get
			{
				return _achievementId;
			}
			set
			{
				__isset.achievementId = true;
				this._achievementId = value;
			}
		}

		public int AchievementPostId
		{
			get
			{
				return _achievementPostId;
			}
			set
			{
				__isset.achievementPostId = true;
				this._achievementPostId = value;
			}
		}

		public PlayerAchievementPostedType Type
		{
			get
			{
				return _type;
			}
			set
			{
				__isset.type = true;
				this._type = value;
			}
		}

		/// <summary>
		/// Fields may arrive in any order, since dispatch is by ID; a repeated ID overwrites the
		/// earlier value.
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
							AchievementId = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32) {
							AchievementPostId = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.I32) {
							// No range check is made, so any received integer becomes the Type,
							// whether or not it is a named member.
							Type = (PlayerAchievementPostedType)iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SetPlayerAchievementPosted");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.achievementId) {
				field.Name = "achievementId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(AchievementId);
				oprot.WriteFieldEnd();
			}
			if (__isset.achievementPostId) {
				field.Name = "achievementPostId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(AchievementPostId);
				oprot.WriteFieldEnd();
			}
			if (__isset.type) {
				field.Name = "type";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				// Sent as the enum's integer, so the receiver reads back the same number.
				oprot.WriteI32((int)Type);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetPlayerAchievementPosted(");
			// With only AchievementId 7 and AchievementPostId 9 set, the text is
			// "SetPlayerAchievementPosted(AchievementId: 7, AchievementPostId: 9)".
			bool __first = true;
			if (__isset.achievementId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("AchievementId: ");
				__sb.Append(AchievementId);
			}
			if (__isset.achievementPostId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("AchievementPostId: ");
				__sb.Append(AchievementPostId);
			}
			if (__isset.type) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Type: ");
				// Appends the enum member's name, or the number when it has no member.
				__sb.Append(Type);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
