// Stand-in for SimpleJSON.JSONNode (the SimpleJSON library), for running the game's scripts outside Unity.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Base of every node. Reading a key or index that is not there gives a node that equals null;
    /// the As* members read the node's text with the invariant culture and give 0/false when it is
    /// not a number.
    /// </summary>
    public abstract class JSONNode
    {
        /// <summary>
        /// The text of a string, number or bool; null for a missing node or JSON null; the JSON
        /// text for an object or array.
        /// </summary>
        public virtual string Value
        {
            get { return ToString(); }
            set { SetValue(JSONValue.Kind.String, value); }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        /// <summary>
        /// True for a missing node and for JSON null: both compare equal to null.
        /// </summary>
        internal virtual bool IsNull
        {
            get { return false; }
        }

        public virtual JSONNode this[string key]
        {
            get { return new JSONLazy(null, null); }
            set { throw new System.InvalidOperationException("a " + GetType().Name + " has no keys"); }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONLazy(null, null); }
            set { throw new System.InvalidOperationException("a " + GetType().Name + " has no indexes"); }
        }

        public virtual void Add(JSONNode node)
        {
            throw new System.InvalidOperationException("cannot add to a " + GetType().Name);
        }

        public virtual void Add(string key, JSONNode node)
        {
            throw new System.InvalidOperationException("cannot add a key to a " + GetType().Name);
        }

        /// <summary>
        /// Removes this very node (not an equal one); returns it, or null if it was not a child.
        /// </summary>
        public virtual JSONNode Remove(JSONNode node)
        {
            return null;
        }

        /// <summary>
        /// The array itself; an empty array for a missing node; null for anything else.
        /// </summary>
        public virtual JSONArray AsArray
        {
            get { return null; }
        }

        /// <summary>
        /// The children of an object or array, in order.
        /// </summary>
        public virtual IEnumerator<JSONNode> GetEnumerator()
        {
            yield break;
        }

        internal virtual void SetValue(JSONValue.Kind kind, string text)
        {
            throw new System.InvalidOperationException("cannot set a value on a " + GetType().Name);
        }

        internal abstract void Write(StringBuilder builder);

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            Write(builder);
            return builder.ToString();
        }

        public int AsInt
        {
            get { return (int)ReadLong(); }
            set { SetValue(JSONValue.Kind.Number, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public uint AsUInt32
        {
            get { return (uint)ReadLong(); }
            set { SetValue(JSONValue.Kind.Number, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public ulong AsUInt64
        {
            get
            {
                ulong result;
                return ulong.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (ulong)ReadLong();
            }
            set { SetValue(JSONValue.Kind.Number, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public float AsFloat
        {
            get
            {
                float result;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
            }
            set { SetValue(JSONValue.Kind.Number, value.ToString("R", CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// "true"/"false" in any case; otherwise a number other than 0 is true.
        /// </summary>
        public bool AsBool
        {
            get
            {
                bool result;
                double number;
                if (bool.TryParse(Value, out result))
                {
                    return result;
                }
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number != 0;
            }
            set { SetValue(JSONValue.Kind.Bool, value ? "true" : "false"); }
        }

        /// <summary>
        /// Whole numbers as written; other numbers ("3.0", "1e3") are cut toward zero.
        /// </summary>
        private long ReadLong()
        {
            long result;
            double number;
            if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (long)number : 0;
        }

        public static implicit operator JSONNode(string value)
        {
            return value == null ? null : new JSONValue(JSONValue.Kind.String, value);
        }

        public static implicit operator string(JSONNode node)
        {
            return node is null ? null : node.Value;
        }

        /// <summary>
        /// Null matches a missing node or JSON null; a string matches the node's text; another node
        /// given as object (Equals) matches only itself, or any node when both are null-like.
        /// node == node picks the string operator (the right node converts), so it compares text.
        /// </summary>
        private static bool Same(JSONNode node, object other)
        {
            bool nodeIsNull = node is null || node.IsNull;
            if (other is null)
            {
                return nodeIsNull;
            }
            if (other is JSONNode otherNode)
            {
                return otherNode.IsNull ? nodeIsNull : ReferenceEquals(node, otherNode);
            }
            return !nodeIsNull && other is string text && node.Value == text;
        }

        public static bool operator ==(JSONNode node, object other)
        {
            return Same(node, other);
        }

        public static bool operator !=(JSONNode node, object other)
        {
            return !Same(node, other);
        }

        public static bool operator ==(JSONNode node, string other)
        {
            return Same(node, other);
        }

        public static bool operator !=(JSONNode node, string other)
        {
            return !Same(node, other);
        }

        public override bool Equals(object other)
        {
            return Same(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
