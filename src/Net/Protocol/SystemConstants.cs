/*
 * Holds the numeric codes and small enums of the network protocol. Request codes run from 0 to 40
 * and result codes from 73 to 285, with RESULT_OK at 200, so no request code equals any result
 * code. Every code is a const short, so its value is copied into each compiled caller, and any
 * assembly that reads it must be recompiled after a change. No two codes share a value; a switch
 * over these constants would not compile with duplicate case labels, so a new code needs a value
 * not listed here.
 */
using UnityEngine;


namespace Net.Protocol
{
    public static class SystemConstants
    {
        /// <summary>
        /// Request codes are numbered in declaration order from 0 to 40, except that 10, 11 and 12
        /// have no entry in this class.
        /// </summary>
        public const short REQUEST_CHOOSE_GAME = 0;
        public const short REQUEST_ENTER = 1;
        public const short REQUEST_TAKE_A_SEAT = 2;
        public const short REQUEST_CHAT_MESSAGE = 3;
        public const short REQUEST_PRIVATE_MESSAGE = 4;
        public const short REQUEST_MONITOR = 5;
        public const short REQUEST_MOVE = 6;
        public const short REQUEST_CREATE_CHARACTER = 7;
        public const short REQUEST_TOP_UP = 8;
        public const short REQUEST_TO_DRESS = 9;
        public const short REQUEST_LEAVE_ROOM = 13;
        public const short REQUEST_GUYS_AT_TABLE = 14;
        public const short REQUEST_INFO_FROM_CLIENT = 15;
        public const short REQUEST_TOP_LIST = 16;
        public const short REQUEST_SEND_GIFT = 17;
        public const short REQUEST_SET_POSTED = 18;
        public const short REQUEST_QUICK_GAME = 19;
        public const short REQUEST_GET_PLAYERS_ACCOUNTS = 20;
        public const short REQUEST_SOCIAL_QUEST = 21;
        public const short REQUEST_VIP = 22;
        public const short REQUEST_SET_NICKNAME = 23;
        public const short REQUEST_GET_LAST_STACK = 24;
        public const short REQUEST_ACQUIRE_QUEST_AWARD = 25;
        public const short REQUEST_TUTORIAL_HINT_USED = 26;
        public const short REQUEST_XSOLLA_PAYMENT = 27;
        public const short REQUEST_UNLOCK_EMOTION = 28;
        public const short REQUEST_PLAY_EMOTION = 29;
        public const short REQUEST_EMOTION_COOLDOWNS = 30;
        public const short REQUEST_UPDATE_PROFILE = 31;
        public const short REQUEST_BUY_EFFECT = 32;
        public const short REQUEST_CHANGE_EFFECT = 33;
        public const short REQUEST_BUY_TURBO_START = 34;
        public const short REQUEST_BUY_TICKET = 35;
        public const short REQUEST_CHANGE_EMAIL = 36;
        public const short REQUEST_INIT_CHARACTER = 37;
        public const short REQUEST_UPGRADE_ACCOUNT = 38;
        public const short REQUEST_COMPETITION = 39;
        public const short REQUEST_KEEP_ALIVE = 40;

        /// <summary>
        /// Result codes are mostly listed from high to low. The specific take-a-seat refusals use
        /// 280 to 285, above RESULT_OK, while the general RESULT_TAKEASEAT_RESTRICTED further down
        /// is 186.
        /// </summary>
        public const short RESULT_TAKEASEAT_RESTRICTED_REQUIREDSTACK = 285;
        public const short RESULT_TAKEASEAT_RESTRICTED_REGULAR = 284;
        public const short RESULT_TAKEASEAT_RESTRICTED_NEWBIE = 283;
        public const short RESULT_TAKEASEAT_RESTRICTED_BLINDMASK = 282;
        public const short RESULT_TAKEASEAT_RESTRICTED_LEVEL = 281;
        public const short RESULT_TAKEASEAT_RESTRICTED_EMAIL = 280;
        /// <summary>
        /// 200 is the only success code here. Every other result code lies either above it (205 to
        /// 285) or below it (73 to 195), so a check against RESULT_OK must test equality, not a
        /// range.
        /// </summary>
        public const short RESULT_OK = 200;
        public const short RESULT_TOO_MANY_REQUESTS = 275;
        public const short RESULT_UNKNOWN_ERROR = 270;
        public const short RESULT_RECONNECT = 265;
        public const short RESULT_DATABASE_ERROR = 260;
        public const short RESULT_OUT_OF_ORDER_REQUEST = 255;
        public const short RESULT_NOT_ENOUGH_ROOM = 250;
        public const short RESULT_INVALID_NAME_OR_PASSWORD = 245;        
        /// <summary>
        /// These three break the descending order: 241, 242 and 243 come after 245 and before 240,
        /// so the value, not the position in the list, identifies a code.
        /// </summary>
        public const short RESULT_INVALID_SIGNATURE = 241;
        public const short RESULT_INVALID_USER = 242;
        public const short RESULT_INVALID_CHARACTERS_IN_STRING = 243;
        public const short RESULT_GAME_CLUSTER_DOWN = 240;
        public const short RESULT_USER_EXISTS = 238;
        public const short RESULT_EMAIL_CONFIRMATION_DISABLED = 237;
        public const short RESULT_NOT_STANDALONE = 236;
        public const short RESULT_INVALID_SESSION_KEY = 235;
        public const short RESULT_INVALID_PROTOCOL_VERSION = 230;
        public const short RESULT_DUPLICATE_GREETING = 225;
        public const short RESULT_GREETING_TIMEOUT = 220;        
        public const short RESULT_INVALID_ROOM_NUMBER = 215;
        public const short RESULT_UPDATING_RULE_INTO_ROOM = 214;
        public const short RESULT_INVALID_TABLE = 211;
        public const short RESULT_SPECIFIED_SIMULATOR_DOWN = 210;        
        public const short RESULT_SUBSTITUTED_CONNECTION = 205;
        
