// Stand-in for the value nodes (string, number, bool, null) of the SimpleJSON library, for running the game's scripts outside Unity.
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// A string, number, bool or JSON null, kept as its text. Setting a value through an As* setter
    /// or Value changes the kind in place; setting null makes it JSON null.
    /// </summary>
    internal sealed class JSONValue : JSONNode
    {
        internal enum Kind { String, Number, Bool, Null }

        private Kind m_Kind;
        private string m_Text;

        internal JSONValue(Kind kind, string text)
        {
            SetValue(kind, text);
        }

        public override string Value
        {
            get { return m_Text; }
        }

        internal override bool IsNull
        {
            get { return m_Kind == Kind.Null; }
        }

        internal override void SetValue(Kind kind, string text)
        {
            m_Kind = text == null ? Kind.Null : kind;
            m_Text = text;
        }

        internal override void Write(StringBuilder builder)
        {
            if (m_Kind == Kind.String)
            {
                WriteString(builder, m_Text);
            }
            else
            {
                builder.Append(m_Kind == Kind.Null ? "null" : m_Text);
            }
        }

        internal static void WriteString(StringBuilder builder, string text)
        {
            builder.Append('"');
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\b': builder.Append("\\b"); break;
                    case '\f': builder.Append("\\f"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            builder.Append('"');
        }
    }
}
