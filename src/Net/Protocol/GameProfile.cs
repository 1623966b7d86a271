/*
 * Defines three Thrift structs: a player profile and two single-field structs that carry a table
 * id and a player id. Each property setter raises a matching flag in the class's public Isset
 * struct. Write emits only the flagged fields, in ascending field-id order, and ToString prints
 * only those same fields. Read loops over incoming field headers and dispatches on id and wire
 * type. Matches are stored through the properties so the flags follow; anything else is skipped.
 * GameProfile hands each element of its buff list to the Buff type's own Read and Write.
 */
namespace Net.Protocol {
  /// <summary>
  /// Wire ids start at 3 and jump from 15 to 18, so incoming ids 1, 2, 16, 17 and anything above 29
  /// land in Read's default branch and are skipped.
  /// </summary>
  [System.Serializable]
  public class GameProfile : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
  {
    /**
     *  Player level
     */
    private short _level;
    /**
     *  For progress bar (what was an amount of experience at current room entrance, server sends it with updateGameProfile message if there was a levelup)
     */
    private long _currentXP;
    /**
     *  For progress bar (bottom border of current level)
     */
    private long _fromXP;
    /**
     *  For progress bar (top border of current level)
     */
    private long _toXP;
    /**
     *  Descriptive stats
     */
    private long _maxWinChips;
    /// <summary>
    /// This field, MaxWinGold and MaxBetGold go on the wire as I64 fields 8, 9 and 10. MaxWinChips
    /// is field 7.
    /// </summary>
    private long _maxBetChips;
    private long _maxWinGold;
    private long _maxBetGold;
    /**
     *  Descriptive stats
     */
    private int _gameswonChips;
    /// <summary>
    /// The four game counters are 32-bit and travel as I32 fields 11 to 14, in declaration order.
    /// </summary>
    private int _gameswonGold;
    private int _gamesTotalPlayedChips;
    private int _gamesTotalPlayedGold;
    /// <summary>
    /// An sbyte holds only -128..127; it is read and written with the Thrift Byte type as field 15.
    /// </summary>
    private sbyte _gameswonRateChips;
    /**
     *  Just for items in shop
     */
    private double _rfPointsTotalDouble;
    /// <summary>
    /// This field and the other double travel as Double fields 18 and 19. The long pair
    /// RfPointsTotal and RfPointsFriends uses fields 25 and 26 with its own flags, so setting one
    /// pair never changes or sends the other.
    /// </summary>
    private double _rfPointsFriendsDouble;
    /**
     *  Xp boosts
     */
    private short _dailyBonusXP;
    /// <summary>
    /// Both XP boosts are 16-bit and travel as I16 fields 20 and 21.
    /// </summary>
    private short _hoursBonusXP;
    /// <summary>
    /// Both leaderboard places are 64-bit and travel as I64 fields 22 and 23.
    /// </summary>
    private long _placeInTopByChips;
    private long _placeInTopByGold;
    /// <summary>
    /// Declared after the place fields, just as its wire id 24 follows them, rather than next to
    /// its chips counterpart at id 15.
    /// </summary>
    private sbyte _gameswonRateGold;
    /**
     *  Just for items in shop
     */
    private long _rfPointsTotal;
    private long _rfPointsFriends;
    /// <summary>
    /// Both expiration values are plain 64-bit numbers, I64 fields 27 and 28. No unit or epoch is
    /// applied in this class.
    /// </summary>
    private long _vipExpirationTime;
    private long _banExpirationTime;
    /// <summary>
    /// Stays null until the Buffs setter runs or Read meets field 29. Write and ToString skip it
    /// when null, even if its flag is true.
    /// </summary>
    private System.Collections.Generic.List<Net.Protocol.Buff> _buffs;

    /// <summary>
    /// A field is sent only when its flag is true, so assigning 0 through a property still sends
    /// it, while never assigning leaves it out. Read never clears flags, so reading a second
    /// message into the same instance keeps flags set by the first. Clearing a flag by hand drops
    /// that field from Write and ToString without touching the stored value.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Like every property in this file, the setter raises the flag before storing. Writing the
    /// private field directly would change the value without marking it for Write.
    /// </summary>
    public short Level
    {
      get {
        return _level;
      }
      set {
        __isset.level = true;
        _level = value;
      }
    }

