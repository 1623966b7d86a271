/*
 * Holds two optional int values, field 1 and field 2, for Thrift transfer. Setters mark fields
 * present in __isset, Write and ToString include only present fields, and Read fills fields
 * through the setters, skipping unknown IDs and mismatched types. An assigned zero is therefore
 * written, while an unassigned field is omitted.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Net.Protocol
{
  [System.Serializable]
  public class ActiveEffects : TBase
  {

    /// <summary>
    /// Both flags start false; clearing one directly drops that field from the next Write without
    /// changing its stored value.
    /// </summary>
    [System.Serializable]
    public struct Isset {
      public bool takeASeatEffect;
      public bool permanentEffect;
    }

    private int _takeASeatEffect;
    private int _permanentEffect;

    public ActiveEffects() {
    }

    public int TakeASeatEffect
    {
      get
      {
        return _takeASeatEffect;
      }
      set
      {
        __isset.takeASeatEffect = true;
        this._takeASeatEffect = value;
      }
    }

    public int PermanentEffect
    {
      get
      {
        return _permanentEffect;
      }
      set
      {
        __isset.permanentEffect = true;
        this._permanentEffect = value;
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
            // Both IDs expect I32; any other wire type is skipped and the previous value kept.
            if (field.Type == TType.I32) {
              TakeASeatEffect = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              PermanentEffect = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Skipping by type consumes the whole value, nested or not, so later fields stay
          // readable.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ActiveEffects");
      oprot.WriteStructBegin(struc);
      // The TField is reused, so name, type and ID are all reassigned in each block.
      TField field = new TField();
      if (__isset.takeASeatEffect) {
        field.Name = "takeASeatEffect";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TakeASeatEffect);
        oprot.WriteFieldEnd();
      }
      if (__isset.permanentEffect) {
        field.Name = "permanentEffect";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PermanentEffect);
        oprot.WriteFieldEnd();
      }
      // This Stop marker is what ends Read's loop on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ActiveEffects(");
      // With both set to 1 and 2 the text is "ActiveEffects(TakeASeatEffect: 1, PermanentEffect:
      // 2)"; with neither it is "ActiveEffects()".
      bool __first = true;
      if (__isset.takeASeatEffect) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TakeASeatEffect: ");
        __sb.Append(TakeASeatEffect);
      }
      if (__isset.permanentEffect) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PermanentEffect: ");
        __sb.Append(PermanentEffect);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
