/*
 * Carries the outcome of a competition as a competition id, a position, a finish time and rewards
 * in chips and gold, and reads or writes it through a Thrift protocol. All five fields are
 * numbers, so Write gates each one only by its __isset flag, which the setters raise. Read assigns
 * a field only when its id and wire type match, so an I32 sent where an I64 is expected is skipped
 * rather than widened. Ids 1 to 5 and their types are the contract with the peer.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class CompetitionResult : Thrift.Protocol.TBase
	{
		private int _competitionId;

		private int _position;

		private long _finishTime;

		private long _rewardChips;

		private long _rewardGold;

		/// <summary>
		/// Callers can check __isset.rewardGold and the other flags to tell a missing value from a
		/// value of 0, since both read as 0.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool competitionId;
			public bool position;
			public bool finishTime;
			public bool rewardChips;
			public bool rewardGold;
		}

		public CompetitionResult() {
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

		public int Position
		{
			get
			{
				return _position;
			}
			set
			{
				__isset.position = true;
				this._position = value;
			}
		}

		/// <summary>
		/// 64-bit like both rewards, so values beyond the int range fit.
		/// </summary>
		public long FinishTime
		{
			get
			{
				return _finishTime;
			}
			set
			{
				__isset.finishTime = true;
				this._finishTime = value;
			}
		}

		public long RewardChips
		{
			get
			{
				return _rewardChips;
			}
			set
			{
				__isset.rewardChips = true;
				this._rewardChips = value;
			}
		}

		public long RewardGold
		{
			get
			{
				return _rewardGold;
			}
			set
			{
				__isset.rewardGold = true;
				this._rewardGold = value;
			}
		}

		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			iprot.ReadStructBegin();
			while (true)
			{
				// Reads until the Stop marker; fields may come in any order, and fields that never
				// come keep their default of 0 with a false flag.
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (field.Type == Thrift.Protocol.TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.I32) {
							CompetitionId = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32) {
							Position = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						// FinishTime is taken only as an I64; a 32-bit value under id 3 is skipped
						// and FinishTime is left unchanged.
						if (field.Type == Thrift.Protocol.TType.I64) {
							FinishTime = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.I64) {
							RewardChips = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == Thrift.Protocol.TType.I64) {
							RewardGold = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					default: 
						// Unknown ids are skipped, so a peer that sends more fields can still be
						// read.
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CompetitionResult");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// A field set to 0 is still written, while a field never set is left out, so absent
			// and zero stay distinct on the wire.
			if (__isset.competitionId) {
				field.Name = "competitionId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(CompetitionId);
				oprot.WriteFieldEnd();
			}
			if (__isset.position) {
				field.Name = "position";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Position);
				oprot.WriteFieldEnd();
			}
			if (__isset.finishTime) {
				field.Name = "finishTime";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(FinishTime);
				oprot.WriteFieldEnd();
			}
			if (__isset.rewardChips) {
				field.Name = "rewardChips";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(RewardChips);
				oprot.WriteFieldEnd();
			}
			if (__isset.rewardGold) {
				field.Name = "rewardGold";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(RewardGold);
				oprot.WriteFieldEnd();
			}
			// The Stop marker ends the struct; the reader's loop in Read leaves on it.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// With only Position 2 and RewardChips 500 set this gives "CompetitionResult(Position: 2,
		/// RewardChips: 500)".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("CompetitionResult(");
			bool __first = true;
			if (__isset.competitionId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("CompetitionId: ");
				__sb.Append(CompetitionId);
			}
			if (__isset.position) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Position: ");
				__sb.Append(Position);
			}
			if (__isset.finishTime) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("FinishTime: ");
				__sb.Append(FinishTime);
			}
			if (__isset.rewardChips) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RewardChips: ");
				__sb.Append(RewardChips);
			}
			if (__isset.rewardGold) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RewardGold: ");
				__sb.Append(RewardGold);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
