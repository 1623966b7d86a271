/*
 * Carries a list of int IDs as Thrift field 1. The setter marks the field present, Read builds a
 * fresh list from the wire, and Write sends it as a list of I32 elements. Write and ToString leave
 * the field out when it is null, even if its flag is set.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Net.Protocol
{
  [System.Serializable]
  public class AcquireQuestAward : TBase
  {

    [System.Serializable]
    public struct Isset {
      /// <summary>
      /// Raised by the property setter, including when null is assigned.
      /// </summary>
      public bool questIdList;
    }

    private System.Collections.Generic.List<int> _questIdList;

    public AcquireQuestAward() {
    }

    public System.Collections.Generic.List<int> QuestIdList
    {
      get
      {
        return _questIdList;
      }
      set
      {
        __isset.questIdList = true;
        this._questIdList = value;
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
            if (field.Type == TType.List) {
              {
                // A new list replaces any earlier one, so reading into a reused instance does not
                // append to old IDs.
                QuestIdList = new System.Collections.Generic.List<int>();
                TList _list0 = iprot.ReadListBegin();
                // The count comes from the list header; an empty list yields an empty, non-null
                // list that is still marked present.
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  int _elem2;
                  _elem2 = iprot.ReadI32();
                  QuestIdList.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("AcquireQuestAward");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both checks are needed: assigning null sets the flag, and writing a null list would fail
      // on Count.
      if (QuestIdList != null && __isset.questIdList) {
        field.Name = "questIdList";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The header records element type and count before the elements, e.g. [3, 7] writes type
          // I32, count 2, then 3 and 7.
          oprot.WriteListBegin(new TList(TType.I32, QuestIdList.Count));
          foreach (int _iter3 in QuestIdList)
          {
            oprot.WriteI32(_iter3);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("AcquireQuestAward(");
      bool __first = true;
      if (QuestIdList != null && __isset.questIdList) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("QuestIdList: ");
        // Appends the list object itself, so the text comes from List<int>.ToString, which gives
        // the type name rather than the elements.
        __sb.Append(QuestIdList);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
