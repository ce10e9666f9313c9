// Stand-in for the Woopsa library, which the package registry here does not serve:
// Woopsa values and their JSON form, only what WoopsaHmi and this stand-in's server use.
using System.Text;

namespace Woopsa
{
    public enum WoopsaValueType
    {
        Null,
        Logical,
        Integer,
        Real,
        DateTime,
        TimeSpan,
        Text,
        WoopsaLink,
        JsonData,
        ResourceUrl
    }

    public interface IWoopsaValue
    {
        WoopsaValueType Type { get; }

        /// <summary>
        /// The value as text: invariant culture, "true"/"false", seconds for a time span.
        /// </summary>
        string AsText { get; }
    }

    public class WoopsaValue : IWoopsaValue
    {
        private WoopsaValue(string text, WoopsaValueType type)
        {
            AsText = text;
            Type = type;
        }

        public WoopsaValueType Type { get; }

        public string AsText { get; }

        public static WoopsaValue ToWoopsaValue(string text, WoopsaValueType type)
        {
            return new WoopsaValue(text, type);
        }

        public override string ToString()
        {
            return AsText;
        }
    }

    public static class WoopsaFormat
    {
        /// <summary>
        /// Writes "key":value, the value in quotes when quoteValue is set, JSON-escaped when
        /// escapeValue is set.
        /// </summary>
        public static void SerializeKeyValue(StringBuilder stringBuilder, string key, string value, bool quoteValue, bool escapeValue)
        {
            stringBuilder.Append(ToJsonString(key)).Append(':');
            if (escapeValue)
                value = Escape(value);
            stringBuilder.Append(quoteValue ? "\"" + value + "\"" : value);
        }

        internal static string ToJsonString(string text)
        {
            return "\"" + Escape(text) + "\"";
        }

        /// <summary>
        /// Types whose text is written bare in JSON; every other one is quoted.
        /// </summary>
        internal static bool IsBare(WoopsaValueType type)
        {
            return type == WoopsaValueType.Real || type == WoopsaValueType.Integer || type == WoopsaValueType.Logical
                || type == WoopsaValueType.TimeSpan || type == WoopsaValueType.JsonData;
        }

        private static string Escape(string text)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in text ?? "")
            {
                if (c == '"' || c == '\\')
                    escaped.Append('\\').Append(c);
                else if (c < ' ')
                    escaped.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }
    }
}
