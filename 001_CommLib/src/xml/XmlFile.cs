/*
 * Ties one file path to an XML tree and moves that tree between the file and memory. Load runs
 * XmlParser over the file and returns its root item. Save writes the item's ToXml text through a
 * write-mode XmlStream, and the Update methods choose the direction by the write flag.
 */
using System;

namespace CommLib.xml
{
    public class XmlFile
    {
        private XmlItem _xmlItem;
        private readonly string _pathFile;

        public XmlFile(string file)
        {
            _pathFile = file;
        }

        // ReSharper disable once UnusedMember.Global
        public XmlFile(string file, XmlItem xmlItem)
        {
            _pathFile = file;
            _xmlItem = xmlItem;
        }

        /// <summary>
        /// 读写文件.
        /// </summary>
        /// <param name="write">为真时从界面写到文件,否则文件读取到界面.</param>
        public void Update(bool write)
        {
            if (write)
            {
                Save(_pathFile, _xmlItem);
            }else
            {
                _xmlItem = Load(_pathFile);
            }
        }

        /// <summary>
        /// On read it returns the loaded tree; after a save it returns the given item unchanged.
        /// The instance's own stored item is not touched.
        /// </summary>
        public XmlItem Update(XmlItem item,bool write)
        {
            if (write)
            {
                Save(_pathFile, item);
            }
            else
            {
                item = Load(_pathFile);
            }
            return item;
        }
        public static XmlItem Load(string path)
        {
            // A missing or unreadable file yields no marks, so Load returns null.
            XmlParser p = new XmlParser(path);
            return p.GetXmlItem();
        }

        public static void Save(string path, XmlItem item)
        {
            // Write mode opens with FileMode.Create, so the file is emptied before writing, and a
            // null item leaves an empty file.
            XmlStream s = new XmlStream(path, true);
            if (item != null)
            {
                String v = item.ToXml();
                s.Put(v);
            }
            s.Close();
        }
    }
}
