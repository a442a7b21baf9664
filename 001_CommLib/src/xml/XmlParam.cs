/*
 * One XML attribute as a name and a string value, with constructors that turn bool, int, float and
 * list values into that string. ToXml escapes the value for writing, while ToString leaves it raw
 * for debugging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;

namespace CommLib.xml
{
    public class XmlParam
    {
        public string Name;
        public string Value;

        public XmlParam(string key, string val)
        {
            this.Name = key;
            this.Value = val;
        }

        // ReSharper disable once UnusedMember.Global
        public XmlParam(string key, bool val)
        {
            this.Name = key;
            this.Value = val ? "true" : "false";
        }

        // ReSharper disable once UnusedMember.Global
        public XmlParam(string key, int val)
        {
            this.Name = key;
            this.Value = val + "";
        }

        // ReSharper disable once UnusedMember.Global
        public XmlParam(string key, IReadOnlyList<int> val)
        {
            string v = "";
            this.Name = key;
            // A null list leaves Value null; otherwise the items are joined with commas and no
            // spaces, so {1, 2, 3} gives "1,2,3".
            if (val != null)
            {
                for (var i = 0; i < val.Count; i++)
                {
                    v += val[i];
                    if (i < val.Count - 1)
                        v += ",";
                }
                Value = v;
            }
        }

        // ReSharper disable once UnusedMember.Global
        public XmlParam(string key, float val)
        {
            this.Name = key;
            // A single float is written through concatenation in the current culture, which is the
            // culture float.Parse uses when XmlItem.Get reads it back.
            this.Value = val + "";
        }

        // ReSharper disable once UnusedMember.Global
        public XmlParam(string key, IReadOnlyList<float> val)
        {
            string v = "";
            this.Name = key;
            if (val != null)
            {
                for (var i = 0; i < val.Count; i++)
                {
                    // Invariant, so a decimal comma can't mix with the list's commas.
                    v += val[i].ToString(CultureInfo.InvariantCulture);
                    if (i < val.Count - 1)
                        v += ",";
                }
                Value = v;
            }
        }

        public String ToXml()
        {
            // SecurityElement.Escape turns &, <, >, " and ' into entities, and XmlParser decodes
            // them again with HtmlDecode. Names are written without escaping.
            return Name + "=\"" + SecurityElement.Escape(Value) + "\"";
        }

        public override string ToString()
        {
            return Name + "=\"" + Value + "\"";
        }
    }
}
