/*
 * Gathers one player's identity, name, nested profile, money, body and social data, an achievement
 * list and table placement numbers into one object that travels over a Thrift protocol stream.
 * Nested values are themselves TBase objects: Read builds a fresh instance for each and hands it
 * the same protocol so it consumes its own sub-struct, and Write calls each one's Write in turn.
 * Setters raise presence flags in __isset, Write emits present and non-null fields in ID order 1
 * to 12 followed by a Stop marker, and ToString mirrors Write's selection.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class Player : Thrift.Protocol.TBase
	{
		private UserId _userId;

		private string _name;

		private GameProfile _gameProfile;

		private Money _money;

		private Body _body;

		private SocialProfile _socialProfile;

		private List<PlayerAchievement> _achievements;

		private int _tableId;

		private sbyte _seat;

		private int _tableFlags;

		private int _competitionTickets;

		private int _abtest;

		/// <summary>
		/// Twelve flags, one per property, set by the setters. For the six reference-typed fields
		/// and the list, the flag alone is not enough: Write and ToString also require a non-null
		/// value.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool userId;
			public bool name;
			public bool gameProfile;
			public bool money;
			public bool body;
			public bool socialProfile;
			public bool achievements;
			public bool tableId;
			public bool seat;
			public bool tableFlags;
			public bool competitionTickets;
			public bool abtest;
		}

		public Player() {
		}

		public UserId UserId
		{
			get
			{
				return _userId;
			}
			// Assigning null still raises the flag; Write then leaves the field out because of its
			// non-null check.
			set
			{
				__isset.userId = true;
				this._userId = value;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				__isset.name = true;
				this._name = value;
			}
		}

		public GameProfile GameProfile
		{
			get
			{
				return _gameProfile;
			}
			set
			{
				__isset.gameProfile = true;
				this._gameProfile = value;
			}
		}

		public Money Money
		{
			get
			{
				return _money;
			}
			set
			{
				__isset.money = true;
				this._money = value;
			}
		}

		public Body Body
		{
			get
			{
				return _body;
			}
			set
			{
				__isset.body = true;
				this._body = value;
			}
		}

		public SocialProfile SocialProfile
		{
			get
			{
				return _socialProfile;
			}
			set
			{
				__isset.socialProfile = true;
				this._socialProfile = value;
			}
		}

		public List<PlayerAchievement> Achievements
		{
			get
			{
				return _achievements;
			}
			// The setter stores the caller's list itself, so later changes to that list show up in
			// what Write sends.
			set
			{
				__isset.achievements = true;
				this._achievements = value;
			}
		}

		public int TableId
		{
			get
			{
				return _tableId;
			}
			set
			{
				__isset.tableId = true;
				this._tableId = value;
			}
		}

		public sbyte Seat
		{
			get
			{
				return _seat;
			}
			set
			{
				__isset.seat = true;
				this._seat = value;
			}
		}

		/// <summary>
		/// Read and written as an opaque 32-bit value; this class gives it no further meaning.
		/// </summary>
		public int TableFlags
		{
			get
			{
				return _tableFlags;
			}
			set
			{
				__isset.tableFlags = true;
				this._tableFlags = value;
			}
		}

		public int CompetitionTickets
		{
			get
			{
				return _competitionTickets;
			}
			set
			{
				__isset.competitionTickets = true;
				this._competitionTickets = value;
			}
		}

		public int Abtest
		{
			get
			{
				return _abtest;
			}
			set
			{
				__isset.abtest = true;
				this._abtest = value;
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
						if (field.Type == Thrift.Protocol.TType.Struct) {
							// Replaces any earlier UserId with a new object instead of merging
							// into it.
							UserId = new UserId();
							// The nested Read runs on the object just assigned, so it is filled in
							// place after the flag is already set.
							UserId.Read(iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.String) {
							Name = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.Struct) {
							GameProfile = new GameProfile();
							GameProfile.Read(iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.Struct) {
							Money = new Money();
							// Money.Read consumes the nested struct up to its own Stop marker,
							// leaving the stream at this field's end for ReadFieldEnd.
							Money.Read(iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == Thrift.Protocol.TType.Struct) {
							Body = new Body();
							Body.Read(iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						if (field.Type == Thrift.Protocol.TType.Struct) {
							SocialProfile = new SocialProfile();
							SocialProfile.Read(iprot);
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 7:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// A new list replaces the old one on every read, so achievements
								// from a previous message are not kept.
								Achievements = new List<PlayerAchievement>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								// Reads exactly the count announced by ReadListBegin, one
								// PlayerAchievement per element; a count of 0 leaves an empty but
								// non-null list.
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									PlayerAchievement _elem3 = new PlayerAchievement();
									_elem3.Read(iprot);
									Achievements.Add(_elem3);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 8:
						if (field.Type == Thrift.Protocol.TType.I32) {
							TableId = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 9:
						if (field.Type == Thrift.Protocol.TType.Byte) {
							// Seat arrives as a signed byte, limiting it to -128 through 127.
							Seat = iprot.ReadByte();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 10:
						if (field.Type == Thrift.Protocol.TType.I32) {
							TableFlags = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 11:
						if (field.Type == Thrift.Protocol.TType.I32) {
							CompetitionTickets = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 12:
						if (field.Type == Thrift.Protocol.TType.I32) {
							Abtest = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					default: 
						// Skip consumes the whole value of the unknown field, nested structs and
						// lists included, so the loop stays aligned on the next field header.
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		/// <summary>
		/// Read dispatches on ID, so it does not depend on the order fields are written in here.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Player");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (UserId != null && __isset.userId) {
				field.Name = "userId";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				UserId.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Name != null && __isset.name) {
				field.Name = "name";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Name);
				oprot.WriteFieldEnd();
			}
			if (GameProfile != null && __isset.gameProfile) {
				field.Name = "gameProfile";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				GameProfile.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Money != null && __isset.money) {
				field.Name = "money";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				Money.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Body != null && __isset.body) {
				field.Name = "body";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				Body.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (SocialProfile != null && __isset.socialProfile) {
				field.Name = "socialProfile";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				SocialProfile.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// A non-null but empty list is still written, as a header with count 0.
			if (Achievements != null && __isset.achievements) {
				field.Name = "achievements";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				{
					// The header carries element type Struct and Achievements.Count; Read's
					// counted loop uses that count to know how many PlayerAchievement structs
					// follow.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Achievements.Count));
					foreach (PlayerAchievement _iter4 in Achievements)
					{
						_iter4.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			// From here on all fields are value types, so only presence flags are checked; a
			// TableId of 0 that was assigned is still sent.
			if (__isset.tableId) {
				field.Name = "tableId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 8;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(TableId);
				oprot.WriteFieldEnd();
			}
			if (__isset.seat) {
				field.Name = "seat";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 9;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(Seat);
				oprot.WriteFieldEnd();
			}
			if (__isset.tableFlags) {
				field.Name = "tableFlags";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 10;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(TableFlags);
				oprot.WriteFieldEnd();
			}
			if (__isset.competitionTickets) {
				field.Name = "competitionTickets";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 11;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(CompetitionTickets);
				oprot.WriteFieldEnd();
			}
			if (__isset.abtest) {
				field.Name = "abtest";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 12;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Abtest);
				oprot.WriteFieldEnd();
			}
			// The Stop marker ends the struct; without it Read's loop would run on into the bytes
			// of whatever follows.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Nested objects are appended through their own ToString. Example: only Name = "x" and
		/// TableId = 3 set gives "Player(Name: x, TableId: 3)".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Player(");
			bool __first = true;
			if (UserId != null && __isset.userId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("UserId: ");
				__sb.Append(UserId);
			}
			if (Name != null && __isset.name) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Name: ");
				__sb.Append(Name);
			}
			if (GameProfile != null && __isset.gameProfile) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("GameProfile: ");
				__sb.Append(GameProfile);
			}
			if (Money != null && __isset.money) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Money: ");
				__sb.Append(Money);
			}
			if (Body != null && __isset.body) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Body: ");
				__sb.Append(Body);
			}
			if (SocialProfile != null && __isset.socialProfile) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("SocialProfile: ");
				__sb.Append(SocialProfile);
			}
			if (Achievements != null && __isset.achievements) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Achievements: ");
				// StringBuilder.Append(object) uses List<T>.ToString, which gives the list's type
				// name rather than its elements.
				__sb.Append(Achievements);
			}
			if (__isset.tableId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("TableId: ");
				__sb.Append(TableId);
			}
			if (__isset.seat) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Seat: ");
				__sb.Append(Seat);
			}
			if (__isset.tableFlags) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("TableFlags: ");
				__sb.Append(TableFlags);
			}
			if (__isset.competitionTickets) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("CompetitionTickets: ");
				__sb.Append(CompetitionTickets);
			}
			if (__isset.abtest) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Abtest: ");
				__sb.Append(Abtest);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
