/*
 * A Thrift struct with no fields: Read consumes and skips whatever fields arrive until the Stop
 * marker, and Write emits only the struct frame and a Stop, so the message consists of its type
 * alone.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Net.Protocol
{
  [System.Serializable]
  public class AcquireSocialQuestReward : TBase
  {


    public AcquireSocialQuestReward() {
    }


    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          // Every field is unknown here, so each one is skipped to keep the reader aligned on the
          // stream.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("AcquireSocialQuestReward");
      oprot.WriteStructBegin(struc);
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("AcquireSocialQuestReward(");
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
