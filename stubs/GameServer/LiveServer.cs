// Stand-in for the game's live server: the TCP connection the client keeps for matching and battles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

namespace RobinGameServer
{
    /// <summary>
    /// Packets are a 4-byte total length, a 2-byte id and the payload (BinaryWriter, little-endian),
    /// with the ids of the client's CPacketIDs. Pairs two players for a quick match or a friend
    /// battle, passes battle requests and answers between friends, relays battle packets, keeps the
    /// health of the boss a battle's players fight together and decides the battle.
    /// </summary>
    public class LiveServer
    {
        private const ushort QP_LOGIN = 0x0101, AN_LOGIN = 0x0102, QP_PLAY_STATE = 0x0103, NT_ERROR = 0x0104;
        private const ushort QP_BATTLE_REQ = 0x0501, NT_BATTLE_REQ = 0x0502, QP_BATTLE_RES = 0x0503, NT_BATTLE_OK = 0x0504;
        private const ushort QP_BATTLE_CANCEL = 0x0505, NT_FRIEND_BATTLE_READY = 0x0506, QP_FRIEND_ENTER = 0x0507;
        private const ushort QP_FRIEND_CANCEL = 0x0508, NT_FRIEND_INVITE_CANCEL = 0x0509, QP_FRIEND_STATE = 0x0510, AN_FRIEND_STATE = 0x064D;
        private const ushort QP_PLAY_START = 0x0601, NT_LOADING_DATA = 0x0602, QP_BOSS_HP = 0x0603, NT_BOSS_HP = 0x0604;
        private const ushort QP_SKILL_END = 0x0605, NT_SKILL_END = 0x0606, NT_LEAVE = 0x061A, NT_BATTLE_CANCEL = 0x0623;
        private const ushort QP_STAGE_END = 0x0607, NT_STAGE_END = 0x0608, QP_PLAY_END = 0x0609, NT_PLAY_RESULT = 0x060A;
        private const ushort QP_MATCHING_TREG = 0x0801, NT_MATCHED = 0x0802, QP_MATCHING_CANCEL = 0x0803, NT_QUICK_MATCHING_CANCEL = 0x080A;
        private const uint ERR_LOGIN = 0x40001, ERR_NOT_LOGGED_IN = 0x40002, ERR_BATTLE_END = 0x40005, ERR_FRIEND_OFFLINE = 0x40006;
        private const uint ERR_BATTLE_CANCEL = 0x40008, ERR_NOT_ENOUGH_ITEM = 0x40012;

        // The battle's settings, the same for every match of this stand-in.
        private const byte BOMB_COUNT = 3;
        private const ushort HP_GAUGE = 100;
        private const ushort MAP_COUNT = 5;
        private const uint MBOSS_HP = 1000;
        /// <summary>Every later boss: its health, the damage its first phase takes, the health its last phase starts at.</summary>
        private const uint BOSS_HP = 3000, BOSS_HP1 = 1000, BOSS_HP2 = 1000;

        /// <summary>The boss the players of a battle fight together: its health is decided here.</summary>
        private class Battle
        {
            public int bossHP = (int)MBOSS_HP;
        }

        private class Report
        {
            public uint score;
            public int[] amber = new int[4];
        }

        private class Session
        {
            public Socket socket;
            public User user;
            public Session partner;
            /// <summary>A stored player standing in as the opponent (quick matching mode 1).</summary>
            public User ghost;
            public bool ready;
            public bool started;
            public bool singlePlay;
            public ulong battleTarget;
            public ulong room;
            public ushort reward;
            public Battle battle;
            public Report report;
            public readonly object sendLock = new object();
        }

        private readonly Store m_store;
        private readonly List<Session> m_sessions = new List<Session>();
        private Session m_waiting;
        private TcpListener m_listener;

        public int Port { get; private set; }

        public LiveServer(Store store)
        {
            m_store = store;
        }

        public void Start(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "GameServer live" }.Start();
        }

        public void Stop()
        {
            m_listener.Stop();
            lock (m_store)
            {
                foreach (Session session in m_sessions.ToArray())
                {
                    session.socket.Close();
                }
            }
        }

