/*
 * Reads an XML file into a tree of XmlItem objects in two passes. The constructor tokenizes the
 * whole file through XmlStream and collects one XmlMark per tag or comment in document order,
 * stopping at the first tag it cannot read. GetXmlItem then builds the tree from that flat list on
 * first use and caches it. Attribute values and element text are HTML-decoded, which reverses the
 * escaping done when writing.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace CommLib.xml
{
    public class XmlParser
    {
        private const Boolean DEBUG = true;
        private int _level;
        private XmlItem _root;
        private readonly List<XmlMark> _list = new List<XmlMark>();

        public XmlParser(String file)
        {
            Console.WriteLine("Xml Open File:" + file);
            Parser(file);
        }

        /// <summary>
        /// Reads name = "value" triples into the mark until a word breaks the pattern, then returns
        /// that word so the caller can see how the tag ended. For &lt;port baud="9600"&gt; it adds
        /// baud and returns the &gt; word.
        /// </summary>
        private static XmlWord ParserParam(XmlStream xs, XmlMark m)
        {
            XmlWord t;

            do
            {
                var p = new XmlParam("", "");

                t = xs.ReadWord(0);

                if (t.Type != EXmlType.XML_IDENT)
                {
                    return t;
                }
                p.Name = t.Value;
                t = xs.ReadWord(0);
                if (t.Type != EXmlType.XML_EQU)
                {
                    return t;
                }
                t = xs.ReadWord(0);
                if (t.Type != EXmlType.XML_STRING)
                {
                    return t;
                }
                p.Value = WebUtility.HtmlDecode(t.Value);
                m.Params.Add(p);
            } while (!xs.IsEnd());
            return t;
        }

        private XmlMark ParserMark(XmlStream xs)
        {
            var m = new XmlMark();
            XmlWord t = xs.ReadWord(0);
            if (t.Type == EXmlType.XML_COMMENT)
            {
                m.Name = "comment";
                m.Value = t.Value;
                m.IsComment = true;
                return m;
            }

            // Anything other than < or </ ends the parse with null. The error is printed only
            // while input remains, because trailing whitespace at the end of the file reads as an
            // unknown word.
            if (t.Type != EXmlType.XML_L_BAR && t.Type != EXmlType.XML_L_END)
            {
                if (!xs.IsEnd())
                {
                    Console.WriteLine("ERROR : 左括号不匹配 != (" + t + ")");
                }
                return null;
            }

            m.IsEnd = t.Type == EXmlType.XML_L_END;
            t = xs.ReadWord(0);

            if (t.Type == EXmlType.XML_COMMENT)
            {
                m.Name = "comment";
                m.Value = t.Value;
                m.IsComment = true;
                return m;
            }

            if (t.Type != EXmlType.XML_IDENT)
            {
                Console.WriteLine("ERROR : 期待标识符不对 != (" + t + ")");
                return null;
            }

            m.Name = t.Value;

            t = ParserParam(xs, m);

            // /> ends a self-closing tag, which has no text.
            if (t.Type == EXmlType.XML_R_END)
            {
                m.IsSimple = true;
                _level--;
            }
            else if (t.Type == EXmlType.XML_R_BAR)
            {
                _level++;
                //这里需要检查是不是有数据
                xs.Push();
                // With the position saved, one word is read in data mode. If it is text it becomes
                // the value; otherwise the position is restored so the next tag is read again.
                // ReadWord skips leading spaces but keeps trailing ones, so <baud> 9600 </baud>
                // gives the value "9600 ".
                t = xs.ReadWord(1);

                if (t.Type == EXmlType.XML_DATA)
                {
                    //匹配了
                    m.Value = WebUtility.HtmlDecode(t.Value);
                }
                else
                {
                    //没有匹配
                    xs.Pop();
                }

            }
            else if ( t.Type == EXmlType.XML_COMMENT)
            {
                m.Name = "comment";
                m.Value = t.Value;
                m.IsComment = true;
                return m;
            }
            else
            {
                Console.WriteLine("ERROR : 未知单词 (" + t.Value + ")");
                return null;
            }
            return m;
        }

        public XmlItem GetXmlItem()
        {
            // The tree is built on the first call and cached, and a file with no marks gives null.
            return _root ?? (_root = MakeItem(_list));
        }

        /// <summary>
        /// Rebuilds the tree from the flat list of marks with a stack; the first mark that is no
        /// comment becomes the root, and comments are dropped.
        /// </summary>
        private static XmlItem MakeItem(IReadOnlyList<XmlMark> l)
        {
            if (l == null)
                return null;
            if (l.Count == 0)
                return null;
            var s = new Stack<XmlItem>();

            var level = 0;
            var first = 0;
            // Leading comments are skipped, but the loop stops at the last mark, so a list made
            // only of comments makes that last comment the root.
            while (first < l.Count - 1 && l[first].IsComment)
                first++;
            var r = new XmlItem(l[first]);

            s.Push(r);

            level++;
            for (var i = first + 1; i < l.Count; i++)
            {
                XmlMark m = l[i];
                var item = new XmlItem(m);
                // Every mark gets the current depth before comments are dropped, so the root's
                // children get Level 1.
                item.Level = level;
                if (m.IsComment)
                    continue;
                if (m.IsSimple)
                {
                    s.Peek().AddChild(item);
                    continue;
                }
                // An end mark pops the top item without comparing names. Text read after an end
                // tag is discarded together with the end mark.
                if (m.IsEnd)
                {
                    level--;
                    s.Pop();

                }
                else
                {
                    // An opening tag becomes a child of the current top and then the new top, so
                    // the marks up to its end tag land inside it. For
                    // <cfg><port/><dev></dev></cfg>, the root cfg gets the children port and dev.
                    s.Peek().AddChild(item);
                    s.Push(item);
                    level++;
                }
            }

            return r;
        }

        private int Parser(XmlStream xs)
        {
            if (xs == null)
                return 0;
            while (!xs.IsEnd())
            {
                XmlMark m = ParserMark(xs);
                // Stops at the first mark that cannot be read but keeps the marks collected so
                // far, so a damaged file yields a partial tree.
                if (null == m)
                    break;
                _list.Add(m);
            }

            return _list.Count;
        }

        private int Parser(string filePath)
        {
            if (filePath == null)
                return 0;

            var xs = new XmlStream(filePath, false);

            var count = Parser(xs);
            xs.Close();
            return count;
        }

        public override string ToString()
        {
            return GetXmlItem().ToString();
        }
    }
}
