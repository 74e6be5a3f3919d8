// Stand-in for the platform's JSON (Babybus.Uno.BBJson/BBJsonObject): a small real JSON reader and writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Babybus.Uno
{
    /// <summary>Options of the platform's JSON; none change this stand-in's behaviour.</summary>
    public class BBJsonOptions
    {
    }

    /// <summary>
    /// A JSON value: null, bool, number, string, list or dictionary. The As* readers convert where
    /// JSON allows (a number held as a string reads as a number and back).
    /// </summary>
    public class BBJsonObject
    {
        readonly object _value;

        /// <summary>Wraps a plain value; numbers, lists and dictionaries are taken into JSON form.</summary>
        public BBJsonObject(object value)
        {
            _value = Normalise(value);
        }

        static object Normalise(object value)
        {
            switch (value)
            {
                case null:
                case string _:
                case bool _:
                case long _:
                case double _:
                case List<BBJsonObject> _:
                case Dictionary<string, BBJsonObject> _:
                    return value;
                case BBJsonObject json:
                    return json._value;
                case float f:
                    return (double)f;
                case decimal m:
                    return (double)m;
                case char c:
                    return c.ToString();
                case Enum e:
                    return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                case IDictionary dict:
                    var d = new Dictionary<string, BBJsonObject>();
                    foreach (DictionaryEntry entry in dict)
                    {
                        d[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = new BBJsonObject(entry.Value);
                    }
                    return d;
                case IEnumerable items:
                    var l = new List<BBJsonObject>();
                    foreach (var item in items)
                    {
                        l.Add(new BBJsonObject(item));
                    }
                    return l;
                default:
                    if (value.GetType().IsPrimitive)
                    {
                        return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                    }
                    return BBJson.Deserialize(BBJson.Serialize(value))._value;
            }
        }

        internal object Value => _value;

        public bool IsDictionary => _value is Dictionary<string, BBJsonObject>;
        public bool IsList => _value is List<BBJsonObject>;

        public BBJsonObject this[string key]
        {
            get
            {
                var dict = _value as Dictionary<string, BBJsonObject>;
                if (dict != null && dict.TryGetValue(key, out var v))
                {
                    return v;
                }
                return null;
            }
        }

        public BBJsonObject this[int index]
        {
            get
            {
                var list = _value as List<BBJsonObject>;
                return list != null && index >= 0 && index < list.Count ? list[index] : null;
            }
        }

        public bool ContainsKey(string key) => _value is Dictionary<string, BBJsonObject> dict && dict.ContainsKey(key);

        public string AsString()
        {
            switch (_value)
            {
                case null:
                    return null;
                case string s:
                    return s;
                case bool b:
                    return b ? "true" : "false";
                case double d:
                    return d.ToString("R", CultureInfo.InvariantCulture);
                case long l:
                    return l.ToString(CultureInfo.InvariantCulture);
                default:
                    return BBJson.Serialize(this);
            }
        }

        public bool AsBool()
        {
            switch (_value)
            {
                case bool b:
                    return b;
                case string s:
                    return bool.TryParse(s, out var r) ? r : AsDouble() != 0;
                case null:
                    return false;
                default:
                    return AsDouble() != 0;
            }
        }

        internal double AsDouble()
        {
            switch (_value)
            {
                case double d:
                    return d;
                case long l:
                    return l;
                case bool b:
                    return b ? 1 : 0;
                case string s:
                    return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var r) ? r : 0;
                default:
                    return 0;
            }
        }

        internal long AsLong()
        {
            if (_value is long l)
            {
                return l;
            }
            if (_value is string s && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var r))
            {
                return r;
            }
            return (long)AsDouble();
        }

        public int AsInt() => (int)AsLong();

        public float AsFloat() => (float)AsDouble();

        public IDictionary<string, BBJsonObject> AsDictionary() => _value as Dictionary<string, BBJsonObject>;

        /// <summary>The dictionary with each value converted to T; null when this is no dictionary.</summary>
        public Dictionary<string, T> AsDictionary<T>()
        {
            var dict = AsDictionary();
            if (dict == null)
            {
                return null;
            }
            var result = new Dictionary<string, T>();
            foreach (var pair in dict)
            {
                result[pair.Key] = (T)ConvertTo(pair.Value, typeof(T));
            }
            return result;
        }

        public List<BBJsonObject> AsList() => _value as List<BBJsonObject>;

        /// <summary>The list with each item converted to T; null when this is no list.</summary>
        public List<T> AsList<T>()
        {
            var list = AsList();
            if (list == null)
            {
                return null;
            }
            var result = new List<T>();
            foreach (var item in list)
            {
                result.Add((T)ConvertTo(item, typeof(T)));
            }
            return result;
        }

        public BBJsonObject[] AsArray() => (_value as List<BBJsonObject>)?.ToArray();

        /// <summary>The list with each item converted to T; null when this is no list.</summary>
        public T[] AsArray<T>()
        {
            var list = AsList<T>();
            return list == null ? null : new List<T>(list).ToArray();
        }

        /// <summary>Converts this value to the given type: primitives, strings, enums, lists, arrays,
        /// dictionaries, and classes whose public fields and properties are filled by name.</summary>
        public object To(Type type) => ConvertTo(this, type);

        public T To<T>() => (T)ConvertTo(this, typeof(T));

        public override string ToString() => AsString();

        internal static object ConvertTo(BBJsonObject json, Type type)
        {
            if (type == typeof(BBJsonObject))
            {
                return json;
            }
            if (json == null || json._value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            var nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
            {
                type = nullable;
            }
            if (type == typeof(object))
            {
                return json.ToPlain();
            }
            if (type == typeof(string))
            {
                return json.AsString();
            }
            if (type == typeof(bool))
            {
                return json.AsBool();
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(json.AsString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (type.IsEnum)
            {
                return json._value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, json.AsLong());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return type == typeof(float) || type == typeof(double) || type == typeof(decimal)
                    ? Convert.ChangeType(json.AsDouble(), type, CultureInfo.InvariantCulture)
                    : Convert.ChangeType(json.AsLong(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                var items = json.AsList() ?? new List<BBJsonObject>();
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(ConvertTo(items[i], type.GetElementType()), i);
                }
                return array;
            }
            if (typeof(IDictionary).IsAssignableFrom(type) && type.IsGenericType)
            {
                var args = type.GetGenericArguments();
                var target = (IDictionary)Activator.CreateInstance(type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(args) : type);
                foreach (var pair in json.AsDictionary() ?? new Dictionary<string, BBJsonObject>())
                {
                    var key = args[0] == typeof(string) ? pair.Key : ConvertTo(new BBJsonObject(pair.Key), args[0]);
                    target[key] = ConvertTo(pair.Value, args[1]);
                }
                return target;
            }
            if (type.IsGenericType && (typeof(IList).IsAssignableFrom(type) || type.GetGenericTypeDefinition() == typeof(IList<>)
                || type.GetGenericTypeDefinition() == typeof(IEnumerable<>) || type.GetGenericTypeDefinition() == typeof(ICollection<>)))
            {
                var element = type.GetGenericArguments()[0];
                var target = (IList)Activator.CreateInstance(type.IsInterface ? typeof(List<>).MakeGenericType(element) : type);
                foreach (var item in json.AsList() ?? new List<BBJsonObject>())
                {
                    target.Add(ConvertTo(item, element));
                }
                return target;
            }
            var dict = json.AsDictionary();
            if (dict == null)
            {
                return null;
            }
            var obj = Activator.CreateInstance(type, true);
            foreach (var pair in dict)
            {
                var field = type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (field != null && !field.IsInitOnly)
                {
                    field.SetValue(obj, ConvertTo(pair.Value, field.FieldType));
                    continue;
                }
                var property = type.GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(obj, ConvertTo(pair.Value, property.PropertyType));
                }
            }
            return obj;
        }

        internal object ToPlain()
        {
            switch (_value)
            {
                case Dictionary<string, BBJsonObject> dict:
                    var d = new Dictionary<string, object>();
                    foreach (var pair in dict)
                    {
                        d[pair.Key] = pair.Value?.ToPlain();
                    }
                    return d;
                case List<BBJsonObject> list:
                    var l = new List<object>();
                    foreach (var item in list)
                    {
                        l.Add(item?.ToPlain());
                    }
                    return l;
                default:
                    return _value;
            }
        }
    }

    /// <summary>Parses JSON text into BBJsonObject and writes values (plain objects too) as JSON.</summary>
    public static class BBJson
    {
        public static BBJsonObject Deserialize(string json) => Deserialize(json, null);

        /// <summary>Parses the text; malformed JSON throws FormatException, null or blank gives null.</summary>
        public static BBJsonObject Deserialize(string json, BBJsonOptions options)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }
            var parser = new Parser(json);
            var value = parser.ParseValue();
            parser.SkipSpace();
            if (!parser.AtEnd)
            {
                throw new FormatException("BBJson: text after the JSON value at " + parser.Position);
            }
            return value;
        }

        /// <summary>As Deserialize, but malformed text gives null instead of throwing.</summary>
        public static BBJsonObject DeserializeSafeMode(string json, BBJsonOptions options = null)
        {
            try
            {
                return Deserialize(json, options);
            }
            catch (FormatException e)
            {
                UnityEngine.Debug.LogWarning("BBJson.DeserializeSafeMode: " + e.Message);
                return null;
            }
        }

        /// <summary>Parses the text into plain values: Dictionary&lt;string, object&gt;, List&lt;object&gt;,
        /// string, bool, long, double or null.</summary>
        public static object DeserializeWithoutWrapper(string json) => Deserialize(json, null)?.ToPlain();

        public static string Serialize(object value) => Serialize(value, null);

        public static string Serialize(object value, BBJsonOptions options)
        {
            var sb = new StringBuilder();
            Write(sb, value);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            if (value is BBJsonObject json)
            {
                value = json.Value;
            }
            switch (value)
            {
                case null:
                    sb.Append("null");
                    return;
                case string s:
                    WriteString(sb, s);
                    return;
                case char c:
                    WriteString(sb, c.ToString());
                    return;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    return;
                case Enum e:
                    sb.Append(Convert.ToInt64(e, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                    return;
                case float f:
                    sb.Append(((double)f).ToString("R", CultureInfo.InvariantCulture));
                    return;
                case double d:
                    sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
                    return;
                case DateTime time:
                    WriteString(sb, time.ToString("o", CultureInfo.InvariantCulture));
                    return;
                case IFormattable n when value.GetType().IsPrimitive || value is decimal:
                    sb.Append(n.ToString(null, CultureInfo.InvariantCulture));
                    return;
                case IDictionary dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (DictionaryEntry entry in dict)
                    {
                        if (!first)
                        {
                            sb.Append(',');
                        }
                        first = false;
                        WriteString(sb, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                        sb.Append(':');
                        Write(sb, entry.Value);
                    }
                    sb.Append('}');
                    return;
                case IEnumerable items:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (var item in items)
                    {
                        if (!firstItem)
                        {
                            sb.Append(',');
                        }
                        firstItem = false;
                        Write(sb, item);
                    }
                    sb.Append(']');
                    return;
            }
            sb.Append('{');
            bool firstMember = true;
            var type = value.GetType();
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                WriteMember(sb, ref firstMember, field.Name, field.GetValue(value));
            }
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    WriteMember(sb, ref firstMember, property.Name, property.GetValue(value));
                }
            }
            sb.Append('}');
        }

        static void WriteMember(StringBuilder sb, ref bool first, string name, object value)
        {
            if (!first)
            {
                sb.Append(',');
            }
            first = false;
            WriteString(sb, name);
            sb.Append(':');
            Write(sb, value);
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20)
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }

        sealed class Parser
        {
            readonly string _text;
            int _pos;

            public Parser(string text)
            {
                _text = text;
            }

            public int Position => _pos;
            public bool AtEnd => _pos >= _text.Length;

            public void SkipSpace()
            {
                while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
                {
                    _pos++;
                }
            }

            FormatException Error(string what) => new FormatException($"BBJson: {what} at {_pos}");

            public BBJsonObject ParseValue()
            {
                SkipSpace();
                if (AtEnd)
                {
                    throw Error("unexpected end");
                }
                char c = _text[_pos];
                switch (c)
                {
                    case '{':
                        return ParseObject();
                    case '[':
                        return ParseList();
                    case '"':
                        return new BBJsonObject(ParseString());
                    case 't':
                        Expect("true");
                        return new BBJsonObject(true);
                    case 'f':
                        Expect("false");
                        return new BBJsonObject(false);
                    case 'n':
                        Expect("null");
                        return new BBJsonObject(null);
                    default:
                        return ParseNumber();
                }
            }

            void Expect(string word)
            {
                if (string.CompareOrdinal(_text, _pos, word, 0, word.Length) != 0)
                {
                    throw Error("expected " + word);
                }
                _pos += word.Length;
            }

            BBJsonObject ParseObject()
            {
                var dict = new Dictionary<string, BBJsonObject>();
                _pos++;
                SkipSpace();
                if (!AtEnd && _text[_pos] == '}')
                {
                    _pos++;
                    return new BBJsonObject(dict);
                }
                while (true)
                {
                    SkipSpace();
                    if (AtEnd || _text[_pos] != '"')
                    {
                        throw Error("expected a key");
                    }
                    var key = ParseString();
                    SkipSpace();
                    if (AtEnd || _text[_pos] != ':')
                    {
                        throw Error("expected ':'");
                    }
                    _pos++;
                    dict[key] = ParseValue();
                    SkipSpace();
                    if (AtEnd)
                    {
                        throw Error("unexpected end");
                    }
                    if (_text[_pos] == ',')
                    {
                        _pos++;
                        continue;
                    }
                    if (_text[_pos] == '}')
                    {
                        _pos++;
                        return new BBJsonObject(dict);
                    }
                    throw Error("expected ',' or '}'");
                }
            }

            BBJsonObject ParseList()
            {
                var list = new List<BBJsonObject>();
                _pos++;
                SkipSpace();
                if (!AtEnd && _text[_pos] == ']')
                {
                    _pos++;
                    return new BBJsonObject(list);
                }
                while (true)
                {
                    list.Add(ParseValue());
                    SkipSpace();
                    if (AtEnd)
                    {
                        throw Error("unexpected end");
                    }
                    if (_text[_pos] == ',')
                    {
                        _pos++;
                        continue;
                    }
                    if (_text[_pos] == ']')
                    {
                        _pos++;
                        return new BBJsonObject(list);
                    }
                    throw Error("expected ',' or ']'");
                }
            }

            string ParseString()
            {
                var sb = new StringBuilder();
                _pos++;
                while (true)
                {
                    if (AtEnd)
                    {
                        throw Error("unterminated string");
                    }
                    char c = _text[_pos++];
                    if (c == '"')
                    {
                        return sb.ToString();
                    }
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (AtEnd)
                    {
                        throw Error("unterminated escape");
                    }
                    char e = _text[_pos++];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            if (_pos + 4 > _text.Length)
                            {
                                throw Error("bad \\u escape");
                            }
                            sb.Append((char)int.Parse(_text.Substring(_pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            _pos += 4;
                            break;
                        default: sb.Append(e); break;
                    }
                }
            }

            BBJsonObject ParseNumber()
            {
                int start = _pos;
                while (_pos < _text.Length && "+-0123456789.eE".IndexOf(_text[_pos]) >= 0)
                {
                    _pos++;
                }
                var s = _text.Substring(start, _pos - start);
                if (s.Length == 0)
                {
                    throw Error("unexpected character '" + _text[start] + "'");
                }
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l))
                {
                    return new BBJsonObject(l);
                }
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                {
                    return new BBJsonObject(d);
                }
                throw Error("bad number '" + s + "'");
            }
        }
    }
}
