/*
 * Wraps a list of Rule objects for Thrift transfer as list field 1. Read builds a new list and
 * lets each Rule decode itself from the shared protocol in sequence. Write announces the Struct
 * element type and count, then has each Rule write itself. The list is sent only when its flag is
 * set and it is not null.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class Rules : Thrift.Protocol.TBase
	{
		private List<Rule> _ruleList;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool ruleList;
		}

		public Rules() {
		}

		public List<Rule> RuleList
		{
			get
			{
				return _ruleList;
			}
			set
			{
				__isset.ruleList = true;
				this._ruleList = value;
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
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// Replaces any earlier list. The header's count drives the loop,
								// so a count of 0 yields an empty, non-null list.
								RuleList = new List<Rule>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									Rule _elem3 = new Rule();
									// Each element consumes its own struct through its stop
									// marker, leaving the protocol at the next element.
									_elem3.Read(iprot);
									RuleList.Add(_elem3);
								}
								iprot.ReadListEnd();
							}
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Rules");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (RuleList != null && __isset.ruleList) {
				field.Name = "ruleList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					// The declared count must match the number of elements written; List<T>
					// enumeration throws if the list changes during the loop.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, RuleList.Count));
					foreach (Rule _iter4 in RuleList)
					{
						_iter4.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Rules(");
			bool __first = true;
			if (RuleList != null && __isset.ruleList) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RuleList: ");
				// Appends the list object, so the output shows List<T>.ToString's type name rather
				// than the individual rules.
				__sb.Append(RuleList);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
