// Stand-in for the missing-key node of the SimpleJSON library, for running the game's scripts outside Unity.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// What reading a missing key gives: it equals null and reads as empty, and the first write
    /// through it (a key, an As* value, Add) puts a new node under the key in its parent, then
    /// goes on to that node. A node with no parent (a missing index, a key of a value) cannot be
    /// written.
    /// </summary>
    internal sealed class JSONLazy : JSONNode
    {
        private readonly JSONNode m_Parent;
        private readonly string m_Key;
        private JSONNode m_Created;

        internal JSONLazy(JSONNode parent, string key)
        {
            m_Parent = parent;
            m_Key = key;
        }

        private JSONNode Create(JSONNode fresh)
        {
            if (m_Created is null)
            {
                if (m_Parent is null)
                {
                    throw new System.InvalidOperationException("a missing index or a key of a value cannot be written");
                }
                m_Parent[m_Key] = fresh;
                m_Created = fresh;
            }
            return m_Created;
        }

        public override string Value
        {
            get { return m_Created is null ? null : m_Created.Value; }
        }

        public override int Count
        {
            get { return m_Created is null ? 0 : m_Created.Count; }
        }

        internal override bool IsNull
        {
            get { return m_Created is null || m_Created.IsNull; }
        }

        public override JSONNode this[string key]
        {
            get { return m_Created is null ? new JSONLazy(this, key) : m_Created[key]; }
            set { Create(new JSONClass())[key] = value; }
        }

        public override JSONNode this[int index]
        {
            get { return m_Created is null ? new JSONLazy(null, null) : m_Created[index]; }
            set { Create(new JSONArray())[index] = value; }
        }

        public override void Add(JSONNode node)
        {
            Create(new JSONArray()).Add(node);
        }

        public override void Add(string key, JSONNode node)
        {
            Create(new JSONClass()).Add(key, node);
        }

        public override JSONNode Remove(JSONNode node)
        {
            return m_Created is null ? null : m_Created.Remove(node);
        }

        public override JSONArray AsArray
        {
            get { return m_Created is null ? new JSONArray() : m_Created.AsArray; }
        }

        public override IEnumerator<JSONNode> GetEnumerator()
        {
            return m_Created is null ? base.GetEnumerator() : m_Created.GetEnumerator();
        }

        internal override void SetValue(JSONValue.Kind kind, string text)
        {
            Create(new JSONValue(kind, text)).SetValue(kind, text);
        }

        internal override void Write(StringBuilder builder)
        {
            if (m_Created is null)
            {
                builder.Append("null");
            }
            else
            {
                m_Created.Write(builder);
            }
        }
    }
}
