/*
 * Wraps one optional long as Thrift field 1. Assigning Hints marks it present, Write sends it only
 * then, and Read sets it through the property when an I64 field 1 arrives.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Net.Protocol
{
  [System.Serializable]
  public class ActiveHints : TBase
  {

    [System.Serializable]
    public struct Isset {
      public bool hints;
    }

    private long _hints;

    public ActiveHints() {
    }

    public long Hints
    {
      get
      {
        return _hints;
      }
      set
      {
        // The flag lets Write tell an assigned 0 apart from no value at all.
        __isset.hints = true;
        this._hints = value;
      }
    }


    public Isset __isset;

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
          case 1:
            // A field 1 of another wire type is skipped, leaving Hints and its flag untouched.
            if (field.Type == TType.I64) {
              Hints = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Fields other than ID 1 are skipped.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ActiveHints");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.hints) {
        field.Name = "hints";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Hints);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ActiveHints(");
      bool __first = true;
      // With a single field the separator never appears; the output is "ActiveHints(Hints: 42)" or
      // "ActiveHints()".
      if (__isset.hints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Hints: ");
        __sb.Append(Hints);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
