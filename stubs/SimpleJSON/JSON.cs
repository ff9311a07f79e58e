// Stand-in for SimpleJSON.JSON (the parser of the SimpleJSON library), for running the game's scripts outside Unity.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Reads JSON by recursive descent: each reader moves one shared index through the text by
    /// reference, and ReadValue picks the reader from the first character after white space. It is
    /// stricter than SimpleJSON's own parser, which also accepts unquoted words as strings. Here
    /// every key and string must be quoted, a number must fit the JSON grammar, and any other fault
    /// throws FormatException giving the index where it was found.
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// Reads one JSON value (RFC 8259), surrounded by optional white space. Malformed text
        /// throws FormatException; null throws ArgumentNullException. Numbers keep their text.
        /// </summary>
        public static JSONNode Parse(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            int position = 0;
            JSONNode node = ReadValue(text, ref position);
            SkipSpace(text, ref position);
            if (position != text.Length)
            {
                throw Error(text, position, "text after the value");
            }
            return node;
        }

        private static JSONNode ReadValue(string text, ref int position)
        {
            SkipSpace(text, ref position);
            if (position >= text.Length)
            {
                throw Error(text, position, "a value expected");
            }
            char c = text[position];
            if (c == '{')
            {
                return ReadObject(text, ref position);
            }
            if (c == '[')
            {
                return ReadArray(text, ref position);
            }
            if (c == '"')
            {
                return new JSONValue(JSONValue.Kind.String, ReadString(text, ref position));
            }
            if (c == '-' || (c >= '0' && c <= '9'))
            {
                return new JSONValue(JSONValue.Kind.Number, ReadNumber(text, ref position));
            }
            foreach (string word in new string[] { "true", "false", "null" })
            {
                if (string.CompareOrdinal(text, position, word, 0, word.Length) == 0)
                {
                    position += word.Length;
                    return new JSONValue(word == "null" ? JSONValue.Kind.Null : JSONValue.Kind.Bool, word == "null" ? null : word);
                }
            }
            throw Error(text, position, "a value expected");
        }

        private static JSONClass ReadObject(string text, ref int position)
        {
            JSONClass node = new JSONClass();
            position++;
            SkipSpace(text, ref position);
            if (position < text.Length && text[position] == '}')
            {
                position++;
                return node;
            }
            while (true)
            {
                SkipSpace(text, ref position);
                if (position >= text.Length || text[position] != '"')
                {
                    throw Error(text, position, "a key expected");
                }
                string key = ReadString(text, ref position);
                Expect(text, ref position, ':');
                node[key] = ReadValue(text, ref position);
                if (Expect(text, ref position, ',', '}') == '}')
                {
                    return node;
                }
            }
        }

        private static JSONArray ReadArray(string text, ref int position)
        {
            JSONArray node = new JSONArray();
            position++;
            SkipSpace(text, ref position);
            if (position < text.Length && text[position] == ']')
            {
                position++;
                return node;
            }
            while (true)
            {
                node.Add(ReadValue(text, ref position));
                if (Expect(text, ref position, ',', ']') == ']')
                {
                    return node;
                }
            }
        }

        private static string ReadString(string text, ref int position)
        {
            StringBuilder builder = new StringBuilder();
            position++;
            while (true)
            {
                if (position >= text.Length)
                {
                    throw Error(text, position, "unterminated string");
                }
                char c = text[position++];
                if (c == '"')
                {
                    return builder.ToString();
                }
                if (c < ' ')
                {
                    throw Error(text, position - 1, "control character in string");
                }
                if (c != '\\')
                {
                    builder.Append(c);
                    continue;
                }
                char escape = position < text.Length ? text[position++] : '\0';
                switch (escape)
                {
                    case '"': builder.Append('"'); break;
                    case '\\': builder.Append('\\'); break;
                    case '/': builder.Append('/'); break;
                    case 'b': builder.Append('\b'); break;
                    case 'f': builder.Append('\f'); break;
                    case 'n': builder.Append('\n'); break;
                    case 'r': builder.Append('\r'); break;
                    case 't': builder.Append('\t'); break;
                    case 'u':
                        int code;
                        if (position + 4 > text.Length || !int.TryParse(text.AsSpan(position, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                        {
                            throw Error(text, position, "bad \\u escape");
                        }
                        builder.Append((char)code);
                        position += 4;
                        break;
                    default:
                        throw Error(text, position - 1, "bad escape");
                }
            }
        }

        /// <summary>
        /// -?(0|[1-9][0-9]*)(.[0-9]+)?([eE][+-]?[0-9]+)?
        /// </summary>
        private static string ReadNumber(string text, ref int position)
        {
            int start = position;
            if (text[position] == '-')
            {
                position++;
            }
            if (position < text.Length && text[position] == '0')
            {
                position++;
            }
            else if (SkipDigits(text, ref position) == 0)
            {
                throw Error(text, position, "digit expected");
            }
            if (position < text.Length && text[position] == '.')
            {
                position++;
                if (SkipDigits(text, ref position) == 0)
                {
                    throw Error(text, position, "digit expected");
                }
            }
            if (position < text.Length && (text[position] == 'e' || text[position] == 'E'))
            {
                position++;
                if (position < text.Length && (text[position] == '+' || text[position] == '-'))
                {
                    position++;
                }
                if (SkipDigits(text, ref position) == 0)
                {
                    throw Error(text, position, "digit expected");
                }
            }
            return text.Substring(start, position - start);
        }

        private static int SkipDigits(string text, ref int position)
        {
            int start = position;
            while (position < text.Length && text[position] >= '0' && text[position] <= '9')
            {
                position++;
            }
            return position - start;
        }

        private static void SkipSpace(string text, ref int position)
        {
            while (position < text.Length && (text[position] == ' ' || text[position] == '\t' || text[position] == '\n' || text[position] == '\r'))
            {
                position++;
            }
        }

        /// <summary>
        /// Skips white space and takes one of the expected characters, returning it.
        /// </summary>
        private static char Expect(string text, ref int position, params char[] expected)
        {
            SkipSpace(text, ref position);
            if (position >= text.Length || Array.IndexOf(expected, text[position]) < 0)
            {
                throw Error(text, position, "'" + new string(expected) + "' expected");
            }
            return text[position++];
        }

        private static FormatException Error(string text, int position, string message)
        {
            return new FormatException("JSON: " + message + " at " + position + " of " + text.Length);
        }
    }
}
