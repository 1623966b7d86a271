/*
 * Holds a Thrift struct of nine optional fields: a 64-bit general bank, 16-bit and 32-bit rake
 * values, a signed byte seat value, a message string, and four lists of nested structs that each
 * read and write themselves. Every property setter flags its field in __isset. Write emits only
 * flagged fields, and the lists and the string must also be non-null. Read accepts fields in any
 * order and skips unknown IDs or mismatched wire types. It marks as present exactly the fields it
 * decodes, so output from Write reads back with the same fields present.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	/** Represents various winners */
	[System.Serializable()]
	public class Winners : Thrift.Protocol.TBase
	{
		private long _generalBank;


		/// <summary>
		/// Carried as a Thrift i16 under field ID 8, separate from the i32 PotRake under ID 10.
		/// Both can be present at once, and neither is derived from the other.
		/// </summary>
		private short _potRakeShort;


		private int _potRake;


		private List<UserWin> _generalBankWinners;


		/// <summary>
		/// Sent as a Thrift byte under field ID 4; Thrift bytes are signed, so values run from -128
		/// to 127.
		/// </summary>
		private sbyte _moduloSeat;


		private List<SidePot> _sidePots;

		private List<PlayerCards> _playersCards;





		private string _winMessage;


		/// <summary>
		/// players, folded on showdown
		/// </summary>
		private List<FoldedOnShowdown> _foldedOnShowdown;

		/// <summary>
		/// Presence flags that Write and ToString consult. A field that holds a value without
		/// having gone through its setter counts as absent and is not serialized.
		/// </summary>
		public Isset __isset;
		/// <summary>
		/// One flag per field, all false in a new instance. Only the property setters set them, and
		/// Read sets them through those setters; no method of this class clears them.
		/// </summary>
		[System.Serializable()]
		public struct Isset {
			public bool generalBank;
			public bool potRakeShort;
			public bool potRake;
			public bool generalBankWinners;
			public bool moduloSeat;
			public bool sidePots;
			public bool playersCards;
			public bool winMessage;
			public bool foldedOnShowdown;
		}

		/// <summary>
		/// Leaves every field unset, so Write on a fresh instance produces an empty struct followed
		/// only by its stop marker.
		/// </summary>
		public Winners() {
		}

		public long GeneralBank
		{
			get
			{
				return _generalBank;
			}
			// Assigning any value, even 0, flags the field so it will be written; every property
			// below follows the same pattern.
			set
			{
				__isset.generalBank = true;
				this._generalBank = value;
			}
		}

		public short PotRakeShort
		{
			get
			{
				return _potRakeShort;
			}
			set
			{
				__isset.potRakeShort = true;
				this._potRakeShort = value;
			}
		}

		public int PotRake
		{
			get
			{
				return _potRake;
			}
			set
			{
				__isset.potRake = true;
				this._potRake = value;
			}
		}

		public List<UserWin> GeneralBankWinners
		{
			get
			{
				return _generalBankWinners;
			}
			// Assigning null still sets the flag, but Write and ToString test for null and leave
			// the list out, so a null list reads back as absent.
			set
			{
				__isset.generalBankWinners = true;
				this._generalBankWinners = value;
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

		public List<SidePot> SidePots
		{
			get
			{
				return _sidePots;
			}
			set
			{
				__isset.sidePots = true;
				this._sidePots = value;
			}
		}

		public List<PlayerCards> PlayersCards
		{
			get
			{
				return _playersCards;
			}
			set
			{
				__isset.playersCards = true;
				this._playersCards = value;
			}
		}

		public string WinMessage
		{
			get
			{
				return _winMessage;
			}
			set
			{
				__isset.winMessage = true;
				this._winMessage = value;
			}
		}

		/// <summary>
		/// players, folded on showdown
		/// </summary>
		public List<FoldedOnShowdown> FoldedOnShowdown
		{
			get
			{
				return _foldedOnShowdown;
			}
			set
			{
				__isset.foldedOnShowdown = true;
				this._foldedOnShowdown = value;
			}
		}

		/// <summary>
		/// Decodes one struct from iprot, field by field, until the stop marker. Each decoded value
		/// goes through its property, so its flag is set. Fields missing from the input keep their
		/// current values and flags, because nothing is reset first.
		/// </summary>
		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			iprot.ReadStructBegin();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				// The stop marker carries no ID, so it is tested before the switch.
				if (field.Type == Thrift.Protocol.TType.Stop) { 
					break;
				}
				// Dispatch is by numeric ID, not by name or position; IDs 2 and 3 have no case and
				// fall to default.
				switch (field.ID)
				{
					case 1:
						// A known ID arriving with an unexpected wire type is skipped rather than
						// read, which leaves the property untouched.
						if (field.Type == Thrift.Protocol.TType.I64) {
							GeneralBank = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 8:
						if (field.Type == Thrift.Protocol.TType.I16) {
							PotRakeShort = iprot.ReadI16();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 10:
						if (field.Type == Thrift.Protocol.TType.I32) {
							PotRake = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 9:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// A new list replaces any earlier one, so reading into a reused
								// instance does not append to the old winners. The count from the
								// list header bounds the loop, and each UserWin consumes its own
								// bytes through its Read.
								GeneralBankWinners = new List<UserWin>();
								Thrift.Protocol.TList _list11 = iprot.ReadListBegin();
								for (int _i12 = 0; _i12 < _list11.Count; ++_i12)
								{
									UserWin _elem13 = new UserWin();
									_elem13.Read(iprot);
									GeneralBankWinners.Add(_elem13);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.Byte) {
							ModuloSeat = iprot.ReadByte();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								SidePots = new List<SidePot>();
								Thrift.Protocol.TList _list14 = iprot.ReadListBegin();
								for (int _i15 = 0; _i15 < _list14.Count; ++_i15)
								{
									SidePot _elem16 = new SidePot();
									_elem16.Read(iprot);
									SidePots.Add(_elem16);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								PlayersCards = new List<PlayerCards>();
								Thrift.Protocol.TList _list17 = iprot.ReadListBegin();
								for (int _i18 = 0; _i18 < _list17.Count; ++_i18)
								{
									PlayerCards _elem19 = new PlayerCards();
									_elem19.Read(iprot);
									PlayersCards.Add(_elem19);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 7:
						if (field.Type == Thrift.Protocol.TType.String) {
							WinMessage = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 11:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								FoldedOnShowdown = new List<FoldedOnShowdown>();
								Thrift.Protocol.TList _list20 = iprot.ReadListBegin();
								for (int _i21 = 0; _i21 < _list20.Count; ++_i21)
								{
									FoldedOnShowdown _elem22 = new FoldedOnShowdown();
									_elem22.Read(iprot);
									FoldedOnShowdown.Add(_elem22);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Skip consumes the whole value by its wire type, nested structs and lists
					// included, so an unknown field does not throw the reader out of step with the
					// stream.
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		/// <summary>
		/// Encodes the struct to oprot in ascending ID order (1, 4, 5, 6, 7, 8, 9, 10, 11) rather
		/// than declaration order; Read does not depend on this order.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Winners");
			oprot.WriteStructBegin(struc);
			// One TField is reused for every header. Each block overwrites Name, Type and ID
			// before WriteFieldBegin, so a new block must set all three.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.generalBank) {
				field.Name = "generalBank";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(GeneralBank);
				oprot.WriteFieldEnd();
			}
			if (__isset.moduloSeat) {
				field.Name = "moduloSeat";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(ModuloSeat);
				oprot.WriteFieldEnd();
			}
			// Both checks are needed, because the flag alone would let a null list reach
			// SidePots.Count and throw.
			if (SidePots != null && __isset.sidePots) {
				field.Name = "sidePots";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				{
					// The header states element type Struct and the count before the elements, and
					// Read uses that count to size its loop. The count written here must therefore
					// match the number of elements the foreach writes.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, SidePots.Count));
					foreach (SidePot _iter23 in SidePots)
					{
						_iter23.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (PlayersCards != null && __isset.playersCards) {
				field.Name = "playersCards";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, PlayersCards.Count));
					foreach (PlayerCards _iter24 in PlayersCards)
					{
						_iter24.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (WinMessage != null && __isset.winMessage) {
				field.Name = "winMessage";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(WinMessage);
				oprot.WriteFieldEnd();
			}
			if (__isset.potRakeShort) {
				field.Name = "potRakeShort";
				field.Type = Thrift.Protocol.TType.I16;
				field.ID = 8;
				oprot.WriteFieldBegin(field);
				oprot.WriteI16(PotRakeShort);
				oprot.WriteFieldEnd();
			}
			if (GeneralBankWinners != null && __isset.generalBankWinners) {
				field.Name = "generalBankWinners";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 9;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, GeneralBankWinners.Count));
					foreach (UserWin _iter25 in GeneralBankWinners)
					{
						_iter25.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (__isset.potRake) {
				field.Name = "potRake";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 10;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PotRake);
				oprot.WriteFieldEnd();
			}
			if (FoldedOnShowdown != null && __isset.foldedOnShowdown) {
				field.Name = "foldedOnShowdown";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 11;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, FoldedOnShowdown.Count));
					foreach (FoldedOnShowdown _iter26 in FoldedOnShowdown)
					{
						_iter26.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			// The stop marker is what ends Read's loop on the receiving side; without it, the
			// reader would take the bytes that follow for another field.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Lists the flagged fields, and for references only the non-null ones, in declaration
		/// order rather than Write's ID order. With GeneralBank = 500 and PotRake = 20 set, the
		/// result is "Winners(GeneralBank: 500, PotRake: 20)".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Winners(");
			bool __first = true;
			if (__isset.generalBank) {
				// __first suppresses the separator before the first present field, so no leading
				// comma appears whichever fields are absent.
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("GeneralBank: ");
				__sb.Append(GeneralBank);
			}
			if (__isset.potRakeShort) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PotRakeShort: ");
				__sb.Append(PotRakeShort);
			}
			if (__isset.potRake) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PotRake: ");
				__sb.Append(PotRake);
			}
			if (GeneralBankWinners != null && __isset.generalBankWinners) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("GeneralBankWinners: ");
				__sb.Append(GeneralBankWinners);
			}
			if (__isset.moduloSeat) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ModuloSeat: ");
				__sb.Append(ModuloSeat);
			}
			if (SidePots != null && __isset.sidePots) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("SidePots: ");
				__sb.Append(SidePots);
			}
			if (PlayersCards != null && __isset.playersCards) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PlayersCards: ");
				__sb.Append(PlayersCards);
			}
			if (WinMessage != null && __isset.winMessage) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("WinMessage: ");
				__sb.Append(WinMessage);
			}
			if (FoldedOnShowdown != null && __isset.foldedOnShowdown) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("FoldedOnShowdown: ");
				__sb.Append(FoldedOnShowdown);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
