/*
 * Serialises two optional fields over a Thrift protocol: an int under field ID 1 and a long under
 * field ID 2. Each property setter raises its flag in __isset, and Write and ToString emit only
 * flagged fields, so a value that was never assigned is left off the wire instead of being sent as
 * zero. Read walks the fields until the Stop marker and routes them through the same setters,
 * which marks them present.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Net.Protocol
{
  [System.Serializable]
  public class AcquireCompetitionReward : TBase
  {

    /// <summary>
    /// One flag per field; all start false, so a freshly built instance writes an empty struct.
    /// </summary>
    [System.Serializable]
    public struct Isset {
      public bool competitionId;
      public bool finishTime;
    }

    private int _competitionId;
    private long _finishTime;

    public AcquireCompetitionReward() {
    }

    public int CompetitionId
    {
      get
      {
        return _competitionId;
      }
      set
      {
        // Because the setter raises the flag, Write includes the value even when it is zero.
        __isset.competitionId = true;
        this._competitionId = value;
      }
    }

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


    public Isset __isset;

    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        // Stop ends the field list; Write always closes a struct with WriteFieldStop.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // A matching ID with an unexpected wire type is skipped instead of read, leaving the
            // property and its flag as they were.
            if (field.Type == TType.I32) {
              CompetitionId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              FinishTime = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped whole, so data with extra fields still reads.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("AcquireCompetitionReward");
      oprot.WriteStructBegin(struc);
      // One TField is reused; each block overwrites name, type and ID before writing.
      TField field = new TField();
      if (__isset.competitionId) {
        field.Name = "competitionId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CompetitionId);
        oprot.WriteFieldEnd();
      }
      if (__isset.finishTime) {
        field.Name = "finishTime";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(FinishTime);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("AcquireCompetitionReward(");
      // __first keeps the separator off the first entry, e.g. with only FinishTime set to 5 the
      // text is "AcquireCompetitionReward(FinishTime: 5)".
      bool __first = true;
      if (__isset.competitionId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CompetitionId: ");
        __sb.Append(CompetitionId);
      }
      if (__isset.finishTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FinishTime: ");
        __sb.Append(FinishTime);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
