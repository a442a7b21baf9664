/*
 * Represents one element of an XML tree held in memory: a name, a text value, an optional comment,
 * an attribute list and child elements, with Level giving the nesting depth used for indentation.
 * Lookups compare names without regard to case and after trimming spaces. Get and GetSet read an
 * attribute and convert it to the type of a given default, and return that default when the
 * attribute is absent; the write form of GetSet stores the value instead. ToXml serializes the
 * subtree recursively and sets each child's Level from its parent's on the way down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;

namespace CommLib.xml
{
    public class XmlItem
    {
        private const string DEF_L_SIGN = "<";
        private const string DEF_R_SIGN = ">";
        private const string DEF_END_SIGN = "/";
        private const string DEF_LINE_END = "\n";
        public string Name;
        public string Value;
        public string Comment;
        public int Level;

        /// <summary>
        /// Attributes are kept in insertion order, and FindParam returns the first match, so an
        /// earlier entry hides a later one with the same name.
        /// </summary>
        private readonly List<XmlParam> _params = new List<XmlParam>();
        private readonly List<XmlItem> _items = new List<XmlItem>();

        /// <summary>
        /// A null mark leaves every field unset. The mark's XmlParam objects are shared rather than
        /// copied, so a change made through either side shows in both.
        /// </summary>
        public XmlItem(XmlMark m)
        {
            if (m == null)
                return;

            Name = m.Name;
            Value = m.Value;
            if (m.Params.Count > 0)
                _params.AddRange(m.Params);
        }

        public XmlItem(string name)
        {
            this.Name = name;
        }

        public XmlItem(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        // ReSharper disable once MemberCanBePrivate.Global
        public XmlItem(string name, string value, string comm)
        {
            this.Name = name;
            this.Value = value;
            this.Comment = comm;
        }

        // ReSharper disable once UnusedMember.Global
        public XmlItem(string name, string value, IEnumerable<XmlParam> lParams, IEnumerable<XmlItem> lItems)
        {
            this.Name = name;
            this.Value = value;
            _params.AddRange(lParams);
            _items.AddRange(lItems);
        }

        /// <summary>
        /// Splits the text on commas and parses each piece; a piece that fails to parse becomes
        /// false, so "true,x,False" gives {true, false, false}.
        /// </summary>
        private bool[] GetBoolArray(string v)
        {
            String[] t = v.Split(',');
            bool[] ret = new bool[t.Length];
            for (int i = 0; i < t.Length; i++)
            {
                try
                {
                    ret[i] = bool.Parse(t[i]);
                }
                catch (FormatException)
                {
                    ret[i] = false;
                }
                catch (OverflowException)
                {
                    ret[i] = false;
                }
                catch (Exception)
                {
                    ret[i] = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Uses the same scheme with int.Parse in the current culture. Spaces around a piece are
        /// accepted and a bad piece becomes 0, so "1, 2,x" gives {1, 2, 0}.
        /// </summary>
        private int[] GetIntArray(string v)
        {
            String[] t = v.Split(',');
            var ret = new int[t.Length];
            for (int i = 0; i < t.Length; i++)
            {
                try
                {
                    ret[i] = int.Parse(t[i]);
                }
                catch (FormatException)
                {
                    ret[i] = 0;
                }
                catch (OverflowException)
                {
                    ret[i] = 0;
                }
                catch (Exception)
                {
                    ret[i] = 0;
                }
            }
            return ret;
        }

        private float[] GetFloatArray(string v)
        {
            // Each piece is parsed with the invariant culture and a bad piece becomes 0, so
            // "1.5,x" gives {1.5f, 0f}.
            var t = v.Split(',');
            if (t.Length == 0)
                return null;
            var ret = new float[t.Length];
            for (int i = 0; i < t.Length; i++)
            {
                try
                {
                    // Parses invariant, as XmlParam writes a float list.
                    ret[i] = float.Parse(t[i], CultureInfo.InvariantCulture);
                }
                catch (OverflowException)
                {
                    ret[i] = 0f;
                }
                catch (FormatException)
                {
                    ret[i] = 0f;
                }
                catch (ArgumentNullException)
                {
                    ret[i] = 0f;
                }
            }
            return ret;
        }
        public XmlItem FindItem(string key)
        {
            // Returns the first direct child whose name matches, or null; grandchildren are not
            // searched.
            return _items.FirstOrDefault(e => IsSame(e.Name, key));
        }

        private static bool IsSame(string a, string b)
        {
            // Both names are upper-cased in the current culture and trimmed of spaces only, so "
            // Port" matches "PORT" but a name padded with a tab does not.
            String x = a.ToUpper(CultureInfo.CurrentCulture);
            String y = b.ToUpper(CultureInfo.CurrentCulture);

            //清除前后空格
            x = x.Trim(' ');
            y = y.Trim(' ');
            return x.Equals(y);
        }
        /// <summary>
        /// Returns the first direct child that has the given name and whose attribute param equals
        /// value under the same loose comparison. A child without that attribute is skipped.
        /// </summary>
        public XmlItem FindItem(string key, string param, string value)
        {
            foreach (var c in _items)
            {
                if (IsSame(c.Name, key))
                {
                    var f = c.FindParam(param);
                    if ((f != null) && (IsSame(f.Value, value)))
                    {
                        return c;
                    }
                }
            }
            return null;
        }
        // ReSharper disable once UnusedMember.Global
        public XmlItem FindOrCreate(string key)
        {
            var t = FindItem(key);
            if (t != null)
                return t;
            // When nothing matches, a new empty child is always appended and returned, unlike the
            // overloads that take write.
            var p = new XmlItem(key);
            AddChild(p);
            return p;
        }
        /// <summary>
        /// With write false, a missing child yields null and the tree is left as it was, so the
        /// same call can read settings without side effects or create them.
        /// </summary>
        public XmlItem FindOrCreate(string key, bool write)
        {
            var t = FindItem(key);
            if (t != null)
                return t;
            if (write)
            {
                var p = new XmlItem(key);
                AddChild(p);
                return p;
            }
            return null;
        }

        /// <summary>
        /// Works like FindOrCreate with write, but a new child also gets value and comment; an
        /// existing child keeps its own value and comment.
        /// </summary>
        public XmlItem FindNew(string key, string value,string comment, bool write)
        {
            var t = FindItem(key);
            if (t != null)
                return t;
            if (write)
            {
                var p = new XmlItem(key,value,comment);
                AddChild(p);
                return p;
            }
            return null;
        }
        // ReSharper disable once UnusedMember.Global
        public XmlItem FindOrCreate(string key, string param, string value)
        {
            // The new child carries the attribute that was searched for, so a later call with the
            // same arguments finds it.
            var t = FindItem(key, param, value);
            if (t != null)
                return t;
            var p = new XmlItem(key);
            p.AddParam(new XmlParam(param, value));
            AddChild(p);
            return p;
        }

        /// <summary>
        /// With write false nothing is created, and null tells the caller that no matching child
        /// exists.
        /// </summary>
        public XmlItem FindOrCreate(string key, string param, string value, bool write)
        {
            var t = FindItem(key, param, value);
            if (t != null)
                return t;
            if (!write)
                return null;
            var p = new XmlItem(key);
            p.AddParam(param, value);
            AddChild(p);
            return p;
        }

        private XmlParam FindParam(string key)
        {
            return _params.FirstOrDefault(e => IsSame(e.Name, key));
        }

        public object Get<T>(string key, T n)
        {
            // Converts the attribute text to the runtime type of n after upper-casing it. Scalars
            // parse in the current culture, a string is returned as it was stored, an absent
            // attribute returns n itself, and other types give null. Text that does not parse
            // makes the Parse call throw, whereas the array helpers fall back element by element.
            var v = FindParam(key);
            if (v == null)
                return n;
            var x = v.Value.ToUpper();
            switch (n)
            {
                case bool _:
                    return bool.Parse(x);
                case byte _:
                    return byte.Parse(x);
                case sbyte _:
                    return sbyte.Parse(x);
                case short _:
                    return short.Parse(x);
                case ushort _:
                    return ushort.Parse(x);
                case int _:
                    return int.Parse(x);
                case uint _:
                    return uint.Parse(x);
                case float _:
                    return float.Parse(x);
                case double _:
                    return double.Parse(x);
                case string _:
                    return v.Value;
                case bool[] _:
                    return GetBoolArray(v.Value);
                case int[] _:
                    return GetIntArray(v.Value);
                case float[] _:
                    return GetFloatArray(v.Value);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Reads the same way as Get, with upper-casing fixed to the current culture; the typed
        /// overload below calls this for reads.
        /// </summary>
        public object GetSet<T>(string key, T n)
        {
            var v = FindParam(key);
            if (v == null)
                return n;
            var x = v.Value.ToUpper(CultureInfo.CurrentCulture);

            switch (n)
            {
                case bool _:
                    return bool.Parse(x);
                case byte _:
                    return byte.Parse(x);
                case sbyte _:
                    return sbyte.Parse(x);
                case short _:
                    return short.Parse(x);
                case ushort _:
                    return ushort.Parse(x);
                case int _:
                    return int.Parse(x);
                case uint _:
                    return uint.Parse(x);
                case float _:
                    return float.Parse(x);
                case string _:
                    return v.Value;
                case bool[] _:
                    return GetBoolArray(v.Value);
                case int[] _:
                    return GetIntArray(v.Value);
                case float[] _:
                    return GetFloatArray(v.Value);
                default:
                    return null;
            }
        }

        /// <summary>
        /// With write the value is stored under the key and returned; otherwise the stored value
        /// is read as GetSet(key, n) reads it, or n when the key is absent.
        /// </summary>
        public T GetSet<T>(string key, T n, bool write)
        {
            if (!write)
                return (T)GetSet(key, n);
            // A bool[] is joined with commas so that GetBoolArray can split it again. A scalar
            // takes its string form through concatenation: 9600 becomes "9600", and a later
            // GetSet("baud", 0, false) parses it back to 9600.
            var v = n is bool[] a ? string.Join(",", a) : n + "";
            // An existing attribute is overwritten in place, so it keeps its position in the list
            // and in the written file.
            var p = FindParam(key);
            if (p == null)
                AddParam(key, v);
            else
                p.Value = v;
            return n;
        }

        /// <summary>
        /// There is no check for a child of the same name; FindItem then returns whichever was
        /// added first.
        /// </summary>
        public void AddChild(XmlItem item)
        {
            _items.Add(item);
        }

        public void AddParam(XmlParam param)
        {
            _params.Add(param);
        }

        /// <summary>
        /// Duplicate names are appended as well, but FindParam only ever sees the first.
        /// </summary>
        public void AddParam(String key, String value)
        {
            _params.Add(new XmlParam(key, value));
        }
        public void CleanItem()
        {
            _items.Clear();
        }

        public void CleanParam()
        {
            _params.Clear();
        }
        /// <summary>
        /// Output is built by repeated concatenation; values and parameter values are escaped,
        /// names and comments are written as they are.
        /// </summary>
        public String ToXml()
        {
            string m = "";

            // The comment goes on its own line before the indentation, so it starts at column
            // zero.
            if ((Comment != null) && (Comment.Length > 0))
            {
                //增加注释
                m = "<!--" + Comment + "-->\n";
            }

            // One tab is written per Level, so the root at Level 0 gets none.
            for (var i = 0; i < Level; i++)
            {
                m += "\t";
            }

            m = m + "<" + Name;

            if (_params.Count > 0)
                foreach (var v in _params)
                {
                    m += " ";
                    m += v.ToXml();
                }

            // An item with children writes them between its open and close tags, and its own Value
            // is not written.
            if (_items.Count > 0)
            {
                m += (">\n");

                for (var i = 0; i < _items.Count; i++)
                {
                    // Each child's Level is set here from its parent's, so indentation follows the
                    // tree whatever Level held before.
                    _items[i].Level = this.Level + 1;
                    m += _items[i].ToXml();
                }

                for (var i = 0; i < Level; i++)
                {
                    m += "\t";
                }
                m = m + "</" + Name + ">";
            }
            else
            {
                // Without children, a non-empty Value gives <name>escaped value</name>, and a null
                // or empty Value gives a self-closing <name/>. For example, Level 1, name port and
                // value COM1 give a tab, then <port>COM1</port>, then a newline.
                if (Value != null)
                {
                    if (Value.Length > 0)
                    {
                        m += (">");
                        m += SecurityElement.Escape(Value);
                        m = m + "</" + Name + ">";
                    }
                    else
                    {
                        m += ("/>");
                    }
                }
                else
                {
                    m += ("/>");
                }
            }
            m += ("\n");
            return m;
        }
        public override string ToString()
        {
            // Produces a debug view, not XML: one "|" per level, the value and the Level in
            // parentheses, and attributes unescaped, followed by every child recursively.
            string s = "";
            for (int i = 0; i < Level; i++)
            {
                s += "|";
            }
            s += "+:";
            s = s + "<" + Name + " ";
            if (Value != null)
            {
                s = s + ":(" + Value + ")";
            }
            //样式："<name key="param" ...>(NL)
            s = _params.Aggregate(s, (current, e) => current + e + " ");
            s = s + ">(" + Level + ")\n";
            s = _items.Aggregate(s, (current, e) => current + e);
            return s;
        }
    }
}
