/*
 * Carries nine scalar values, one of them the UpdateType enum, between a Thrift protocol and C#
 * properties. Each property setter raises the matching flag in __isset, and that flag decides
 * whether Write puts the field on the wire and whether ToString prints it. Read walks the incoming
 * fields by ID, checks each wire type and assigns through the setters, so only fields actually
 * received become flagged. Write sends the flagged fields in ID order 1 to 9 and closes with the
 * stop marker that Read relies on to end its loop.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class TableInfo : Thrift.Protocol.TBase
	{
		private int _tableId;

		private UpdateType _updateType;

		private int _ruleId;

		private int _templateId;

		private int _language;

		private long _averageBank;

		private bool _confirmedOnly;

		private int _levelAllowed;

		private int _playerCount;

		/// <summary>
		/// The flags are public and mutable: clearing one by hand drops that field from Write and
		/// ToString even though its stored value is kept.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool tableId;
			public bool updateType;
			public bool ruleId;
			public bool templateId;
			public bool language;
			public bool averageBank;
			public bool confirmedOnly;
			public bool levelAllowed;
			public bool playerCount;
		}

		/// <summary>
		/// All flags start false, so a new instance writes no fields until properties are assigned.
		/// </summary>
		public TableInfo() {
		}

		public int TableId
		{
			get
			{
				return _tableId;
			}
			// The flag is raised even when the value equals the default 0, so TableId = 0 is still
			// written.
			set
			{
				__isset.tableId = true;
				this._tableId = value;
			}
		}

		public UpdateType UpdateType
		{
			get
			{
				return _updateType;
			}
			set
			{
				__isset.updateType = true;
				this._updateType = value;
			}
		}

		public int RuleId
		{
			get
			{
				return _ruleId;
			}
			set
			{
				__isset.ruleId = true;
				this._ruleId = value;
			}
		}

		public int TemplateId
		{
			get
			{
				return _templateId;
			}
			set
			{
				__isset.templateId = true;
				this._templateId = value;
			}
		}

		public int Language
		{
			get
			{
				return _language;
			}
			set
			{
				__isset.language = true;
				this._language = value;
			}
		}

		public long AverageBank
		{
			get
			{
				return _averageBank;
			}
			set
			{
				__isset.averageBank = true;
				this._averageBank = value;
			}
		}

		public bool ConfirmedOnly
		{
			get
			{
				return _confirmedOnly;
			}
			set
			{
				__isset.confirmedOnly = true;
				this._confirmedOnly = value;
			}
		}

		public int LevelAllowed
		{
			get
			{
				return _levelAllowed;
			}
			set
			{
				__isset.levelAllowed = true;
				this._levelAllowed = value;
			}
		}

		public int PlayerCount
		{
			get
			{
				return _playerCount;
			}
			set
			{
				__isset.playerCount = true;
				this._playerCount = value;
			}
		}

		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			iprot.ReadStructBegin();
			// Loops until a Stop field arrives. A field with an unknown ID or an unexpected wire
			// type is skipped, and its property and flag are left untouched, so extra fields from
			// the sender do not break reading.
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
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32) {
							// The int is cast straight to UpdateType with no range check. A number
							// outside the enum's named values is kept as it is, and Write sends it
							// back unchanged.
							UpdateType = (UpdateType)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.I32) {
							RuleId = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.I32) {
							TemplateId = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == Thrift.Protocol.TType.I32) {
							Language = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						// AverageBank is the only 64-bit field here. A value sent as I32 fails
						// this test and is skipped rather than widened.
						if (field.Type == Thrift.Protocol.TType.I64) {
							AverageBank = iprot.ReadI64();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 7:
						if (field.Type == Thrift.Protocol.TType.Bool) {
							ConfirmedOnly = iprot.ReadBool();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 8:
						if (field.Type == Thrift.Protocol.TType.I32) {
							LevelAllowed = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 9:
						if (field.Type == Thrift.Protocol.TType.I32) {
							PlayerCount = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				// ReadFieldEnd follows every field, whether it was read or skipped, so the next
				// ReadFieldBegin starts at a field boundary.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TableInfo");
			oprot.WriteStructBegin(struc);
			// One TField is reused for every field. Its Name, Type and ID are overwritten before
			// each WriteFieldBegin, so these assignments must stay ahead of that call.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Value-type fields need only the flag test, since they cannot be null.
			if (__isset.tableId) {
				field.Name = "tableId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(TableId);
				oprot.WriteFieldEnd();
			}
			if (__isset.updateType) {
				field.Name = "updateType";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				// The enum is written as its underlying int, mirroring the cast in Read.
				oprot.WriteI32((int)UpdateType);
				oprot.WriteFieldEnd();
			}
			if (__isset.ruleId) {
				field.Name = "ruleId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(RuleId);
				oprot.WriteFieldEnd();
			}
			if (__isset.templateId) {
				field.Name = "templateId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(TemplateId);
				oprot.WriteFieldEnd();
			}
			if (__isset.language) {
				field.Name = "language";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Language);
				oprot.WriteFieldEnd();
			}
			if (__isset.averageBank) {
				field.Name = "averageBank";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(AverageBank);
				oprot.WriteFieldEnd();
			}
			if (__isset.confirmedOnly) {
				field.Name = "confirmedOnly";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(ConfirmedOnly);
				oprot.WriteFieldEnd();
			}
			if (__isset.levelAllowed) {
				field.Name = "levelAllowed";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 8;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(LevelAllowed);
				oprot.WriteFieldEnd();
			}
			if (__isset.playerCount) {
				field.Name = "playerCount";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 9;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PlayerCount);
				oprot.WriteFieldEnd();
			}
			// The stop marker ends the struct; without it, Read on the receiving side would keep
			// reading fields past this struct.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("TableInfo(");
			// __first decides where separators go. With only TableId = 5 and PlayerCount = 3 set,
			// the result is "TableInfo(TableId: 5, PlayerCount: 3)".
			bool __first = true;
			if (__isset.tableId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("TableId: ");
				__sb.Append(TableId);
			}
			if (__isset.updateType) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("UpdateType: ");
				// Appending the enum uses its ToString, so a named value prints by name and an
				// unnamed number prints as digits.
				__sb.Append(UpdateType);
			}
			if (__isset.ruleId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RuleId: ");
				__sb.Append(RuleId);
			}
			if (__isset.templateId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("TemplateId: ");
				__sb.Append(TemplateId);
			}
			if (__isset.language) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Language: ");
				__sb.Append(Language);
			}
			if (__isset.averageBank) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("AverageBank: ");
				__sb.Append(AverageBank);
			}
			if (__isset.confirmedOnly) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ConfirmedOnly: ");
				// The bool prints as True or False.
				__sb.Append(ConfirmedOnly);
			}
			if (__isset.levelAllowed) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("LevelAllowed: ");
				__sb.Append(LevelAllowed);
			}
			if (__isset.playerCount) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PlayerCount: ");
				__sb.Append(PlayerCount);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
