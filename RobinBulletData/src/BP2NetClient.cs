/*
 * Keeps one TCP connection to the game server, sends requests built by BP2NetPacket.Make, and
 * buffers received bytes in pktManager. Update drains whole packets on the main thread, decodes
 * each payload by id in Handle, and calls the matching delegate on pktManager. m_connected is
 * written in the socket's callbacks and read in Update. A server move runs in order: set
 * m_quickMatchedServerIp/Port/OtherKey and m_ReconnectToOtherUserServer; Update reconnects with
 * m_moving set, so no automatic login; onMovedServerQuickMatching fires; then
 * SendLoginForMovedServerQuickMatching logs in with the other key.
 */
using System;
using System.IO;
using System.Net;
using UniPlug;
using UnityEngine;

/// <summary>
/// The live connection to the game server for matching and battles: a TCP connection
/// (BP2NetAsyncSocket.TCPManager) carrying BP2NetPacket packets. It logs in by itself once
/// connected; received packets are handled on the main thread, in Update, through pktManager.
/// </summary>
public class BP2NetClient : MonoBehaviour
{
    /// <summary>
    /// A friend's request for a battle with this player, open until closeTime (UTC).
    /// </summary>
    public class RequestBattle
    {
        public ulong friendIdx;
        public BP2NetFriends.Friend friend;
        public DateTime closeTime;
    }

