/*
 * Describes one side pot for Thrift transfer as fields 1, 2 and 3: its 64-bit value, a list of
 * UserWin winners, and a seat stored in ModuloSeat. Setters flag each field in __isset. Write
 * emits flagged fields in ID order, skipping the winners list when it is null. Read assigns
 * through the setters and lets each UserWin decode itself from the same protocol.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class SidePot : Thrift.Protocol.TBase
	{
		private long _sidePotValue;

		private List<UserWin> _winners;

		/// <summary>
		/// A signed byte, so the stored seat ranges from -128 to 127.
		/// </summary>
		private sbyte _moduloSeat;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool sidePotValue;
			public bool winners;
			public bool moduloSeat;
		}

		public SidePot() {
		}

		public long SidePotValue
		{
			get
			{
				return _sidePotValue;
			}
			set
			{
				__isset.sidePotValue = true;
				this._sidePotValue = value;
			}
		}

		public List<UserWin> Winners
		{
			get
			{
				return _winners;
			}
			set
			{
				__isset.winners = true;
				this._winners = value;
			}
		}

		public sbyte ModuloSeat
		{
			get
			{
				return _moduloSeat;
			}
			set
			{
				__isset.moduloSeat = true;
				this._moduloSeat = value;
			}
		}

		/// <summary>
		/// Nothing resets state first, so a field missing from the stream keeps its prior value and
		/// flag.
		/// </summary>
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
						if (field.Type == Thrift.Protocol.TType.I64) {
							SidePotValue = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// A new list replaces any previous one. The header count sets how
								// many UserWin structs are read, and 0 leaves an empty, non-null
								// list.
								Winners = new List<UserWin>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									UserWin _elem3 = new UserWin();
									// Each UserWin reads through its own stop marker, leaving the
									// protocol at the next element or at the list end.
									_elem3.Read(iprot);
									Winners.Add(_elem3);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.Byte) {
							ModuloSeat = iprot.ReadByte();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SidePot");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.sidePotValue) {
				field.Name = "sidePotValue";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(SidePotValue);
				oprot.WriteFieldEnd();
			}
			if (Winners != null && __isset.winners) {
				field.Name = "winners";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				{
					// The declared count is taken from Winners.Count. The loop writes exactly that
					// many elements; List<T> enumeration throws if the list changes during the
					// loop.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Winners.Count));
					foreach (UserWin _iter4 in Winners)
					{
						_iter4.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (__isset.moduloSeat) {
				field.Name = "moduloSeat";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(ModuloSeat);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("SidePot(");
			// With SidePotValue 1200 and ModuloSeat 3 set and no winners, the text is
			// "SidePot(SidePotValue: 1200, ModuloSeat: 3)".
			bool __first = true;
			if (__isset.sidePotValue) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("SidePotValue: ");
				__sb.Append(SidePotValue);
			}
			if (Winners != null && __isset.winners) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Winners: ");
				// The list object itself is appended, giving List<T>'s type name rather than the
				// winner details.
				__sb.Append(Winners);
			}
			if (__isset.moduloSeat) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ModuloSeat: ");
				__sb.Append(ModuloSeat);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