        public const short RESULT_INVALID_COMMAND = 195;
        public const short RESULT_CANCEL_WITHOUT_MESSAGE = 191;
        public const short RESULT_INVALID_SEAT_NUMBER = 190;
        public const short RESULT_TAKEASEAT_RESTRICTED = 186;        
        public const short RESULT_SEAT_ALREADY_TAKEN = 185;
        public const short RESULT_NOT_ENABLED = 182;
        public const short RESULT_NOT_ENOUGH_LEVEL = 181;
        public const short RESULT_NOT_ENOUGH_DIBS = 180;
        public const short RESULT_TOO_MANY_DIBS = 175;
        public const short RESULT_NOT_ACCEPTED_DUE_TO_AUTO_FOLD = 170;
        public const short RESULT_NOT_ENTERED_TO_THE_ROOM_YET = 165;
        public const short RESULT_TOP_UP_CANNOT_AFFORD = 160;
        public const short RESULT_NOT_ENOUGH_RFP = 157;
        public const short RESULT_NOT_ENOUGH_STACK = 156;
        public const short RESULT_NOT_ENOUGH_GOLD = 155;
        public const short RESULT_NOT_ENOUGH_MONEY = 154;
        /// <summary>
        /// 150 to 153 are declared in ascending order, unlike the descending run around them. Their
        /// neighbours 154 to 157 are declared above them.
        /// </summary>
        public const short RESULT_PRICE_NOT_FOUND = 150;
        public const short RESULT_ITEM_NOT_FOUND = 151;
        public const short RESULT_ITEM_NOT_AVAILABLE = 152;
        public const short RESULT_ALREADY_BOUGHT = 153;
        public const short RESULT_CHARACTER_NOT_CREATED_YET = 120;        
        public const short RESULT_CHARACTER_NOT_INITIALAZED_YET = 119;
        public const short RESULT_AT_TABLE_WAITING_END_OF_ROUND = 102;
        public const short RESULT_ALREADY_INTO_THIS_ROOM = 101;
        public const short RESULT_ALREADY_AT_THE_TABLE = 100;
        public const short RESULT_NOT_WORKING_DISCONNECTION = 96;
        public const short RESULT_SWITCH_TO_NORMAL_PROCEDURE = 95;
        public const short RESULT_NOT_CORRECT_FIRSTNAME = 86;
        public const short RESULT_NOT_CORRECT_LASTNAME = 85;
        public const short RESULT_NOT_CORRECT_PHONE = 84;
        public const short RESULT_NOT_CORRECT_EMAIL = 83;
        public const short RESULT_NOT_CORRECT_ADDRESS = 82;
        public const short RESULT_NOT_CORRECT_FORM = 81;
        public const short RESULT_NEED_USER_FORM = 80;
        public const short RESULT_CANT_FORTUNE_GIFT = 79;
        public const short RESULT_CANT_DAILY_BONUS = 78;
        public const short RESULT_GENDER_MISMATCH = 77;
        public const short RESULT_COMPETITION_NOT_AVAILABLE = 76;
        public const short RESULT_ALREADY_JOINED_COMPETITION = 75;
        public const short RESULT_NOT_ENOUGH_TICKETS = 74;
        /// <summary>
        /// 73 is the lowest result code. A new code below it would still stay above the highest
        /// request code, 40.
        /// </summary>
        public const short RESULT_CANT_ADS_BONUS = 73;
    }

    /// <summary>
    /// Both values are explicit, so reordering the members would not change the numbers stored or
    /// compared.
    /// </summary>
    public enum UpdateType
    {
        CHANGED = 0,
        REMOVED = 1
    }

    /// <summary>
    /// Chip is 0, so it is also what an unassigned TopType field holds.
    /// </summary>
    public enum TopType
    {
        Chip = 0,
        Gold = 1,
    }

    /// <summary>
    /// Numbering starts at 1, so default(VipType), an unassigned field or a cast of 0 gives a value
    /// with no named member.
    /// </summary>
    public enum VipType
    {
        One = 1,
        Two = 2,
        Three = 3,
    }

    /// <summary>
    /// None is 0, so an unassigned UserParamType field reads as None.
    /// </summary>
    public enum UserParamType 
    {
        None = 0,
        FirstName = 1,
        LastName = 2,
        Address = 3,
        Email = 4,
        Phone = 5
    }

    /// <summary>
    /// Numbering starts at 1, so, as with VipType, the default value 0 matches no named ticket.
    /// </summary>
    public enum TicketId
    {
        EmailChangeReward = 1,
        UpgradeAccountReward = 2,
        Competition = 3,
    }
}
