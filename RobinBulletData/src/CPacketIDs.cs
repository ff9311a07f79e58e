/// <summary>
/// Ids of the live connection's packets (BP2NetPacket framing). QP_ packets go to the server, AN_
/// packets answer them and NT_ packets are notices the server sends on its own.
/// </summary>
public class CPacketIDs
{
    /// <summary>
    /// Item types of a reward, as the server sends them in itemTypeList.
    /// </summary>
    public enum PikoItem : ushort
    {
        GOODS = 1,
        JEWEL = 2,
        LARVA = 3,
        ITEM = 8,
        GOLD_KEY = 13,
        SILVER_KEY = 14,
        SPECIAL_MATCH = 15,
        ITEM_PACK = 99
    }

    /// <summary>
    /// Error numbers of NT_ERROR.
    /// </summary>
    public enum ERROR : uint
    {
        ERR_LOGIN = 0x40001,
        ERR_NOT_LOGGED_IN = 0x40002,
        ERR_BATTLE_END = 0x40005,
        ERR_FRIEND_OFFLINE = 0x40006,
        ERR_BATTLE_CANCEL = 0x40008,
        ERR_NOT_ENOUGH_ITEM = 0x40012
    }

    public const ushort QP_LOGIN = 0x0101;
    public const ushort AN_LOGIN = 0x0102;
    public const ushort QP_PLAY_STATE = 0x0103;
    public const ushort NT_ERROR = 0x0104;
    public const ushort QP_BATTLE_REQ = 0x0501;
    public const ushort NT_BATTLE_REQ = 0x0502;
    public const ushort QP_BATTLE_RES = 0x0503;
    public const ushort NT_BATTLE_OK = 0x0504;
    public const ushort QP_BATTLE_CANCEL = 0x0505;
    public const ushort QP_FRIEND_ENTER = 0x0507;
    public const ushort QP_FRIEND_CANCEL = 0x0508;
    public const ushort NT_FRIEND_INVITE_CANCEL = 0x0509;
    public const ushort QP_FRIEND_STATE = 0x0510;
    public const ushort AN_FRIEND_STATE = 0x064D;
    public const ushort QP_PLAY_START = 0x0601;
    public const ushort NT_LOADING_DATA = 0x0602;
    public const ushort QP_BOSS_HP = 0x0603;
    public const ushort NT_BOSS_HP = 0x0604;
    public const ushort QP_SKILL_END = 0x0605;
    public const ushort QP_STAGE_END = 0x0607;
    public const ushort NT_STAGE_END = 0x0608;
    public const ushort QP_PLAY_END = 0x0609;
    public const ushort NT_PLAY_RESULT = 0x060A;
    public const ushort QP_MATCHING_TREG = 0x0801;
    public const ushort NT_MATCHED = 0x0802;
    public const ushort QP_MATCHING_CANCEL = 0x0803;
    public const ushort NT_MOVE_SERVER = 0x0804;
}
