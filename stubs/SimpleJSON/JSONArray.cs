// Stand-in for SimpleJSON.JSONArray (a JSON array of the SimpleJSON library), for running the game's scripts outside Unity.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// A JSON array. An index out of range reads as a node equal to null; setting one appends.
    /// </summary>
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_Items = new List<JSONNode>();

        public override int Count
        {
            get { return m_Items.Count; }
        }

        public override JSONNode this[int index]
        {
            // An index out of range reads as a node with no parent, so writing through it throws
            // here; in SimpleJSON that node appends to this array.
            get { return index >= 0 && index < m_Items.Count ? m_Items[index] : base[index]; }
            set
            {
                if (index >= 0 && index < m_Items.Count)
                {
                    m_Items[index] = value ?? new JSONValue(JSONValue.Kind.Null, null);
                }
                else
                {
                    Add(value);
                }
            }
        }

        public override void Add(JSONNode node)
        {
            m_Items.Add(node ?? new JSONValue(JSONValue.Kind.Null, null));
        }

        public override JSONNode Remove(JSONNode node)
        {
            int index = m_Items.FindIndex(item => ReferenceEquals(item, node));
            if (index < 0)
            {
                // SimpleJSON returns the node even when it was not in the list.
                return null;
            }
            m_Items.RemoveAt(index);
            return node;
        }

        public override JSONArray AsArray
        {
            get { return this; }
        }

        public override IEnumerator<JSONNode> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        internal override void Write(StringBuilder builder)
        {
            builder.Append('[');
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(',');
                }
                m_Items[i].Write(builder);
            }
            builder.Append(']');
        }
    }
}
