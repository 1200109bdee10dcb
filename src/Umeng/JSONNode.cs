/*
 * A small JSON tree: Parse reads text by recursive descent into JSONObject, JSONArray and leaf
 * nodes, and each node writes itself back either as JSON text through ToString or as a tagged
 * binary stream through Serialize. Parsing threads one index i by ref through ParseValue,
 * ParseString and Peek, and each helper leaves it just past what it consumed. Containers answer
 * missing keys and indices with a JSONLazyCreator, so a chain such as root["a"]["b"] = x builds
 * the missing objects on assignment. Numbers are held as double, so 9007199254740993 reads back as
 * 9007199254740992.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Umeng{
    /// <summary>
    /// The values are also the tags that Serialize writes first.
    /// </summary>
    public enum JSONNodeType
    {
        /// <summary>
        /// Changing a value changes the bytes Serialize writes, so data written earlier no longer
        /// matches.
        /// </summary>
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        Boolean = 5,
        NullValue = 6,
        /// <summary>
        /// Only the Tag of JSONLazyCreator; a placeholder still serializes with the NullValue tag,
        /// since it inherits JSONNull.Serialize.
        /// </summary>
        None = 7,
    }

    #region JSONNode
    /// <summary>
    /// Base of every node. Only the containers hold children: on a leaf the indexers read null and
    /// Add and Remove change nothing.
    /// </summary>
    public abstract class JSONNode
    {
        public abstract JSONNodeType Tag { get; }
        public virtual bool IsArray { get { return false; } }
        public virtual bool IsObject { get { return false; } }

        /// <summary>
        /// Base indexers read null and drop writes, so on a string node s, s["a"]["b"] gives null
        /// from the first step and then a NullReferenceException.
        /// </summary>
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual JSONNode Remove(string aKey) { return null; }
        public virtual JSONNode Remove(int aIndex) { return null; }
        public virtual JSONNode Remove(JSONNode aNode) { return null; }

        public virtual IEnumerable<JSONNode> Children
        {
            get { yield break; }
        }

        /// <summary>
        /// Indented text: each child on a line of its own, after aPrefix and one aIndent per level.
        /// </summary>
        internal virtual string ToString(string aIndent, string aPrefix)
        {
            return ToString();
        }

        /// <summary>
        /// Writes the node's tag byte then its payload; containers recurse into their children, so
        /// the whole tree goes out depth first.
        /// </summary>
        public abstract void Serialize(BinaryWriter aWriter);

        internal static string Escape(string aText)
        {
            var result = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': result.Append("\\\\"); break;
                    case '\"': result.Append("\\\""); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            result.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// \G pins the match to the start index given to Match, so it only succeeds on a number
        /// starting exactly at i. It follows JSON grammar: no '+', no leading zeros, digits on both
        /// sides of '.'; on "01" it takes only "0", leaving '1' to fail later.
        /// </summary>
        private static readonly Regex s_Number = new Regex(@"\G-?(?:0|[1-9][0-9]*)(?:\.[0-9]+)?(?:[eE][+-]?[0-9]+)?");

        /// <summary>
        /// Reads one JSON value with only white space around it, and throws a FormatException on
        /// text that is not JSON. A key given twice keeps its last value.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            // An empty input fails with "value expected at 0"; trailing text fails too, e.g.
            // "truex" reads true and then throws "end of text expected at 4".
            int i = 0;
            JSONNode result = ParseValue(aJSON, ref i);
            if (Peek(aJSON, ref i) != '\0')
                throw Error(i, "end of text expected");
            return result;
        }

        /// <summary>
        /// Chooses by the first non-space character: brackets open a container, a quote a string,
        /// otherwise a number, then true, false and null are tried in turn.
        /// </summary>
        private static JSONNode ParseValue(string aJSON, ref int i)
        {
            char c = Peek(aJSON, ref i);
            if (c == '{' || c == '[')
            {
                // One loop serves both containers; IsObject decides whether a quoted key and ':'
                // are read before each value.
                JSONNode node = c == '{' ? new JSONObject() : new JSONArray();
                char close = c == '{' ? '}' : ']';
                i++;
                // Checked once before the loop, so only an empty container may close at once;
                // "[1,]" reaches ParseValue on ']' and fails with "value expected".
                if (Peek(aJSON, ref i) == close)
                {
                    i++;
                    return node;
                }
                while (true)
                {
                    string key = null;
                    if (node.IsObject)
                    {
                        if (Peek(aJSON, ref i) != '"')
                            throw Error(i, "key expected");
                        i++;
                        key = ParseString(aJSON, ref i);
                        if (Peek(aJSON, ref i) != ':')
                            throw Error(i, "':' expected");
                        i++;
                    }
                    // On an array the key is ignored and the value appended.
                    node[key] = ParseValue(aJSON, ref i);
                    // After each value exactly one ',' or the closing bracket must follow; i is
                    // moved past it before the check, hence the i - 1 in the error position.
                    c = Peek(aJSON, ref i);
                    i++;
                    if (c == close)
                        return node;
                    if (c != ',')
                        throw Error(i - 1, "',' or '" + close + "' expected");
                }
            }
            if (c == '"')
            {
                i++;
                return new JSONString(ParseString(aJSON, ref i));
            }
            // Fails on anything not starting with '-' or a digit, so ".5" and "+1" fall through
            // the literals to "value expected".
            Match number = s_Number.Match(aJSON, i);
            if (number.Success)
            {
                i += number.Length;
                // InvariantCulture keeps '.' as the decimal point whatever the device locale;
                // integers and fractions alike become double.
                return new JSONNumber(double.Parse(number.Value, CultureInfo.InvariantCulture));
            }
            // CompareOrdinal compares at most the characters left, so a cut-off "tru" at the end
            // differs and falls through rather than reading past the text.
            if (string.CompareOrdinal(aJSON, i, "true", 0, 4) == 0)
            {
                i += 4;
                return new JSONBool(true);
            }
            if (string.CompareOrdinal(aJSON, i, "false", 0, 5) == 0)
            {
                i += 5;
                return new JSONBool(false);
            }
            if (string.CompareOrdinal(aJSON, i, "null", 0, 4) == 0)
            {
                i += 4;
                return new JSONNull();
            }
            throw Error(i, "value expected");
        }

        /// <summary>
        /// Reads the rest of a string whose opening quote is already passed, and its closing quote.
        /// </summary>
        private static string ParseString(string aJSON, ref int i)
        {
            // Only '"' ends the string; a raw character below space, such as a literal newline,
            // throws, as JSON requires it escaped.
            var result = new StringBuilder();
            while (true)
            {
                if (i >= aJSON.Length)
                    throw Error(i, "unterminated string");
                char c = aJSON[i++];
                if (c == '"')
                    return result.ToString();
                if (c < ' ')
                    throw Error(i - 1, "control character in string");
                if (c != '\\')
                {
                    result.Append(c);
                    continue;
                }
                // A backslash at the very end reads as '\0', which lands in the default case as a
                // bad escape rather than an index error.
                c = i < aJSON.Length ? aJSON[i++] : '\0';
                switch (c)
                {
                    case '"': case '\\': case '/': result.Append(c); break;
                    case 'b': result.Append('\b'); break;
                    case 'f': result.Append('\f'); break;
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    case 'u':
                        ushort code;
                        // The length check runs first so Substring never goes past the end;
                        // AllowHexSpecifier takes either case but no sign or spaces, so "00e9"
                        // gives 233.
                        if (i + 4 > aJSON.Length || !ushort.TryParse(aJSON.Substring(i, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                            throw Error(i, "four hex digits expected");
                        result.Append((char)code);
                        i += 4;
                        break;
                    default:
                        throw Error(i - 1, "bad escape");
                }
            }
        }

        /// <summary>
        /// Skips white space and gives the next character, or '\0' at the end of the text.
        /// </summary>
        private static char Peek(string aJSON, ref int i)
        {
            // Only the four JSON white-space characters are skipped; others, such as a
            // non-breaking space, reach the caller as content and fail there.
            while (i < aJSON.Length && (aJSON[i] == ' ' || aJSON[i] == '\t' || aJSON[i] == '\n' || aJSON[i] == '\r'))
                i++;
            return i < aJSON.Length ? aJSON[i] : '\0';
        }

        /// <summary>
        /// The position is the 0-based character index in the input; callers throw the returned
        /// exception.
        /// </summary>
        private static FormatException Error(int aPosition, string aWhat)
        {
            return new FormatException("JSON Parse: " + aWhat + " at " + aPosition);
        }
    }
    #endregion

    #region Leaf nodes
    public class JSONString : JSONNode
    {
        private string m_Data;

        /// <summary>
        /// aData must not be null: both ToString and Serialize read it.
        /// </summary>
        public JSONString(string aData)
        {
            m_Data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.String; } }

        public override string ToString()
        {
            return "\"" + Escape(m_Data) + "\"";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONNodeType.String);
            // BinaryWriter writes a length prefix and then the text in the writer's encoding.
            aWriter.Write(m_Data);
        }
    }

    public class JSONNumber : JSONNode
    {
        private double m_Data;

        public JSONNumber(double aData)
        {
            m_Data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Number; } }

        public override string ToString()
        {
            // "R" writes the shortest text that reads back as the same double.
            return m_Data.ToString("R", CultureInfo.InvariantCulture);
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONNodeType.Number);
            // The eight bytes of the double follow the one-byte tag.
            aWriter.Write(m_Data);
        }
    }

    public class JSONBool : JSONNode
    {
        private bool m_Data;

        public JSONBool(bool aData)
        {
            m_Data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }

        public override string ToString()
        {
            return m_Data ? "true" : "false";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONNodeType.Boolean);
            aWriter.Write(m_Data);
        }
    }

    public class JSONNull : JSONNode
    {
        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }

        public override string ToString()
        {
            return "null";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // Only the tag; a null carries no payload.
            aWriter.Write((byte)JSONNodeType.NullValue);
        }
    }

    /// <summary>
    /// Placeholder for a missing key or index, bound to its parent and that key (null for a place
    /// in an array). It reads as null. The first node assigned into it makes an object (by key) or
    /// an array (by index) that is added to the parent under that key; later ones go into the same.
    /// </summary>
    public class JSONLazyCreator : JSONNull
    {
        /// <summary>
        /// Parent that receives the made container, under m_Key.
        /// </summary>
        private JSONNode m_Node;
        private string m_Key;
        /// <summary>
        /// Built on the first assignment and kept, so later assignments through this same
        /// placeholder go into it instead of replacing it in the parent.
        /// </summary>
        private JSONNode m_Made;

        public JSONLazyCreator(JSONNode aNode) : this(aNode, null)
        {
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.None; } }

        public override JSONNode this[int aIndex]
        {
            // Reading deeper gives another placeholder bound to this one. For root["a"]["b"]["c"]
            // = x, the innermost assignment makes an object for "b", assigns it into the "a"
            // placeholder, which makes an object and adds it to root.
            get { return new JSONLazyCreator(this); }
            // The index becomes a null key, which makes an array and appends, dropping the index:
            // missing[5] = x gives [x].
            set { this[null] = value; }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                if (m_Made == null)
                {
                    m_Made = aKey == null ? new JSONArray() : new JSONObject();
                    // Added to the parent before the value goes in; when the parent is an array,
                    // m_Key is null and the container is appended.
                    m_Node[m_Key] = m_Made;
                }
                m_Made[aKey] = value;
            }
        }

        /// <summary>
        /// Goes through the indexer, so a null key builds an array and any other key an object.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            this[aKey] = aItem;
        }
    }
    #endregion

    #region JSONArray
    public class JSONArray : JSONNode, IEnumerable
    {
        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override bool IsArray { get { return true; } }
        public override JSONNode this[int aIndex]
        {
            get
            {
                // Out of range, negative included, gives a placeholder bound to the array;
                // assigning through it appends.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                // Storing JSONNull keeps every slot a node, so ToString and Serialize never meet
                // null.
                if (value == null)
                    value = new JSONNull();
                // An index outside 0..Count-1, negative too, appends instead, so arr[5] = x on a
                // two-element array lands at index 2.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        /// <summary>
        /// Keys mean nothing to an array: any key reads as a placeholder and any write appends,
        /// which is how ParseValue fills arrays through node[key].
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                if (value == null)
                    value = new JSONNull();
                m_List.Add(value);
            }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (aItem == null)
                aItem = new JSONNull();
            m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        /// <summary>
        /// Removes only the first occurrence, matched by reference as JSONNode does not override
        /// Equals; aNode is returned whether or not it was present.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode)
        {
            m_List.Remove(aNode);
            return aNode;
        }
        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach(JSONNode N in m_List)
                    yield return N;
            }
        }
        /// <summary>
        /// Yields the nodes themselves, unlike the object enumerator, which yields key-value pairs.
        /// </summary>
        public  IEnumerator GetEnumerator()
        {
            foreach (JSONNode N in m_List)
                yield return N;
        }

        public override string ToString()
        {
            string result = "[ ";
            foreach (JSONNode N in m_List)
            {
                // Length 2 is just "[ ", so only the first item skips the comma; output looks like
                // [ 1, 2 ].
                if (result.Length > 2)
                    result += ", ";
                result += N.ToString();
            }
            result += " ]";
            return result;
        }
        internal override string ToString(string aIndent , string aPrefix)
        {
            string result = "[ ";
            foreach (JSONNode N in m_List)
            {
                // Before the first child result is "[ " (length 2), so only it skips the comma.
                // With aIndent two spaces and an empty prefix, [1,2] prints as the lines "[ ", "
                // 1, ", "  2", "]".
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + aPrefix + aIndent + N.ToString(aIndent , aPrefix + aIndent);
                
            }
            result += "\n" + aPrefix + "]";
            return result;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // The Array tag, then an Int32 count, then each child in list order. Readers must consume the
            // data in the same order.
            aWriter.Write((byte)JSONNodeType.Array);
            aWriter.Write(m_List.Count);
            for(int i = 0; i < m_List.Count; i++)
            {
                m_List[i].Serialize(aWriter);
            }
        }

        private List<JSONNode> m_List = new List<JSONNode>();
    }
    #endregion

    #region JSONObject
    public class JSONObject : JSONNode, IEnumerable
    {
        public override JSONNodeType Tag { get { return JSONNodeType.Object;} }
        public override bool IsObject { get { return true; } }

        public override JSONNode this[string aKey]
        {
            get
            {
                // A missing key gives a placeholder that adds the key only when something is
                // assigned into it, so reading never changes the object; a null key throws
                // ArgumentNullException from the dictionary.
                if (m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new JSONLazyCreator(this, aKey);
            }
            set
            {
                if (value == null)
                    value = new JSONNull();
                // Assigning to an existing key replaces its value, which is how Parse keeps the
                // last of duplicate keys.
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = value;
                else
                    m_Dict.Add(aKey, value);
            }
        }

        public override JSONNode this[int aIndex]        
        {
            get
            {
                // Position follows the dictionary's enumeration order, found by walking with
                // ElementAt, so each access is linear in Count. Out of range reads null, not a
                // placeholder, and writes are ignored.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
                return m_Dict.ElementAt(aIndex).Value;
            }
            set
            {
                if (value == null)
                    value = new JSONNull();
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return;
                string key = m_Dict.ElementAt(aIndex).Key;
                m_Dict[key] = value;
            }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (aItem == null)
                aItem = new JSONNull();
            // A null or empty key gets a fresh Guid string, so each such Add makes a new entry
            // instead of overwriting one.
            if (!string.IsNullOrEmpty(aKey))
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = aItem;
                else
                    m_Dict.Add(aKey, aItem);
            }
            else
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
        }

        public override JSONNode Remove(string aKey)
        {
            if (!m_Dict.ContainsKey(aKey))
                return null;
            JSONNode tmp = m_Dict[aKey];
            m_Dict.Remove(aKey);
            return tmp;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var item = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(item.Key);
            return item.Value;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            try
            {
                // Matches by reference, first match only; with no match First throws, and the
                // catch turns that into null.
                var item = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(item.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }
        /// <summary>
        /// Yields KeyValuePair&lt;string, JSONNode&gt; entries, so foreach over an object gives
        /// keys with values; Children gives only the values.
        /// </summary>
        public  IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N;
        }

        public override string ToString()
        {
            string result = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // Only "{" (length 1) precedes the first entry, so it alone gets no comma; e.g.
                // {"a":1, "b":2}.
                if (result.Length > 2)
                    result += ", ";
                result += "\"" + Escape(N.Key) + "\":" + N.Value.ToString() ;
            }
            result += "}";
            return result;
        }
        internal override string ToString(string aIndent , string aPrefix)
        {
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // Same rule as the array: "{ " is length 2 until the first entry; each nested
                // value gets the prefix plus one more aIndent.
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + aPrefix + aIndent + "\"" + Escape(N.Key) + "\" : " ;
                result += N.Value.ToString(aIndent , aPrefix + aIndent);
                
            }
            result += "\n" + aPrefix + "}";
            return result;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // The Object tag, then the count, then each key as a length-prefixed string followed by its
            // value.
            aWriter.Write((byte)JSONNodeType.Object);
            aWriter.Write(m_Dict.Count);
            // Keys go out in the dictionary's enumeration order, the same order ToString uses.
            foreach(string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
            }
        }

        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
    }
    #endregion

    public static class JSON
    {
        /// <summary>
        /// Forwards to JSONNode.Parse, with the same rules and exceptions.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
			return JSONNode.Parse(aJSON);
        }

    }
}
