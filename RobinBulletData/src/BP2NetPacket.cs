using System;
using System.IO;

/// <summary>
/// The live connection's packets: each is a 4-byte total length, a 2-byte id (CPacketIDs) and the
/// payload, little-endian, strings as BinaryWriter writes them. Holds the received bytes until a
/// whole packet is there, and the handlers BP2NetClient calls for the notices.
/// </summary>
public class BP2NetPacket
{
    public const int HEADER_SIZE = 6;

    public delegate void delegateNotice();
    public delegate void delegateMoveServer(ulong otherKey, string serverIp, ushort port);
    public delegate void delegateBattleOK(ulong friendIdx, string sno, byte answer);
    public delegate void delegateBattleRequest(BP2NetClient.RequestBattle request);
    public delegate void delegateLoadingData(byte bombCnt, ushort hpgauge, ushort mapIdx, byte playerPos, byte mapDifficulty, byte mapFlip, uint mbossHP, byte[] itemInfo);
    public delegate void delegateNumber(uint number);
    public delegate void delegateBossHP(int bossHP);
    public delegate void delegateStageEnd(uint bossHP, uint bossHP1, uint bossHP2);
    public delegate void delegatePlayResult(bool win, uint otherScore, int[] otherAmber, uint otherGold);

    public delegateNotice onQuickMatched;
    public delegateMoveServer onNTMoveServerQuickMatching;
    public delegateBattleOK onNTBattleOK;
    /// <summary>
    /// A friend's battle request arrived and is waiting for ResBattle.
    /// </summary>
    public delegateBattleRequest onNTBattleRequest;
    public delegateNotice onNTFriendInviteCancel;
    public delegateLoadingData onLoadingData;
    /// <summary>
    /// The health of the boss of the battle after a player's damage; below 0 it is killed.
    /// </summary>
    public delegateBossHP onBossHP;
    /// <summary>
    /// The health of the next boss of the battle, its first phase's damage and its last phase's health.
    /// </summary>
    public delegateStageEnd onStageEnd;
    /// <summary>
    /// The battle is decided: the opponent's score, amber and the gold its play gives.
    /// </summary>
    public delegatePlayResult onPlayResult;
    public delegateNumber onError;
    /// <summary>
    /// Called with the id of every packet received, after the handlers of that packet.
    /// </summary>
    public delegateNumber onParsed;

    private readonly BP2NetAsyncSocket.CPacketBuffer m_buffer = new BP2NetAsyncSocket.CPacketBuffer();
    private int m_pendingSize = -1;
    private ushort m_pendingId;

    /// <summary>
    /// Called from the socket's thread with the bytes received.
    /// </summary>
    public void Put(byte[] data, ulong size)
    {
        lock (m_buffer)
        {
            m_buffer.PutData(data, size);
        }
    }

    /// <summary>
    /// Takes the next whole packet; false while its bytes have not all arrived.
    /// </summary>
    public bool Next(out ushort id, out byte[] payload)
    {
        id = 0;
        payload = null;
        lock (m_buffer)
        {
            if (m_pendingSize < 0)
            {
                byte[] header = new byte[HEADER_SIZE];
                if (!m_buffer.GetData(header, HEADER_SIZE))
                {
                    return false;
                }
                m_pendingSize = BitConverter.ToInt32(header, 0) - HEADER_SIZE;
                m_pendingId = BitConverter.ToUInt16(header, 4);
            }
            payload = new byte[m_pendingSize];
            if (m_pendingSize > 0 && !m_buffer.GetData(payload, m_pendingSize))
            {
                return false;
            }
            id = m_pendingId;
            m_pendingSize = -1;
            return true;
        }
    }

    public static byte[] Make(ushort id, Action<BinaryWriter> write)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(0);
        writer.Write(id);
        if (write != null)
        {
            write(writer);
        }
        writer.Seek(0, SeekOrigin.Begin);
        writer.Write((int)stream.Length);
        return stream.ToArray();
    }

    public static string getErrorString(uint errorno)
    {
        return Enum.IsDefined(typeof(CPacketIDs.ERROR), errorno) ? ((CPacketIDs.ERROR)errorno).ToString() : errorno.ToString();
    }
}
