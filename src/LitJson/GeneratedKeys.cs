/*
 * Declares shared definitions for a JSON library and for a card-game protocol: enums, delegate
 * signatures, one interface and string constants. None of it contains executable logic. The
 * LitJson types set out token kinds, value kinds, converter shapes and the contract for a JSON
 * value object. The Net.Protocol types give names to numeric codes and string keys. Enums whose
 * members are powers of two can be OR-ed into one int, while the other enums hold a single code at
 * a time.
 */
using System;
namespace LitJson {
	internal enum Condition : int {
		InArray = 0,
		InObject = 1,
		NotAProperty = 2,
		Property = 3,
		Value = 4,
	}
	/// <summary>
	/// This form takes Object, so converters for unrelated types can share one delegate type; the
	/// generic ExporterFunc&lt;T&gt; below is the strongly typed public form.
	/// </summary>
	internal delegate void ExporterFunc(Object obj, JsonWriter writer);
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
	/// <summary>
	/// Inherits both IList and IOrderedDictionary, so one implementing object can be reached by
	/// index or by key. The Get/Set pairs read or replace a scalar value, and GetJsonType and
	/// SetJsonType cover the kind as a JsonType value.
	/// </summary>
	public interface IJsonWrapper : System.Collections.IList, System.Collections.Specialized.IOrderedDictionary, System.Collections.IEnumerable, System.Collections.ICollection, System.Collections.IDictionary {
		Boolean IsArray { get; }
		Boolean IsBoolean { get; }
		Boolean IsDouble { get; }
		Boolean IsInt { get; }
		Boolean IsLong { get; }
		Boolean IsObject { get; }
		Boolean IsString { get; }
		Boolean GetBoolean();
		Double GetDouble();
		Int32 GetInt();
		JsonType GetJsonType();
		Int64 GetLong();
		String GetString();
		void SetBoolean(Boolean val);
		void SetDouble(Double val);
		void SetInt(Int32 val);
		void SetJsonType(JsonType type);
		void SetLong(Int64 val);
		void SetString(String val);
		String ToJson();
		void ToJson(JsonWriter writer);
	}
	/// <summary>
	/// Mirrors ExporterFunc: an Object-based internal shape alongside a generic public one that
	/// maps a TJson input to a TValue.
	/// </summary>
	internal delegate Object ImporterFunc(Object input);
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
	/// <summary>
	/// None is 0, so a JsonToken that has not been assigned reads as None.
	/// </summary>
	public enum JsonToken : int {
		None = 0,
		ObjectStart = 1,
		PropertyName = 2,
		ObjectEnd = 3,
		ArrayStart = 4,
		ArrayEnd = 5,
		Int = 6,
		Long = 7,
		Double = 8,
		String = 9,
		Boolean = 10,
		Null = 11,
	}
	public enum JsonType : int {
		None = 0,
		Object = 1,
		Array = 2,
		String = 3,
		Int = 4,
		Long = 5,
		Double = 6,
		Boolean = 7,
	}
	/// <summary>
	/// Every value is 65536 or higher, above the largest char value of 65535, so these codes can
	/// share an int with character codes without overlap.
	/// </summary>
	internal enum ParserToken : int {
		None = 65536,
		Number = 65537,
		True = 65538,
		False = 65539,
		Null = 65540,
		CharSeq = 65541,
		Char = 65542,
		Text = 65543,
		Object = 65544,
		ObjectPrime = 65545,
		Pair = 65546,
		PairRest = 65547,
		Array = 65548,
		ArrayPrime = 65549,
		Value = 65550,
		ValueRest = 65551,
		String = 65552,
		End = 65553,
		Epsilon = 65554,
	}
	/// <summary>
	/// Info is stored as the common base type MemberInfo; IsField and Type sit beside it as
	/// separate fields.
	/// </summary>
	internal struct PropertyMetadata {
		public System.Reflection.MemberInfo Info;
		public Boolean IsField;
		public Type Type;
	}
	/// <summary>
	/// A parameterless delegate that yields an IJsonWrapper, letting the caller decide which
	/// implementation is produced.
	/// </summary>
	public delegate IJsonWrapper WrapperFactory();
}
namespace Net.Protocol {
	public enum AchievementType : int {
		NEW_ACHIEVEMENT = 2,
	}
	public enum AppType : int {
		IOS = 1,
		Android = 2,
	}
	/// <summary>
	/// Flags combine bitwise, for example Fold | WaitBB gives 2 + 8 = 10.
	/// </summary>
	public enum AtTableFlags : int {
		None = 0,
		InSession = 1,
		Fold = 2,
		NewPlayer = 4,
		WaitBB = 8,
		Timeout = 16,
	}
	public enum BanType : int {
		None = 0,
		Login = 1,
		TakeASeat = 2,
		Chat = 4,
		NotInitialized = 8,
		Guest = 16,
	}
	public enum BuffReplacementStrategy : int {
		any = 1,
		lower = 2,
		stack = 3,
		add = 4,
		multiply = 5,
		none = 6,
	}
	/// <summary>
	/// Values 1–9 and 101–103 are two separate numeric ranges within one enum.
	/// </summary>
	public enum BuffType : int {
		buff_vip = 1,
		buff_chatcolor = 2,
		buff_chips = 3,
		buff_gold = 4,
		buff_xp = 5,
		buff_rfp = 6,
		buff_wheel = 7,
		buff_dailychips = 8,
		buff_dailygold = 9,
		buff_on_takeaseat = 101,
		buff_on_levelup = 102,
		buff_on_sitting = 103,
	}
	public enum ChatGroup : int {
		SYSTEM = 1,
		ACTIONS = 2,
		RESULTS = 3,
		ROUNDS = 4,
		MAINPLAYER = 5,
		PLAYER = 6,
		SPECTATOR = 7,
		VIPPLAYER = 8,
	}
	public enum ChatType : int {
		PUBLIC = 1,
		PRIVATE = 2,
		CROUPIER = 3,
		EXPRESS = 4,
		MESSAGE = 5,
		NOTIFICATION = 6,
		DAILY_BONUS = 7,
		NEW_ACHIEVEMENT = 8,
		SYSTEM = 9,
	}
	public enum EmailConfirmationResult : int {
		Confirmed = 0,
		Changed = 1,
		Delivered = 2,
		Dropped = 3,
		Bounced = 4,
		MarkedAsSpam = 5,
		InternalError = 6,
	}
	public enum GameCurrency : int {
		Chip = 1,
		Gold = 2,
		Rfp = 3,
	}
	/// <summary>
	/// After Preflop = 0 the values double (1, 2, 4, 8), unlike the consecutive codes in
	/// GameVariety below.
	/// </summary>
	public enum GameRound : int {
		Preflop = 0,
		Flop = 1,
		Turn = 2,
		River = 4,
		Showdown = 8,
	}
	public enum GameType : int {
		TexasHoldem = 1,
	}
	public enum GameVariety : int {
		NoLimit = 1,
		FixedLimit = 2,
		PotLimit = 3,
	}
	/// <summary>
	/// The bits combine, so a value of 6 means GOLD_GIFT and CHIPS_GIFT together.
	/// </summary>
	public enum GiftFlags : int {
		None = 0,
		RFP_GIFT = 1,
		GOLD_GIFT = 2,
		CHIPS_GIFT = 4,
	}
	/// <summary>
	/// The highest member is 4194304 (2^22), so every combination still fits in an int. For
	/// example, TCamera | TShop gives 262145.
	/// </summary>
	public enum Hint : int {
		None = 0,
		TCamera = 1,
		TDillerChat = 2,
		TFullScreen = 4,
		TIncreaceStack = 8,
		TPlayersChat = 16,
		ActionBetRaiseAutoCheckCall = 32,
		ActionCheckCall = 64,
		ActionFoldAutoFold = 128,
		AutoCheckFold = 256,
		CardsFlop = 512,
		CardsHand = 1024,
		CardsRiver = 2048,
		CardsTurn = 4096,
		TBuyGold = 8192,
		TLobby = 16384,
		TLookShop = 32768,
		TProfile = 65536,
		TSettings = 131072,
		TShop = 262144,
		TWheelFortune = 524288,
		TGoldTable = 1048576,
		TBonus = 2097152,
		THowToSit = 4194304,
	}
	/// <summary>
	/// Each request or acquire action has its own bit, so one value can carry several actions at
	/// once.
	/// </summary>
	public enum InfoFromClientFlags : int {
		None = 0,
		DontShowWelcomeMessage = 1,
		ShowWelcomeMessage = 2,
		CanGetFortuneGift = 4,
		RequestFortuneGift = 8,
		CanGetDailyBonus = 16,
		RequestDailyBonus = 32,
		AcquireFortuneGift = 64,
		RequestReceivedGifts = 128,
		AcquireReceivedGifts = 256,
		CompleteSocialQuest = 512,
		WalletClosedNoAction = 1024,
		EmailConfirmation = 2048,
		RequestSocialQuestStatus = 4096,
		CanGetAdsBonus = 8192,
		AcquireAdsBonus = 16384,
		AcquireAdsBonusX2 = 32768,
	}
	public enum Language : int {
		Undefined = 0,
		Russian = 1,
		English = 2,
		German = 3,
		French = 4,
	}
	/// <summary>
	/// Because these are const strings, C# copies their values into every assembly that references
	/// them, and those assemblies must be rebuilt when a value changes.
	/// </summary>
	public static class LoginConstants {
		public const String LobbyRoom = "lobby";
		public const String UserVarLoginType = "loginType";
		public const String UserVarExternalUserId = "externalUserId";
		public const String UserVarUserId = "userId";
		public const String UserVarSession = "session";
		public const String UserVarMinimalStack = "minStack";
		public const String UserVarLanguage = "lang";
	}
	public enum LoginPhase : int {
		None = 0,
		Connected = 1,
		Dispatching = 2,
		Session = 3,
		CreateChar = 4,
		LoggedIn = 5,
	}
	/// <summary>
	/// None is 1000 rather than 0, so default(LoginType) is VK and not None.
	/// </summary>
	public enum LoginType : int {
		VK = 0,
		OK = 1,
		RG = 2,
		MM = 3,
		FB = 4,
		EMAIL = 5,
		None = 1000,
	}
	/// <summary>
	/// Apart from AWAIT = 0, each action is a distinct power of two up to TIMEOUT = 262144 (2^18).
	/// </summary>
	public enum MoveAction : int {
		AWAIT = 0,
		ENTER = 1,
		LEAVE = 2,
		READY = 4,
		BET = 8,
		CALL = 16,
		RAISE = 32,
		CHECK = 64,
		FOLD = 128,
		BET_CALL = 256,
		BET_RAISE = 512,
		SET_STACK = 1024,
		RETURN_WIN = 2048,
		SMALL_BLIND = 4096,
		BIG_BLIND = 8192,
		WAIT_BB = 16384,
		ORDER_ADD_STACK = 32768,
		READY_TURN = 65536,
		SHOW_MY_CARDS = 131072,
		TIMEOUT = 262144,
	}
	/// <summary>
	/// A bit mask of components, whereas OrderType below holds one plain code per order.
	/// </summary>
	public enum OrderComponents : int {
		Chips = 1,
		Gold = 2,
		Rfp = 4,
		Level = 8,
		Vip = 16,
		Items = 32,
		Emotions = 64,
		Effects = 128,
		Buffs = 256,
		Blinds = 512,
		Tickets = 1024,
	}
	public enum OrderType : int {
		TurboStart = 1,
		WheelOfFortune = 2,
		BuyCurrency = 3,
		CurrencyExcahnge = 4,
		Items = 5,
		Emotions = 6,
		Effect = 7,
		BuyVip = 8,
		ConfirmEmail = 9,
		BuyBlind = 10,
		BuyBuff = 11,
		Buy = 12,
		XSolla = 13,
		Admin = 14,
		Reward = 15,
		GiftSent = 16,
		GiftAccepted = 17,
		DailyBonus = 18,
		WinCompetition = 19,
		CardCombinationReward = 20,
		AdsBonus = 21,
	}
	/// <summary>
	/// This numbering does not match GameCurrency: here Gold is 1 and Rfp is 2, while GameCurrency
	/// uses 2 and 3. Casting the int from one enum to the other therefore changes the meaning.
	/// </summary>
	public enum PaymentMethod : int {
		Chips = 0,
		Gold = 1,
		Rfp = 2,
		External = 3,
	}
	public enum PlayerAchievementPostedType : int {
		Achievement = 1,
		Level = 2,
		Invite = 3,
	}
	/// <summary>
	/// I_WANT_TO_WAIT_FOR_BB and ENTER_TIMEOUT share the value 1, and the two zero-valued constants
	/// likewise match, so the raw number alone does not say which one was meant.
	/// </summary>
	public static class PlayerConstants {
		public const String VAR_SEAT_NUM = "seatNum";
		public const Int64 I_WANT_TO_WAIT_FOR_BB = 1;
		public const Int64 I_DONT_WANT_TO_WAIT_FOR_BB = 0;
		public const Int64 ENTER_TIMEOUT = 1;
		public const Int64 LEAVE_TIMEOUT = 0;
	}
	public enum PlayerFlags : int {
		None = 0,
		Seat = 1,
		GameState = 2,
		Account = 4,
		Friend = 8,
		WinnerState = 16,
		TopList = 32,
		ShortSeat = 64,
		Spectator = 128,
	}
	public enum PlayerRestrictions : int {
		None = 0,
		CanTakeASeat = 1,
	}
	public enum PurchaseOption : int {
		CHIPS_FOR_GOLD = 0,
		CHIPS_FOR_FREE = 1,
	}
	public enum RealCurrency : int {
		Vk = 1,
		Ok = 2,
		Rg = 3,
		Mm = 4,
		Sr = 5,
		Sd = 6,
		Se = 7,
		Fr = 8,
		Fd = 9,
		Fe = 10,
		An = 11,
		Io = 12,
	}
	/// <summary>
	/// Named codes start at 3 after None = 0, so the values 1 and 2 have no member here.
	/// </summary>
	public enum ResultParamType : int {
		None = 0,
		FortuneGiftId = 3,
		FortuneGiftHoursLeft = 4,
		DailyBonusDaysInGame = 5,
		FortuneGiftSecondsLeft = 6,
		DailyBonusSecondsLeft = 7,
		ChipsForInvites = 8,
		LastStack = 9,
		LastStackTimer = 10,
		MoveAction = 11,
		XsollaToken = 12,
		XsollaSandbox = 13,
		EmailConfirmed = 14,
		SocialQuestStatus = 15,
		AdsBonusId = 16,
		AdsBonusSecondsLeft = 17,
	}
	public static class RoomConstants {
		public const String GameRoomGroup = "default";
		public const String RoomVarType = "type";
		public const String RoomVarVariety = "variety";
		public const String RoomVarEntrance = "entrance";
		public const String RoomVarRuleId = "ruleId";
		public const String RoomVarTemplateId = "templateId";
		public const String RoomVarTableId = "tableId";
		public const String RoomVarGameId = "gameId";
	}
	public enum SocialQuestStepType : int {
		AddToLinks = 1,
		JoinGroup = 2,
		InviteFriend = 3,
		SharePic = 4,
		AcquireReward = 5,
	}
}
