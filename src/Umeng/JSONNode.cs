using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Umeng{
    #region JSONArray
    /// <summary>
    /// List-backed node. String keys are ignored here, so setting by key or Add with any key always
    /// appends to the end.
    /// </summary>
    public class JSONArray : JSONNode, IEnumerable
    {
        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override bool IsArray { get { return true; } }
        public override JSONNode this[int aIndex]
        {
            get
            {
                // An out-of-range read, negative included, returns a placeholder bound to this
                // array instead of throwing.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                // Null is stored as JSONNull, so ToString and Serialize never meet a null element.
                if (value == null)
                    value = new JSONNull();
                // Any out-of-range index, such as -1 or Count, appends rather than throwing.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            // A key read on an array never returns a stored element, only a placeholder.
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
            // Returns null on a bad index instead of throwing.
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            m_List.Remove(aNode);
            // Returns the argument whether or not it was in the list.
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
                // "[ " is 2 characters, so a longer result means an element is already written and
                // needs a separator.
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
                // The first element adds a newline, so a length above 3 only holds once an element
                // precedes.
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + aPrefix + aIndent + N.ToString(aIndent , aPrefix + aIndent);
                
            }
            result += "\n" + aPrefix + "]";
            return result;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // Tag 1, then an Int32 count, then each child in list order. Readers must consume the
            // data in the same order.
            aWriter.Write((byte)1);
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
    /// <summary>
    /// Dictionary-backed node. Positional indexes follow the dictionary's enumeration order, which
    /// Dictionary does not promise to keep stable after removals.
    /// </summary>
    public class JSONObject : JSONNode, IEnumerable
    {
        public override JSONNodeType Tag { get { return JSONNodeType.Object;} }
        public override bool IsObject { get { return true; } }

        public override JSONNode this[string aKey]
        {
            get
            {
                // A missing key gives a placeholder bound to this object and key, never null.
                if (m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new JSONLazyCreator(this, aKey);
            }
            set
            {
                if (value == null)
                    value = new JSONNull();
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
                // Unlike the array, an out-of-range read returns null here, not a placeholder.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
                // ElementAt walks the entries, so each positional access costs O(n).
                return m_Dict.ElementAt(aIndex).Value;
            }
            set
            {
                if (value == null)
                    value = new JSONNull();
                // An out-of-range write is dropped silently and never appends.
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
            // A null or empty key gets a fresh GUID name, so the item is never merged with
            // another. A named key overwrites its old value.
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
                // First throws when no entry holds aNode. The catch turns that into a null return.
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
        /// Yields KeyValuePair entries, whereas Children yields only the values.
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
                // "{" is one character and each entry adds at least three, so a length above 2
                // means an entry precedes.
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
            // Tag 2, then the count, then each key as a length-prefixed string followed by its
            // value.
            aWriter.Write((byte)2);
            aWriter.Write(m_Dict.Count);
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
        public static JSONNode Parse(string aJSON)
        {
			return JSONNode.Parse(aJSON);
        }

    }
}
