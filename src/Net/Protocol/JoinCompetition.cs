/*
 * Carries one optional 32-bit competition ID as field 1. The setter marks it present, and Write
 * sends it only when marked. Read fills it from an I32 field 1 while skipping other IDs and
 * mismatched types.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class JoinCompetition : Thrift.Protocol.TBase
	{
		private int _competitionId;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool competitionId;
		}

		public JoinCompetition() {
		}

		public int CompetitionId
		{
			get
			{
				return _competitionId;
			}
			set
			{
				__isset.competitionId = true;
				this._competitionId = value;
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
							// The value is set through the property so the Isset flag follows the
							// wire; a sender that omitted field 1 leaves CompetitionId at 0 with
							// its flag false.
							CompetitionId = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("JoinCompetition");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Only the flag is tested; assigning 0 still sends field 1, which the reader then sees
			// as present.
			if (__isset.competitionId) {
				field.Name = "competitionId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(CompetitionId);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("JoinCompetition(");
			bool __first = true;
			// Prints e.g. "JoinCompetition(CompetitionId: 7)", or "JoinCompetition()" when unset.
			if (__isset.competitionId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("CompetitionId: ");
				__sb.Append(CompetitionId);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