    private static BP2NetClient _instance;
    public static BP2NetClient Instance
    {
        get
        {
            // Unity's bool conversion on Object treats a destroyed component as missing, so a
            // destroyed instance is looked up or created again.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(BP2NetClient)) as BP2NetClient;
                if (!_instance)
                {
                    _instance = new GameObject("BP2NetClient").AddComponent<BP2NetClient>();
                    // Called on the component, this keeps its GameObject alive across scene loads.
                    DontDestroyOnLoad(_instance);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Holds both the receive buffer and the handler delegates, so callers subscribe to its
    /// delegates rather than to this class.
    /// </summary>
    public BP2NetPacket pktManager = new BP2NetPacket();
    /// <summary>
    /// While set, a friend's battle request is refused at once.
    /// </summary>
    public bool m_autoDeny;
    /// <summary>
    /// Assigned only by ResBattle with answer 1; the parameterless Invited and ReqInviteCancel read
    /// its friendIdx.
    /// </summary>
    public RequestBattle m_allowdFriendBattleInfo;
    /// <summary>
    /// 1 once the login on the live server succeeded; m_loginCB is called then.
    /// </summary>
    public int m_bAutoLoginComplete;
    public Action m_loginCB;
    public Action onMovedServerQuickMatching;
    public ulong m_quickMatchedOtherKey;
    public string m_quickMatchedServerIp;
    public ushort m_quickMatchedServerPort;
    /// <summary>
    /// Set to move to m_quickMatchedServerIp/Port; onMovedServerQuickMatching is called once
    /// connected there, and SendLoginForMovedServerQuickMatching then logs in.
    /// </summary>
    public bool m_ReconnectToOtherUserServer;

    private BP2NetAsyncSocket.TCPManager m_tcp;
    private ulong m_userIdx;
    private string m_token;
    private bool m_singlePlay;
    /// <summary>
    /// Volatile because the OnConnect and OnError callbacks write it while Update reads it.
    /// </summary>
    private volatile bool m_connected;
    /// <summary>
    /// True from the start of a server move until Update sees the new connection; while set,
    /// OnConnect skips the automatic login.
    /// </summary>
    private bool m_moving;

    /// <summary>
    /// Connects to the live server as this user; the login is sent as soon as the connection is
    /// made, unless the connection is the move to another server.
    /// </summary>
    public void Connect(string ip, int port, ulong userIdx, string token)
    {
        // The previous socket is terminated and the connected and login flags are cleared before
        // the new attempt, so a move drops the old server first.
        Close();
        m_userIdx = userIdx;
        m_token = token;
        BP2NetAsyncSocket.TCPManager tcp = new BP2NetAsyncSocket.TCPManager();
        // Bytes are only buffered here; parsing waits for Update, so every handler runs on the
        // main thread.
        tcp.OnReceive += (sender, e) => pktManager.Put(e.ReceiveData, e.ReceiveBytes);
        tcp.OnConnect += (sender, e) =>
        {
            m_connected = true;
            // During a move the login is left to SendLoginForMovedServerQuickMatching, which sends
            // m_quickMatchedOtherKey instead of 0.
            if (!m_moving)
            {
                SendLogin(0);
            }
        };
        // Only clears the flag; nothing here reconnects.
        tcp.OnError += (sender, e) => m_connected = false;
        m_tcp = tcp;
        // IPAddress.Parse accepts only an address literal and throws FormatException for anything
        // else, such as a host name; m_tcp is already assigned by then.
        tcp.connectEx(IPAddress.Parse(ip), port);
    }

    public void Close()
    {
        if (m_tcp != null)
        {
            m_tcp.CloseForTerminate();
            m_tcp = null;
        }
        m_connected = false;
        // A login must be completed again after any reconnect.
        m_bAutoLoginComplete = 0;
    }

    private void OnDestroy()
    {
        Close();
    }

    private void Send(ushort id, Action<BinaryWriter> write = null)
    {
        // Sends made before Connect or after Close are dropped without notice.
        if (m_tcp != null)
        {
            m_tcp.Send(BP2NetPacket.Make(id, write));
        }
    }

    private void SendLogin(ulong otherKey)
    {
        // Payload: 8-byte user index, the token as a length-prefixed string (null sent as empty),
        // then the 8-byte other key.
        Send(CPacketIDs.QP_LOGIN, writer =>
        {
            writer.Write(m_userIdx);
            writer.Write(m_token ?? string.Empty);
            writer.Write(otherKey);
        });
    }

    private void Update()
    {
        // First step of a move; m_moving keeps it from restarting on later frames.
        if (m_ReconnectToOtherUserServer && !m_moving)
        {
            m_moving = true;
            // Connect calls Close, which clears m_connected, so the check below cannot pass on the
            // old connection.
            Connect(m_quickMatchedServerIp, m_quickMatchedServerPort, m_userIdx, m_token);
        }
        // Second step, usually on a later frame once OnConnect has fired.
        if (m_moving && m_connected)
        {
            m_moving = false;
            m_ReconnectToOtherUserServer = false;
            if (onMovedServerQuickMatching != null)
            {
                onMovedServerQuickMatching();
            }
        }
        ushort id;
        byte[] payload;
        // Drains every complete packet this frame; a partly received packet stays pending inside
        // Next until its bytes arrive.
        while (pktManager.Next(out id, out payload))
        {
            // Each payload gets its own reader, and Handle reads fields in a fixed order that must
            // match what the server writes.
            Handle(id, new BinaryReader(new MemoryStream(payload)));
            // Runs after the specific handler, also for ids that Handle ignores.
            if (pktManager.onParsed != null)
            {
                pktManager.onParsed(id);
            }
        }
    }

    private void Handle(ushort id, BinaryReader reader)
    {
        // Unknown ids fall through without reading; since each payload is separate, later packets
        // stay aligned.
        switch (id)
        {
            case CPacketIDs.AN_LOGIN:
                // 0 means success; any other value is an error code passed to Error.
                uint result = reader.ReadUInt32();
                if (result != 0)
                {
                    Error(result);
                    break;
                }
                // Close resets this to 0.
                m_bAutoLoginComplete = 1;
                if (m_loginCB != null)
                {
                    m_loginCB();
                }
                break;
            case CPacketIDs.NT_ERROR:
                Error(reader.ReadUInt32());
                break;
            case CPacketIDs.NT_BATTLE_REQ:
                OnBattleRequest(reader);
                break;
            case CPacketIDs.NT_BATTLE_OK:
                ulong friendIdx = reader.ReadUInt64();
                string sno = reader.ReadString();
                byte answer = reader.ReadByte();
                if (pktManager.onNTBattleOK != null)
                {
                    pktManager.onNTBattleOK(friendIdx, sno, answer);
                }
                break;
            case CPacketIDs.NT_FRIEND_INVITE_CANCEL:
                if (pktManager.onNTFriendInviteCancel != null)
                {
                    pktManager.onNTFriendInviteCancel();
                }
                break;
            case CPacketIDs.AN_FRIEND_STATE:
                // A UInt16 count, then pairs of an 8-byte friend index and a 2-byte state; pairs
                // for unknown friends are still read so the position stays right.
                for (int count = reader.ReadUInt16(); count > 0; count--)
                {
                    BP2NetFriends.Friend friend = BP2NetFriends.Instance.findFriend(reader.ReadUInt64());
                    ushort state = reader.ReadUInt16();
                    if (friend != null)
                    {
                        friend.connectingState = state;
                    }
                }
                break;
            case CPacketIDs.NT_MATCHED:
                OnMatched(reader);
                break;
            case CPacketIDs.NT_LOADING_DATA:
                // Fixed field order ending with itemInfo, whose byte length comes first as a
                // UInt16.
                byte bombCnt = reader.ReadByte();
                ushort hpgauge = reader.ReadUInt16();
                ushort mapIdx = reader.ReadUInt16();
                byte playerPos = reader.ReadByte();
                byte mapDifficulty = reader.ReadByte();
                byte mapFlip = reader.ReadByte();
                uint mbossHP = reader.ReadUInt32();
                byte[] itemInfo = reader.ReadBytes(reader.ReadUInt16());
                if (pktManager.onLoadingData != null)
                {
                    pktManager.onLoadingData(bombCnt, hpgauge, mapIdx, playerPos, mapDifficulty, mapFlip, mbossHP, itemInfo);
                }
                break;
            case CPacketIDs.NT_BOSS_HP:
                int bossHP = reader.ReadInt32();
                if (pktManager.onBossHP != null)
                {
                    pktManager.onBossHP(bossHP);
                }
                break;
            case CPacketIDs.NT_STAGE_END:
                uint nextBossHP = reader.ReadUInt32();
                uint bossHP1 = reader.ReadUInt32();
                uint bossHP2 = reader.ReadUInt32();
                if (pktManager.onStageEnd != null)
                {
                    pktManager.onStageEnd(nextBossHP, bossHP1, bossHP2);
                }
                break;
            case CPacketIDs.NT_PLAY_RESULT:
                bool win = reader.ReadBoolean();
                uint otherScore = reader.ReadUInt32();
                // Exactly four Int32 amber values are read.
                int[] otherAmber = new int[4];
                for (int i = 0; i < otherAmber.Length; i++)
                {
                    otherAmber[i] = reader.ReadInt32();
                }
                uint otherGold = reader.ReadUInt32();
                if (pktManager.onPlayResult != null)
                {
                    pktManager.onPlayResult(win, otherScore, otherAmber, otherGold);
                }
                break;
            case CPacketIDs.NT_MOVE_SERVER:
                ulong otherKey = reader.ReadUInt64();
                string serverIp = reader.ReadString();
                ushort port = reader.ReadUInt16();
                if (pktManager.onNTMoveServerQuickMatching != null)
                {
                    pktManager.onNTMoveServerQuickMatching(otherKey, serverIp, port);
                }
                break;
        }
    }

    private void Error(uint errorno)
    {
        // getErrorString gives the ERROR enum name when defined, otherwise the number, e.g. an
        // undefined 77 logs "error 77".
        CUniPlug.DebugLog("error " + BP2NetPacket.getErrorString(errorno));
        if (pktManager.onError != null)
        {
            pktManager.onError(errorno);
        }
    }

    /// <summary>
    /// A request is refused at once while m_autoDeny is set or during a single play; otherwise it
    /// waits for ResBattle.
    /// </summary>
    private void OnBattleRequest(BinaryReader reader)
    {
        RequestBattle request = new RequestBattle();
        request.friendIdx = reader.ReadUInt64();
        // A known friend's object is updated in place with the sent profile; an unknown sender
        // gets a new Friend carrying only the index before the fields below.
        request.friend = BP2NetFriends.Instance.findFriend(request.friendIdx) ?? new BP2NetFriends.Friend { userIdx = request.friendIdx };
        request.friend.nickname = reader.ReadString();
        request.friend.character = reader.ReadInt32();
        request.friend.level = reader.ReadInt32();
        request.friend.currentBestScore = reader.ReadInt32();
        // The server sends seconds remaining; 30 gives a closeTime 30 seconds after the current
        // UTC time.
        request.closeTime = DateTime.UtcNow.AddSeconds(reader.ReadInt32());
        if (m_autoDeny || m_singlePlay)
        {
            // The refusal is sent automatically and onNTBattleRequest is not called.
            ResBattle(request, 0);
        }
        else if (pktManager.onNTBattleRequest != null)
        {
            pktManager.onNTBattleRequest(request);
        }
    }

    private void OnMatched(BinaryReader reader)
    {
        BP2NetUser.OtherUser other = new BP2NetUser.OtherUser();
        other.useridx = reader.ReadUInt64();
        other.nickname = reader.ReadString();
        other.countryCode = reader.ReadString();
        other.chslot = reader.ReadByte();
        other.userlv = reader.ReadInt32();
        other.userexp = reader.ReadUInt64();
        other.win = reader.ReadInt32();
        other.lose = reader.ReadInt32();
        BP2NetUser.Instance.other = other;
        // The reward item follows the opponent's fields in the same payload.
        CCarrier.Instance.rewardItem = reader.ReadUInt16();
        if (pktManager.onQuickMatched != null)
        {
            pktManager.onQuickMatched();
        }
    }

    /// <summary>
    /// mode 0 waits for another player; mode 1 takes a stored player as the opponent.
    /// </summary>
    public void QuickMatching(int mode)
    {
        // The mode is cast to a byte, so only its low 8 bits are sent.
        Send(CPacketIDs.QP_MATCHING_TREG, writer => writer.Write((byte)mode));
    }

    public void CancelQuickMatching()
    {
        Send(CPacketIDs.QP_MATCHING_CANCEL);
    }

    public void ReqBattle(ulong friendIdx)
    {
        Send(CPacketIDs.QP_BATTLE_REQ, writer => writer.Write(friendIdx));
    }

    public void ReqBattleCancel()
    {
        Send(CPacketIDs.QP_BATTLE_CANCEL);
    }

    /// <summary>
    /// answer 1 accepts, 0 refuses; an accepted request becomes m_allowdFriendBattleInfo.
    /// </summary>
    public void ResBattle(RequestBattle request, byte answer)
    {
        // Any other answer is only sent, not stored.
        if (answer == 1)
        {
            m_allowdFriendBattleInfo = request;
        }
        Send(CPacketIDs.QP_BATTLE_RES, writer =>
        {
            writer.Write(request.friendIdx);
            writer.Write(answer);
        });
    }

    /// <summary>
    /// Enters the friend battle with friendIdx; the battle is matched once both players entered.
    /// </summary>
    public void Invited(ulong friendIdx)
    {
        Send(CPacketIDs.QP_FRIEND_ENTER, writer => writer.Write(friendIdx));
    }

    public void Invited()
    {
        if (m_allowdFriendBattleInfo != null)
        {
            Invited(m_allowdFriendBattleInfo.friendIdx);
        }
    }

    public void ReqInviteCancel(ulong friendIdx)
    {
        Send(CPacketIDs.QP_FRIEND_CANCEL, writer => writer.Write(friendIdx));
    }

    public void ReqInviteCancel()
    {
        // With no accepted request, friend index 0 is sent.
        ReqInviteCancel(m_allowdFriendBattleInfo == null ? 0 : m_allowdFriendBattleInfo.friendIdx);
    }

    public void removeOnNTFriendInviteCancel()
    {
        pktManager.onNTFriendInviteCancel = null;
    }

    /// <summary>
    /// Asks for the connection state of the mutual friends; the answer updates their
    /// connectingState.
    /// </summary>
    public void FriendState()
    {
        Send(CPacketIDs.QP_FRIEND_STATE, writer =>
        {
            // Sends the count as a UInt16 and then each mutual friend's userIdx, mirroring the
            // AN_FRIEND_STATE reply's list.
            writer.Write((ushort)BP2NetFriends.Instance.mutualFriends.Count);
            foreach (BP2NetFriends.Friend friend in BP2NetFriends.Instance.mutualFriends)
            {
                writer.Write(friend.userIdx);
            }
        });
    }

    /// <summary>
    /// Friends see this player as playing while a single play runs.
    /// </summary>
    public void SetSinglePlayState(bool playing)
    {
        // Set locally before sending, so battle requests arriving meanwhile are refused by
        // OnBattleRequest.
        m_singlePlay = playing;
        Send(CPacketIDs.QP_PLAY_STATE, writer => writer.Write(playing));
    }

    /// <summary>
    /// Ready to play the matched battle; the loading data comes once both players are ready.
    /// </summary>
    public void PlayStart(BP2NetPacket.delegateLoadingData onLoadingData)
    {
        // Each call adds the handler again rather than replacing earlier subscriptions.
        pktManager.onLoadingData += onLoadingData;
        Send(CPacketIDs.QP_PLAY_START);
    }

    public void BossHPDecrease(uint damage, byte bossType)
    {
        // 4-byte damage followed by the 1-byte boss type.
        Send(CPacketIDs.QP_BOSS_HP, writer =>
        {
            writer.Write(damage);
            writer.Write(bossType);
        });
    }

    public void SkillEnd(bool success)
    {
        Send(CPacketIDs.QP_SKILL_END, writer => writer.Write(success));
    }

    /// <summary>
    /// The battle's boss was killed: asks for the next one's health (onStageEnd).
    /// </summary>
    public void StageEnd()
    {
        Send(CPacketIDs.QP_STAGE_END);
    }

    /// <summary>
    /// This player's battle is over; onPlayResult comes once the battle is decided.
    /// </summary>
    public void PlayEnd(uint score, uint round, int killCount, int[] amber)
    {
        // Score, round and kill count, then each amber value with no length prefix.
        Send(CPacketIDs.QP_PLAY_END, writer =>
        {
            writer.Write(score);
            writer.Write(round);
            writer.Write(killCount);
            foreach (int count in amber)
            {
                writer.Write(count);
            }
        });
    }

    /// <summary>
    /// Call after onMovedServerQuickMatching, when the connection to the moved server is up.
    /// </summary>
    public void SendLoginForMovedServerQuickMatching()
    {
        SendLogin(m_quickMatchedOtherKey);
    }
}