    /// <summary>
    /// Field id 4 in Read and Write; setting it marks it for sending just as Level does.
    /// </summary>
    public long CurrentXP
    {
      get {
        return _currentXP;
      }
      set {
        __isset.currentXP = true;
        _currentXP = value;
      }
    }

    /// <summary>
    /// Lower bound of the progress range, I64 field 5. No check ties it to ToXP or CurrentXP.
    /// </summary>
    public long FromXP
    {
      get {
        return _fromXP;
      }
      set {
        __isset.fromXP = true;
        _fromXP = value;
      }
    }

    /// <summary>
    /// Upper bound of the progress range, I64 field 6. Nothing in this class keeps it above FromXP.
    /// </summary>
    public long ToXP
    {
      get {
        return _toXP;
      }
      set {
        __isset.toXP = true;
        _toXP = value;
      }
    }

    public long MaxWinChips
    {
      get {
        return _maxWinChips;
      }
      set {
        __isset.maxWinChips = true;
        _maxWinChips = value;
      }
    }

    public long MaxBetChips
    {
      get {
        return _maxBetChips;
      }
      set {
        __isset.maxBetChips = true;
        _maxBetChips = value;
      }
    }

    public long MaxWinGold
    {
      get {
        return _maxWinGold;
      }
      set {
        __isset.maxWinGold = true;
        _maxWinGold = value;
      }
    }

    public long MaxBetGold
    {
      get {
        return _maxBetGold;
      }
      set {
        __isset.maxBetGold = true;
        _maxBetGold = value;
      }
    }

    public int GameswonChips
    {
      get {
        return _gameswonChips;
      }
      set {
        __isset.gameswonChips = true;
        _gameswonChips = value;
      }
    }

    public int GameswonGold
    {
      get {
        return _gameswonGold;
      }
      set {
        __isset.gameswonGold = true;
        _gameswonGold = value;
      }
    }

    public int GamesTotalPlayedChips
    {
      get {
        return _gamesTotalPlayedChips;
      }
      set {
        __isset.gamesTotalPlayedChips = true;
        _gamesTotalPlayedChips = value;
      }
    }

    public int GamesTotalPlayedGold
    {
      get {
        return _gamesTotalPlayedGold;
      }
      set {
        __isset.gamesTotalPlayedGold = true;
        _gamesTotalPlayedGold = value;
      }
    }

    /// <summary>
    /// Holds whatever signed byte arrives; no range beyond sbyte's own is enforced.
    /// </summary>
    public sbyte GameswonRateChips
    {
      get {
        return _gameswonRateChips;
      }
      set {
        __isset.gameswonRateChips = true;
        _gameswonRateChips = value;
      }
    }

    /// <summary>
    /// Flag rfPointsTotalDouble is separate from rfPointsTotal, so the two values can be sent,
    /// omitted or differ independently.
    /// </summary>
    public double RfPointsTotalDouble
    {
      get {
        return _rfPointsTotalDouble;
      }
      set {
        __isset.rfPointsTotalDouble = true;
        _rfPointsTotalDouble = value;
      }
    }

    public double RfPointsFriendsDouble
    {
      get {
        return _rfPointsFriendsDouble;
      }
      set {
        __isset.rfPointsFriendsDouble = true;
        _rfPointsFriendsDouble = value;
      }
    }

    public short DailyBonusXP
    {
      get {
        return _dailyBonusXP;
      }
      set {
        __isset.dailyBonusXP = true;
        _dailyBonusXP = value;
      }
    }

    public short HoursBonusXP
    {
      get {
        return _hoursBonusXP;
      }
      set {
        __isset.hoursBonusXP = true;
        _hoursBonusXP = value;
      }
    }

    public long PlaceInTopByChips
    {
      get {
        return _placeInTopByChips;
      }
      set {
        __isset.placeInTopByChips = true;
        _placeInTopByChips = value;
      }
    }

    public long PlaceInTopByGold
    {
      get {
        return _placeInTopByGold;
      }
      set {
        __isset.placeInTopByGold = true;
        _placeInTopByGold = value;
      }
    }

