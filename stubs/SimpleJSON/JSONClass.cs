// Stand-in for SimpleJSON.JSONClass (a JSON object of the SimpleJSON library), for running the game's scripts outside Unity.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// A JSON object; keys keep the order they were first added in. Setting a key to null removes it.
    /// </summary>
    public class JSONClass : JSONNode
    {
        private readonly OrderedDictionary<string, JSONNode> m_Members = new OrderedDictionary<string, JSONNode>();

        public override int Count
        {
            get { return m_Members.Count; }
        }

        /// <summary>
        /// A missing key, or one holding JSON null, reads as a node equal to null; writing through
        /// that node stores under the key.
        /// </summary>
        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                if (m_Members.TryGetValue(key, out node) && !node.IsNull)
                {
                    return node;
                }
                return new JSONLazy(this, key);
            }
            set
            {
                if (value is null)
                {
                    m_Members.Remove(key);
                }
                else
                {
                    m_Members[key] = value;
                }
            }
        }

        public override void Add(string key, JSONNode node)
        {
            this[key] = node;
        }

        public override JSONNode Remove(JSONNode node)
        {
            for (int i = 0; i < m_Members.Count; i++)
            {
                if (ReferenceEquals(m_Members.GetAt(i).Value, node))
                {
                    m_Members.RemoveAt(i);
                    return node;
                }
            }
            return null;
        }

        public override IEnumerator<JSONNode> GetEnumerator()
        {
            foreach (KeyValuePair<string, JSONNode> member in m_Members)
            {
                yield return member.Value;
            }
        }

        internal override void Write(StringBuilder builder)
        {
            builder.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> member in m_Members)
            {
                if (!first)
                {
                    builder.Append(',');
                }
                first = false;
                JSONValue.WriteString(builder, member.Key);
                builder.Append(':');
                member.Value.Write(builder);
            }
            builder.Append('}');
        }
    }
}
