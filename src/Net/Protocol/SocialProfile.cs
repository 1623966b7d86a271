/*
 * Holds one optional string and moves it to and from a Thrift protocol stream. Setting AvatarUrl
 * raises its flag in __isset, and Read assigns the value through that setter. Write and ToString
 * emit the value only when the flag is raised and the value is non-null, so an object whose setter
 * never ran writes an empty struct.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class SocialProfile : Thrift.Protocol.TBase
	{
		private string _avatarUrl;

		/// <summary>
		/// A flag stays false until the setter runs, which tells a value that was never assigned
		/// apart from one that was.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool avatarUrl;
		}

		public SocialProfile() {
		}

		public string AvatarUrl
		{
			get
			{
				return _avatarUrl;
			}
			set
			{
				__isset.avatarUrl = true;
				this._avatarUrl = value;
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
						if (field.Type == Thrift.Protocol.TType.String) {
							AvatarUrl = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SocialProfile");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Both tests are needed: assigning null through the setter raises the flag, yet the
			// field is then left out rather than written as null.
			if (AvatarUrl != null && __isset.avatarUrl) {
				field.Name = "avatarUrl";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(AvatarUrl);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("SocialProfile(");
			bool __first = true;
			if (AvatarUrl != null && __isset.avatarUrl) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("AvatarUrl: ");
				__sb.Append(AvatarUrl);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