        private void Accept()
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = m_listener.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                Session session = new Session { socket = socket };
                lock (m_store)
                {
                    m_sessions.Add(session);
                }
                new Thread(() => Read(session)) { IsBackground = true }.Start();
            }
        }

        private void Read(Session session)
        {
            try
            {
                byte[] header = new byte[6];
                while (ReadFull(session.socket, header))
                {
                    byte[] payload = new byte[BitConverter.ToInt32(header, 0) - header.Length];
                    if (!ReadFull(session.socket, payload))
                    {
                        break;
                    }
                    lock (m_store)
                    {
                        Handle(session, BitConverter.ToUInt16(header, 4), new BinaryReader(new MemoryStream(payload)));
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (m_store)
            {
                Leave(session);
                m_sessions.Remove(session);
                if (m_waiting == session)
                {
                    m_waiting = null;
                }
            }
            session.socket.Close();
        }

        private static bool ReadFull(Socket socket, byte[] buffer)
        {
            for (int read = 0; read < buffer.Length;)
            {
                int count = socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
                if (count <= 0)
                {
                    return false;
                }
                read += count;
            }
            return true;
        }

        private static void Send(Session session, ushort id, Action<BinaryWriter> write = null)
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
            lock (session.sendLock)
            {
                try
                {
                    session.socket.Send(stream.ToArray());
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Error(Session session, uint errorno)
        {
            Send(session, NT_ERROR, writer => writer.Write(errorno));
        }

        private Session Online(ulong userIdx)
        {
            return m_sessions.FirstOrDefault(session => session.user != null && session.user.Idx == userIdx);
        }

        private void Handle(Session session, ushort id, BinaryReader reader)
        {
            if (id == QP_LOGIN)
            {
                Login(session, reader.ReadUInt64(), reader.ReadString(), reader.ReadUInt64());
                return;
            }
            if (session.user == null)
            {
                Error(session, ERR_NOT_LOGGED_IN);
                return;
            }
            Session other;
            switch (id)
            {
                case QP_PLAY_STATE:
                    session.singlePlay = reader.ReadBoolean();
                    break;
                case QP_MATCHING_TREG:
                    QuickMatching(session, reader.ReadByte());
                    break;
                case QP_MATCHING_CANCEL:
                    if (m_waiting == session)
                    {
                        m_waiting = null;
                    }
                    if (session.partner != null && !session.started)
                    {
                        Send(session.partner, NT_QUICK_MATCHING_CANCEL);
                        Unpair(session);
                    }
                    session.ghost = null;
                    break;
                case QP_BATTLE_REQ:
                    ulong friendIdx = reader.ReadUInt64();
                    other = Online(friendIdx);
                    if (other == null)
                    {
                        Error(session, ERR_FRIEND_OFFLINE);
                        break;
                    }
                    session.battleTarget = friendIdx;
                    User user = session.user;
                    int waitTime = (int)m_store.BaseData["static_InGame"][0]["waitTime"];
                    Send(other, NT_BATTLE_REQ, writer =>
                    {
                        writer.Write(user.Idx);
                        writer.Write(user.NickName);
                        writer.Write(user.ChSlot);
                        writer.Write(user.Level);
                        writer.Write(user.CurrentBestScore);
                        writer.Write(waitTime);
                    });
                    break;
                case QP_BATTLE_CANCEL:
                    other = Online(session.battleTarget);
                    if (other != null)
                    {
                        Send(other, NT_BATTLE_CANCEL);
                    }
                    session.battleTarget = 0;
                    break;
                case QP_BATTLE_RES:
                    other = Online(reader.ReadUInt64());
                    byte answer = reader.ReadByte();
                    if (other == null)
                    {
                        Error(session, ERR_BATTLE_END);
                    }
                    else if (other.battleTarget != session.user.Idx)
                    {
                        Error(session, ERR_BATTLE_CANCEL);
                    }
                    else
                    {
                        other.battleTarget = 0;
                        User me = session.user;
                        Send(other, NT_BATTLE_OK, writer =>
                        {
                            writer.Write(me.Idx);
                            writer.Write(me.HanoId);
                            writer.Write(answer);
                        });
                    }
                    break;
                case QP_FRIEND_ENTER:
                    session.room = reader.ReadUInt64();
                    other = Online(session.room);
                    if (other != null && other.room == session.user.Idx)
                    {
                        session.room = other.room = 0;
                        Pair(other, session);
                    }
                    else if (other != null)
                    {
                        Send(other, NT_FRIEND_BATTLE_READY);
                    }
                    break;
                case QP_FRIEND_CANCEL:
                    ulong roomIdx = reader.ReadUInt64();
                    other = Online(roomIdx != 0 ? roomIdx : session.room);
                    session.room = 0;
                    if (other != null)
                    {
                        Send(other, NT_FRIEND_INVITE_CANCEL);
                    }
                    break;
                case QP_FRIEND_STATE:
                    ulong[] friends = new ulong[reader.ReadUInt16()];
                    for (int i = 0; i < friends.Length; i++)
                    {
                        friends[i] = reader.ReadUInt64();
                    }
                    Send(session, AN_FRIEND_STATE, writer =>
                    {
                        writer.Write((ushort)friends.Length);
                        foreach (ulong friend in friends)
                        {
                            Session online = Online(friend);
                            writer.Write(friend);
                            writer.Write((ushort)(online == null ? 0 : online.singlePlay || online.started ? 2 : 1));
                        }
                    });
                    break;
                case QP_PLAY_START:
                    PlayStart(session);
                    break;
                case QP_BOSS_HP:
                    BossHP(session, reader.ReadUInt32());
                    break;
                case QP_STAGE_END:
                    if (session.battle != null)
                    {
                        if (session.battle.bossHP < 0)
                        {
                            session.battle.bossHP = (int)BOSS_HP;
                        }
                        Send(session, NT_STAGE_END, writer =>
                        {
                            writer.Write(BOSS_HP);
                            writer.Write(BOSS_HP1);
                            writer.Write(BOSS_HP2);
                        });
                    }
                    break;
                case QP_PLAY_END:
                    Report report = new Report { score = reader.ReadUInt32() };
                    reader.ReadUInt32();
                    reader.ReadInt32();
                    for (int i = 0; i < report.amber.Length; i++)
                    {
                        report.amber[i] = reader.ReadInt32();
                    }
                    PlayEnd(session, report);
                    break;
                case QP_SKILL_END:
                    Relay(session, NT_SKILL_END, reader);
                    break;
            }
        }

        /// <summary>
        /// otherKey, when not 0, is the player this one was matched with on another server.
        /// </summary>
        private void Login(Session session, ulong userIdx, string token, ulong otherKey)
        {
            User user = m_store.Find(userIdx);
            if (user == null || user.Token != token)
            {
                Send(session, AN_LOGIN, writer => writer.Write(ERR_LOGIN));
                return;
            }
            session.user = user;
            Send(session, AN_LOGIN, writer => writer.Write(0u));
            if (otherKey != 0 && m_waiting != null && m_waiting.user.Idx == otherKey)
            {
                Pair(m_waiting, session);
                m_waiting = null;
            }
        }

        /// <summary>
        /// Mode 0 pairs with a player already waiting, or waits; mode 1 takes a stored player who
        /// is not connected as the opponent.
        /// </summary>
        private void QuickMatching(Session session, byte mode)
        {
            if (session.partner != null)
            {
                return;
            }
            if (mode == 1)
            {
                User[] offline = m_store.Users.Values.Where(user => user != session.user && Online(user.Idx) == null).ToArray();
                if (offline.Length > 0)
                {
                    if (m_waiting == session)
                    {
                        m_waiting = null;
                    }
                    session.ghost = offline[Random.Shared.Next(offline.Length)];
                    session.reward = Reward();
                    Matched(session, session.ghost, session.reward);
                    return;
                }
            }
            if (m_waiting != null && m_waiting != session && m_waiting.user != session.user)
            {
                Pair(m_waiting, session);
                m_waiting = null;
            }
            else
            {
                m_waiting = session;
            }
        }

        private void Pair(Session a, Session b)
        {
            a.partner = b;
            b.partner = a;
            a.ready = b.ready = a.started = b.started = false;
            ushort reward = a.reward = b.reward = Reward();
            Matched(a, b.user, reward);
            Matched(b, a.user, reward);
        }

        /// <summary>
        /// The winner's bonus: a goods row of the reward group at index 1 (static_tbl_goods).
        /// </summary>
        private ushort Reward()
        {
            JsonArray rows = m_store.BaseData["static_tbl_goods"]["reward"][1]["data"].AsArray();
            return (ushort)(int)rows[Random.Shared.Next(rows.Count)]["idx"];
        }

        private static void Matched(Session session, User other, ushort reward)
        {
            Send(session, NT_MATCHED, writer =>
            {
                writer.Write(other.Idx);
                writer.Write(other.NickName);
                writer.Write(other.CountryCode);
                writer.Write((byte)other.ChSlot);
                writer.Write(other.Level);
                writer.Write(other.Exp);
                writer.Write(other.Win);
                writer.Write(other.Lose);
                writer.Write(reward);
            });
        }

        /// <summary>
        /// Each player pays the versus larva (static_larva) and uses one of each boost item in the slots,
        /// or is refused with the error the client tells as too little larva; the battle loads once both
        /// are ready (at once against a stored player).
        /// </summary>
        private void PlayStart(Session session)
        {
            User user = session.user;
            m_store.RegainLarva(user);
            int cost = (int)m_store.BaseData["static_larva"][0]["versus"];
            if (user.Larva < cost || user.ItemSlot.Any(item => user.ItemCount(item) <= 0))
            {
                Error(session, ERR_NOT_ENOUGH_ITEM);
                return;
            }
            foreach (int item in user.ItemSlot)
            {
                user.Items[item]--;
            }
            user.Larva -= cost;
            session.ready = true;
            ushort map = (ushort)(Random.Shared.Next(MAP_COUNT) + 1);
            byte flip = (byte)Random.Shared.Next(2);
            if (session.ghost != null)
            {
                session.started = true;
                session.battle = new Battle();
                Loading(session, 0, map, flip);
            }
            else if (session.partner != null && session.partner.ready)
            {
                session.started = session.partner.started = true;
                session.battle = session.partner.battle = new Battle();
                Loading(session.partner, 0, map, flip);
                Loading(session, 1, map, flip);
            }
        }

        private static void Loading(Session session, byte playerPos, ushort map, byte flip)
        {
            byte[] items = session.user.ItemSlot.Select(item => (byte)item).ToArray();
            Send(session, NT_LOADING_DATA, writer =>
            {
                writer.Write(BOMB_COUNT);
                writer.Write(HP_GAUGE);
                writer.Write(map);
                writer.Write(playerPos);
                writer.Write((byte)0);
                writer.Write(flip);
                writer.Write(MBOSS_HP);
                writer.Write((ushort)items.Length);
                writer.Write(items);
            });
        }

        private static void Relay(Session session, ushort id, BinaryReader reader)
        {
            byte[] payload = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
            if (session.partner != null)
            {
                Send(session.partner, id, writer => writer.Write(payload));
            }
        }

        /// <summary>
        /// The damage a player did to the boss comes off its health, which both players are told;
        /// the notice that takes it below 0 is the kill, and damage to a dead boss is not counted.
        /// </summary>
        private static void BossHP(Session session, uint damage)
        {
            Battle battle = session.battle;
            if (battle == null || battle.bossHP < 0)
            {
                return;
            }
            battle.bossHP -= (int)damage;
            int bossHP = battle.bossHP;
            Send(session, NT_BOSS_HP, writer => writer.Write(bossHP));
            if (session.partner != null && session.partner.battle == battle)
            {
                Send(session.partner, NT_BOSS_HP, writer => writer.Write(bossHP));
            }
        }

        /// <summary>
        /// A battle is decided once both players have ended (at once against a stored player, whose
        /// score is its best, or one who left): the higher score wins, and of equal scores the one
        /// who ended last.
        /// </summary>
        private void PlayEnd(Session session, Report report)
        {
            if (session.battle == null)
            {
                return;
            }
            session.report = report;
            Session other = session.partner;
            if (other != null && other.report == null)
            {
                return;
            }
            Report otherReport = other != null ? other.report : new Report { score = session.ghost != null ? (uint)session.ghost.CurrentBestScore : 0 };
            bool win = report.score >= otherReport.score;
            Result(session, win, otherReport);
            if (other != null)
            {
                Result(other, !win, report);
                Unpair(session);
            }
        }

        /// <summary>
        /// The winner gets the bonus of the match (a goods row of the reward group at index 1).
        /// otherGold is what the opponent's endPlay gives it: its amber.
        /// </summary>
        private void Result(Session session, bool win, Report other)
        {
            User user = session.user;
            if (win)
            {
                user.Win++;
                JsonNode row = m_store.BaseData["static_tbl_goods"]["reward"][1]["data"].AsArray().First(goods => (int)goods["idx"] == session.reward);
                m_store.Give(user, (int)row["itemTypeList"], (int)row["itemIdxList"], (int)row["itemListAmount"]);
            }
            else
            {
                user.Lose++;
            }
            session.battle = null;
            session.report = null;
            session.ghost = null;
            session.started = session.ready = false;
            Send(session, NT_PLAY_RESULT, writer =>
            {
                writer.Write(win);
                writer.Write(other.score);
                foreach (int amber in other.amber)
                {
                    writer.Write(amber);
                }
                writer.Write((uint)other.amber.Sum());
            });
        }

        private static void Unpair(Session session)
        {
            if (session.partner != null)
            {
                session.partner.partner = null;
                session.partner = null;
            }
        }

        /// <summary>
        /// A partner waiting for this player's end of their battle is answered at once.
        /// </summary>
        private void Leave(Session session)
        {
            Session other = session.partner;
            if (other != null)
            {
                Send(other, NT_LEAVE);
                Unpair(session);
                if (other.report != null)
                {
                    PlayEnd(other, other.report);
                }
            }
        }
    }
}
