/*
 * Wraps a list of TableInfo records for transport over a Thrift protocol. Read builds a fresh list
 * and has each element parse itself from the same stream. Write sends the element count, then
 * calls each TableInfo's own Write. The list is sent only when the property was assigned and is
 * non-null.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class TableInfos : Thrift.Protocol.TBase
	{
		private List<TableInfo> _tableInfoList;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool tableInfoList;
		}

		public TableInfos() {
		}

		public List<TableInfo> TableInfoList
		{
			get
			{
				return _tableInfoList;
			}
			set
			{
				__isset.tableInfoList = true;
				this._tableInfoList = value;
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
								// A new list replaces any earlier one, so reading into a reused
								// object does not append to old entries. The setter also raises
								// the flag.
								TableInfoList = new List<TableInfo>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								// The count comes from the list header. Each element's Read
								// consumes up to that element's stop marker before the next
								// element begins.
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									TableInfo _elem3 = new TableInfo();
									_elem3.Read(iprot);
									TableInfoList.Add(_elem3);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TableInfos");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (TableInfoList != null && __isset.tableInfoList) {
				field.Name = "tableInfoList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					// The header declares Struct elements and the current Count. The list must not
					// change while it is being written: the count and the elements sent would then
					// disagree, and List<T> throws when modified during foreach.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, TableInfoList.Count));
					foreach (TableInfo _iter4 in TableInfoList)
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
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("TableInfos(");
			bool __first = true;
			if (TableInfoList != null && __isset.tableInfoList) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("TableInfoList: ");
				__sb.Append(TableInfoList);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
