// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredBool (CodeStage Anti-Cheat Toolkit), for running the game's scripts outside Unity.

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// A bool kept in memory as 1 or 0 XOR-ed with a random key of its own. The default value
    /// reads as false.
    /// </summary>
    public struct ObscuredBool
    {
        private int m_Key;
        private int m_Hidden;

        private ObscuredBool(bool value)
        {
            m_Key = System.Random.Shared.Next();
            m_Hidden = (value ? 1 : 0) ^ m_Key;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return (value.m_Hidden ^ value.m_Key) != 0;
        }
    }
}
