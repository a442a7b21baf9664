/*
 * Holds one tag read by XmlParser: its name, any text that followed an opening tag, its
 * attributes, and flags that tell an end tag, a self-closing tag and a comment apart. XmlParser
 * collects these in document order and turns the list into XmlItem objects.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CommLib.xml
{
    public class XmlMark
    {
        public string Name;
        public string Value;
        public bool IsEnd;
        public bool IsSimple;
        public bool IsComment;
        public readonly List<XmlParam> Params = new List<XmlParam>();

        public XmlMark()
        {

        }
        public XmlMark(string key)
        {
            this.Name = key;
        }

        // ReSharper disable once UnusedMember.Global
        public XmlMark(string key, string val)
        {
            this.Name = key;
            this.Value = val;
        }

        // ReSharper disable once UnusedMember.Global
        public XmlMark(string key, string val, IEnumerable<XmlParam> pars)
        {
            this.Name = key;
            this.Value = val;
            Params.AddRange(pars);
        }

        /// <summary>
        /// Compares names without regard to case in the current culture; a null mark never matches.
        /// </summary>
        public bool IsMatch(XmlMark m)
        {
            return (m != null) && this.Name.ToUpper(CultureInfo.CurrentCulture).
                                   Equals(m.Name.ToUpper(CultureInfo.CurrentCulture));
        }
        public override string ToString()
        {
            // Debug text only, with each attribute followed by a comma.
            string p = "";
            if (Params.Count > 0)
                p = Params.Aggregate(p, (current, e) => current + e + ",");
            return "{name:(" + Name + "),value:(" + Value + "),end:(" + IsEnd +
                      "),single:(" + IsSimple + "),param{" + p + "}}";
        }
    }
}
