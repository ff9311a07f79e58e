// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (CodeStage Anti-Cheat Toolkit), for running the game's scripts outside Unity.

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// An int kept in memory XOR-ed with a random key of its own, so the plain value is never
    /// stored. The default value reads as 0.
    /// </summary>
    public struct ObscuredInt
    {
        private int m_Key;
        private int m_Hidden;

        private ObscuredInt(int value)
        {
            m_Key = System.Random.Shared.Next();
            m_Hidden = value ^ m_Key;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.m_Hidden ^ value.m_Key;
        }
    }
}