    public sbyte GameswonRateGold
    {
      get {
        return _gameswonRateGold;
      }
      set {
        __isset.gameswonRateGold = true;
        _gameswonRateGold = value;
      }
    }

    public long RfPointsTotal
    {
      get {
        return _rfPointsTotal;
      }
      set {
        __isset.rfPointsTotal = true;
        _rfPointsTotal = value;
      }
    }

    public long RfPointsFriends
    {
      get {
        return _rfPointsFriends;
      }
      set {
        __isset.rfPointsFriends = true;
        _rfPointsFriends = value;
      }
    }

    /// <summary>
    /// The setter accepts any long, including 0 or negatives, and marks it for sending.
    /// </summary>
    public long VipExpirationTime
    {
      get {
        return _vipExpirationTime;
      }
      set {
        __isset.vipExpirationTime = true;
        _vipExpirationTime = value;
      }
    }

    public long BanExpirationTime
    {
      get {
        return _banExpirationTime;
      }
      set {
        __isset.banExpirationTime = true;
        _banExpirationTime = value;
      }
    }

    /// <summary>
    /// Assigning null still raises the flag, but Write and ToString both test for null first, so a
    /// null list is treated as absent.
    /// </summary>
    public System.Collections.Generic.List<Net.Protocol.Buff> Buffs
    {
      get {
        return _buffs;
      }
      set {
        __isset.buffs = true;
        _buffs = value;
      }
    }

    /// <summary>
    /// Being a struct, every flag starts false on a new instance, and copying __isset copies the
    /// flags rather than sharing them.
    /// </summary>
    [System.Serializable]
    public struct Isset {
      public bool level;
      public bool currentXP;
      public bool fromXP;
      public bool toXP;
      public bool maxWinChips;
      public bool maxBetChips;
      public bool maxWinGold;
      public bool maxBetGold;
      public bool gameswonChips;
      public bool gameswonGold;
      public bool gamesTotalPlayedChips;
      public bool gamesTotalPlayedGold;
      public bool gameswonRateChips;
      public bool rfPointsTotalDouble;
      public bool rfPointsFriendsDouble;
      public bool dailyBonusXP;
      public bool hoursBonusXP;
      public bool placeInTopByChips;
      public bool placeInTopByGold;
      public bool gameswonRateGold;
      public bool rfPointsTotal;
      public bool rfPointsFriends;
      public bool vipExpirationTime;
      public bool banExpirationTime;
      public bool buffs;
    }

    /// <summary>
    /// Leaves every value at its type default and every flag false, so writing a fresh instance
    /// yields only the stop marker.
    /// </summary>
    public GameProfile() {
    }

