/*
 * One token from XmlStream.ReadWord: its kind, its text and the mode it was read in, 0 for markup
 * and 1 for element text.
 */
using System;

namespace CommLib.xml
{
    public class XmlWord
    {
        public EXmlType Type;
        public String Value;
        public int Level;
        public XmlWord(EXmlType t,String v)
        {
            this.Type = t;
            this.Value = v;
        }

        // ReSharper disable once UnusedMember.Global
        public XmlWord(EXmlType t, String v,int l)
        {
            this.Type = t;
            this.Value = v;
            this.Level = l;
        }

        public override string ToString()
        {
            // Debug form, for example (type=XML_IDENT,value='port',level=0).
            return String.Format("(type={0},value='{1}',level={2})", Type, this.Value, Level);
        }
    }
}