    /// <summary>
    /// Reads field headers until the Stop type appears. A known id is stored only when its wire
    /// type matches the expected one; otherwise the value is skipped and the property and its flag
    /// stay as they were. For example, id 3 arriving as I32 instead of I16 is skipped, leaving
    /// Level untouched. A repeated id overwrites the earlier value.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        // A Stop header carries no value, so the loop exits before ReadFieldEnd and closes the
        // struct with ReadStructEnd.
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 3:
            if (field.Type == Thrift.Protocol.TType.I16) {
              Level = iprot.ReadI16();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.I64) {
              CurrentXP = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == Thrift.Protocol.TType.I64) {
              FromXP = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == Thrift.Protocol.TType.I64) {
              ToXP = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == Thrift.Protocol.TType.I64) {
              MaxWinChips = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == Thrift.Protocol.TType.I64) {
              MaxBetChips = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == Thrift.Protocol.TType.I64) {
              MaxWinGold = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == Thrift.Protocol.TType.I64) {
              MaxBetGold = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == Thrift.Protocol.TType.I32) {
              GameswonChips = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == Thrift.Protocol.TType.I32) {
              GameswonGold = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == Thrift.Protocol.TType.I32) {
              GamesTotalPlayedChips = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == Thrift.Protocol.TType.I32) {
              GamesTotalPlayedGold = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == Thrift.Protocol.TType.Byte) {
              // ReadByte yields an sbyte here, matching the property type, so no cast is needed.
              GameswonRateChips = iprot.ReadByte();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == Thrift.Protocol.TType.Double) {
              RfPointsTotalDouble = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == Thrift.Protocol.TType.Double) {
              RfPointsFriendsDouble = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == Thrift.Protocol.TType.I16) {
              DailyBonusXP = iprot.ReadI16();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == Thrift.Protocol.TType.I16) {
              HoursBonusXP = iprot.ReadI16();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == Thrift.Protocol.TType.I64) {
              PlaceInTopByChips = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == Thrift.Protocol.TType.I64) {
              PlaceInTopByGold = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == Thrift.Protocol.TType.Byte) {
              GameswonRateGold = iprot.ReadByte();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == Thrift.Protocol.TType.I64) {
              RfPointsTotal = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == Thrift.Protocol.TType.I64) {
              RfPointsFriends = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == Thrift.Protocol.TType.I64) {
              VipExpirationTime = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 28:
            if (field.Type == Thrift.Protocol.TType.I64) {
              BanExpirationTime = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // A new list replaces any earlier Buffs each time field 29 arrives, so the last
                // list wins and there is no merging. The loop runs for the count in the list
                // header and does not check the header's element type before reading each entry as
                // a Buff struct.
                Buffs = new System.Collections.Generic.List<Net.Protocol.Buff>();
                Thrift.Protocol.TList _list12 = iprot.ReadListBegin();
                for( int _i13 = 0; _i13 < _list12.Count; ++_i13)
                {
                  // Each element gets a fresh Buff that fills itself from the protocol. A failure
                  // there propagates out of this Read with Buffs partly filled.
                  Net.Protocol.Buff _elem14 = new Net.Protocol.Buff();
                  _elem14.Read(iprot);
                  Buffs.Add(_elem14);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown ids are consumed by type, so fields added by a newer sender pass through
          // without breaking the read.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Runs after every non-stop field, including skipped ones, so each ReadFieldBegin is
        // paired with an end.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// One TField object is reused for all fields, with its name, type and id overwritten before
    /// each WriteFieldBegin. Fields go out in ascending id order, 3 through 29, and end with a stop
    /// marker. For example, an instance with only Level = 5 writes field 3 as I16 5, then the stop
    /// marker.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GameProfile");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // The flag, not the value, decides inclusion, so a level explicitly set to 0 is written
      // while an unset level is omitted.
      if (__isset.level) {
        field.Name = "level";
        field.Type = Thrift.Protocol.TType.I16;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(Level);
        oprot.WriteFieldEnd();
      }
      if (__isset.currentXP) {
        field.Name = "currentXP";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(CurrentXP);
        oprot.WriteFieldEnd();
      }
      if (__isset.fromXP) {
        field.Name = "fromXP";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(FromXP);
        oprot.WriteFieldEnd();
      }
      if (__isset.toXP) {
        field.Name = "toXP";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(ToXP);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxWinChips) {
        field.Name = "maxWinChips";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MaxWinChips);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxBetChips) {
        field.Name = "maxBetChips";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MaxBetChips);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxWinGold) {
        field.Name = "maxWinGold";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MaxWinGold);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxBetGold) {
        field.Name = "maxBetGold";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MaxBetGold);
        oprot.WriteFieldEnd();
      }
      if (__isset.gameswonChips) {
        field.Name = "gameswonChips";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GameswonChips);
        oprot.WriteFieldEnd();
      }
      if (__isset.gameswonGold) {
        field.Name = "gameswonGold";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GameswonGold);
        oprot.WriteFieldEnd();
      }
      if (__isset.gamesTotalPlayedChips) {
        field.Name = "gamesTotalPlayedChips";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GamesTotalPlayedChips);
        oprot.WriteFieldEnd();
      }
      if (__isset.gamesTotalPlayedGold) {
        field.Name = "gamesTotalPlayedGold";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GamesTotalPlayedGold);
        oprot.WriteFieldEnd();
      }
      if (__isset.gameswonRateChips) {
        field.Name = "gameswonRateChips";
        field.Type = Thrift.Protocol.TType.Byte;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(GameswonRateChips);
        oprot.WriteFieldEnd();
      }
      if (__isset.rfPointsTotalDouble) {
        field.Name = "rfPointsTotalDouble";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(RfPointsTotalDouble);
        oprot.WriteFieldEnd();
      }
      if (__isset.rfPointsFriendsDouble) {
        field.Name = "rfPointsFriendsDouble";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(RfPointsFriendsDouble);
        oprot.WriteFieldEnd();
      }
      if (__isset.dailyBonusXP) {
        field.Name = "dailyBonusXP";
        field.Type = Thrift.Protocol.TType.I16;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(DailyBonusXP);
        oprot.WriteFieldEnd();
      }
      if (__isset.hoursBonusXP) {
        field.Name = "hoursBonusXP";
        field.Type = Thrift.Protocol.TType.I16;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(HoursBonusXP);
        oprot.WriteFieldEnd();
      }
      if (__isset.placeInTopByChips) {
        field.Name = "placeInTopByChips";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlaceInTopByChips);
        oprot.WriteFieldEnd();
      }
      if (__isset.placeInTopByGold) {
        field.Name = "placeInTopByGold";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlaceInTopByGold);
        oprot.WriteFieldEnd();
      }
      if (__isset.gameswonRateGold) {
        field.Name = "gameswonRateGold";
        field.Type = Thrift.Protocol.TType.Byte;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(GameswonRateGold);
        oprot.WriteFieldEnd();
      }
      if (__isset.rfPointsTotal) {
        field.Name = "rfPointsTotal";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(RfPointsTotal);
        oprot.WriteFieldEnd();
      }
      if (__isset.rfPointsFriends) {
        field.Name = "rfPointsFriends";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(RfPointsFriends);
        oprot.WriteFieldEnd();
      }
      if (__isset.vipExpirationTime) {
        field.Name = "vipExpirationTime";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(VipExpirationTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.banExpirationTime) {
        field.Name = "banExpirationTime";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(BanExpirationTime);
        oprot.WriteFieldEnd();
      }
      // Both conditions must hold; a set flag with a null list writes nothing for id 29.
      if (Buffs != null && __isset.buffs) {
        field.Name = "buffs";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        {
          // The header declares Struct elements and the current count, and each Buff then
          // serializes itself. The list must not change between reading Count and finishing the
          // loop.
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Buffs.Count));
          foreach (Net.Protocol.Buff _iter15 in Buffs)
          {
            _iter15.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Read's loop depends on this marker to know the struct has ended.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Builds "GameProfile(" plus each set field as "Name: value", with __first suppressing the
    /// comma before the first one. For example, Level 5 and CurrentXP 100 give "GameProfile(Level:
    /// 5, CurrentXP: 100)", and an instance with nothing set gives "GameProfile()".
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("GameProfile(");
      bool __first = true;
      if (__isset.level) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Level: ");
        __sb.Append(Level);
      }
      if (__isset.currentXP) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CurrentXP: ");
        __sb.Append(CurrentXP);
      }
      if (__isset.fromXP) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FromXP: ");
        __sb.Append(FromXP);
      }
      if (__isset.toXP) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ToXP: ");
        __sb.Append(ToXP);
      }
      if (__isset.maxWinChips) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MaxWinChips: ");
        __sb.Append(MaxWinChips);
      }
      if (__isset.maxBetChips) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MaxBetChips: ");
        __sb.Append(MaxBetChips);
      }
      if (__isset.maxWinGold) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MaxWinGold: ");
        __sb.Append(MaxWinGold);
      }
      if (__isset.maxBetGold) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MaxBetGold: ");
        __sb.Append(MaxBetGold);
      }
      if (__isset.gameswonChips) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GameswonChips: ");
        __sb.Append(GameswonChips);
      }
      if (__isset.gameswonGold) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GameswonGold: ");
        __sb.Append(GameswonGold);
      }
      if (__isset.gamesTotalPlayedChips) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GamesTotalPlayedChips: ");
        __sb.Append(GamesTotalPlayedChips);
      }
      if (__isset.gamesTotalPlayedGold) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GamesTotalPlayedGold: ");
        __sb.Append(GamesTotalPlayedGold);
      }
      if (__isset.gameswonRateChips) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GameswonRateChips: ");
        // Appends the signed byte as its decimal number, so -1 prints as -1.
        __sb.Append(GameswonRateChips);
      }
      if (__isset.rfPointsTotalDouble) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RfPointsTotalDouble: ");
        // StringBuilder formats the double with the current culture, so the decimal separator can
        // differ between machines.
        __sb.Append(RfPointsTotalDouble);
      }
      if (__isset.rfPointsFriendsDouble) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RfPointsFriendsDouble: ");
        __sb.Append(RfPointsFriendsDouble);
      }
      if (__isset.dailyBonusXP) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DailyBonusXP: ");
        __sb.Append(DailyBonusXP);
      }
      if (__isset.hoursBonusXP) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HoursBonusXP: ");
        __sb.Append(HoursBonusXP);
      }
      if (__isset.placeInTopByChips) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlaceInTopByChips: ");
        __sb.Append(PlaceInTopByChips);
      }
      if (__isset.placeInTopByGold) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlaceInTopByGold: ");
        __sb.Append(PlaceInTopByGold);
      }
      if (__isset.gameswonRateGold) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GameswonRateGold: ");
        __sb.Append(GameswonRateGold);
      }
      if (__isset.rfPointsTotal) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RfPointsTotal: ");
        __sb.Append(RfPointsTotal);
      }
      if (__isset.rfPointsFriends) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RfPointsFriends: ");
        __sb.Append(RfPointsFriends);
      }
      if (__isset.vipExpirationTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("VipExpirationTime: ");
        __sb.Append(VipExpirationTime);
      }
      if (__isset.banExpirationTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BanExpirationTime: ");
        __sb.Append(BanExpirationTime);
      }
      if (Buffs != null && __isset.buffs) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Buffs: ");
        // Appending the list calls List's own ToString, which yields the collection's type name
        // rather than the buff contents.
        __sb.Append(Buffs);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
  /// <summary>
  /// Carries a single table id as I32 field 1, following the same flag-gated read and write scheme
  /// as GameProfile.
  /// </summary>
  [System.Serializable]
  public class GetLastStack : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
  {
    /// <summary>
    /// Zero until set; the tableId flag, not this value, decides whether it is written.
    /// </summary>
    private int _tableId;

    public Isset __isset;

    public int TableId
    {
      get {
        return _tableId;
      }
      // Raising the flag here is what makes Write include the id, so 0 set explicitly is still
      // sent.
      set {
        __isset.tableId = true;
        _tableId = value;
      }
    }

    [System.Serializable]
    public struct Isset {
      public bool tableId;
    }

    public GetLastStack() {
    }

    /// <summary>
    /// Only id 1 of type I32 is stored; any other id, or id 1 with another type, is skipped until
    /// the stop marker.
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
            if (field.Type == Thrift.Protocol.TType.I32) {
              TableId = iprot.ReadI32();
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

    /// <summary>
    /// Writes field 1 only when flagged, so an unset instance serializes as an empty struct with
    /// just the stop marker.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetLastStack");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.tableId) {
        field.Name = "tableId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TableId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Gives "GetLastStack(TableId: 7)" when the id 7 was set and "GetLastStack()" otherwise.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastStack(");
      bool __first = true;
      if (__isset.tableId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TableId: ");
        __sb.Append(TableId);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
  /// <summary>
  /// Carries a single 64-bit id as I64 field 1, following the same flag-gated scheme as the other
  /// two classes.
  /// </summary>
  [System.Serializable]
  public class GetPlayer : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
  {
    private long _id;

    public Isset __isset;

    public long Id
    {
      get {
        return _id;
      }
      // The setter raises the id flag before storing, so any assigned id, including 0, is sent.
      set {
        __isset.id = true;
        _id = value;
      }
    }

    [System.Serializable]
    public struct Isset {
      public bool id;
    }

    public GetPlayer() {
    }

    /// <summary>
    /// Accepts id 1 only with type I64. A 32-bit value under the same id is skipped rather than
    /// widened, leaving Id and its flag unchanged.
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
              Id = iprot.ReadI64();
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

    /// <summary>
    /// Emits field 1 as I64 only when the flag is set, then the stop marker that Read's loop waits
    /// for.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetPlayer");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Id);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Gives "GetPlayer(Id: 42)" when 42 was set and "GetPlayer()" when nothing was.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPlayer(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
