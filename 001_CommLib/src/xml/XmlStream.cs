/*
 * A byte cursor over a whole file for reading XML, and a plain UTF-8 writer for saving it. In read
 * mode the file is loaded into a buffer once. ReadWord then turns the bytes at the cursor into one
 * XmlWord at a time (tag brackets, names, '=', quoted strings, comments or element text) and moves
 * the cursor past it. Push and Pop save and restore the cursor so a caller can look ahead and back
 * out. In write mode nothing is read, and Put appends encoded text to the file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CommLib.xml
{
    public class XmlStream
    {
        private const Boolean DEBUG = false;
        private readonly string _path;
        /// <summary>
        /// Index of the next byte to read: GetChar advances it, and UnGetChar and Pop move it back.
        /// </summary>
        private int _pos;
        private byte[] _buffer;
        private FileStream _fs;
        private readonly bool _isWrite;
        /// <summary>
        /// Cursor positions saved by Push and restored by Pop in last-in, first-out order.
        /// </summary>
        private Stack<int> _stack = new Stack<int>();
        public XmlStream(String file, bool write)
        {
            _path = file;
            _isWrite = write;

            Open();
        }


        /// <summary>
        /// Close also runs here, so a stream that was never closed releases its file when it is
        /// collected.
        /// </summary>
        ~XmlStream()
        {
            _stack.Clear();
            _stack = null;
            Close();
        }
        private void Open()
        {
            // Open errors are printed and swallowed. The buffer then stays null and IsEnd reports
            // true, so a missing file parses as empty.
            try
            {
                if (_isWrite)
                {
                    _fs = new FileStream(_path, FileMode.Create);
                }
                else
                {
                    _fs = new FileStream(_path, FileMode.Open, FileAccess.Read);
                    _buffer = new Byte[_fs.Length];
                    _fs.Read(_buffer, 0, (Int32)_fs.Length);
                }
            }
            catch (FileNotFoundException)
            {
                Console.WriteLine("File Not Found : " + _path);
            }
            catch (IOException e)
            {
                Console.WriteLine("IO Error:" + e.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error:" + e.Message);
            }
        }

        // ReSharper disable once UnusedMember.Global
        public void Open(string filePath)
        {
            _fs?.Close();
            // Read mode uses OpenOrCreate here, so a missing file is created empty instead of
            // causing an error.
            _fs = new FileStream(filePath, _isWrite ? FileMode.Create : FileMode.OpenOrCreate);
            if (_isWrite)
                return;

            _buffer = new Byte[_fs.Length];
            _fs.Read(_buffer, 0, (Int32)_fs.Length);
        }

        public void Close()
        {
            _fs?.Close();
        }

        public void Push()
        {
            _stack.Push(_pos);
        }

        public void Pop()
        {
            _pos = _stack.Pop();
        }
        private char GetChar()
        {
            // Each byte becomes one char as it stands, with no text decoding on read. Past the end
            // '\0' is returned and the cursor does not move.
            if (_buffer != null && _pos < _buffer.Length)
                return (char)(_buffer[_pos++]);
            return '\0';
        }

        private void UnGetChar(int n)
        {
            // The cursor only moves back when that many bytes have been read, so it never drops
            // below 0.
            if (_pos >= n)
                _pos -= n;
        }

        private int GetItem(int n)
        {
            if (_buffer == null)
                return 0;
            // Peeks n bytes ahead without moving the cursor; beyond the buffer it gives 0, which
            // matches no markup byte.
            if ((_pos + n) >= _buffer.Length)
                return 0;
            return _buffer[_pos + n];
        }

        private static readonly byte[] CommentStart = { (byte)'!', (byte)'-', (byte)'-' };
        private static readonly byte[] CommentEnd = { (byte)'-', (byte)'-', (byte)'>' };

        /// <summary>
        /// Returns true only when every byte of a matches the buffer at the same offset from the
        /// cursor. Near the end, the missing bytes read as 0 and the match fails.
        /// </summary>
        private bool FindByte(IReadOnlyList<byte> a)
        {
            byte k = 0;
            int n = a.Count;

            for (int i = 0; i < n; i++)
            {
                if (this.GetItem(i) == a[i])
                {
                    k++;
                }
            }
            return (k >= n);
        }

        public bool IsEnd()
        {
            return _buffer == null || _pos >= _buffer?.Length;
        }

        private static bool IsSpace(int c)
        {
            return c == 32 || c == 13 || c == 10 || c == 9;
        }

        /// <summary>
        /// Letters, digits, _, $ and @ make up names, so a-b reads as the name a followed by an
        /// unknown '-'.
        /// </summary>
        private static bool IsAscii(int c)
        {
            if (c >= 'a' && c <= 'z')
                return true;
            if (c >= 'A' && c <= 'Z')
                return true;
            if (c == '_' || c == '$' || c == '@')
                return true;
            return c >= '0' && c <= '9';
        }
        /// <summary>
        /// Level 0 reads markup and level 1 reads element text; whitespace before a word is skipped
        /// in both. At the end of the buffer GetChar gives '\0', which falls to the default case
        /// and, in markup mode, yields an unknown word.
        /// </summary>
        public XmlWord ReadWord(int level)
        {
            var type = EXmlType.XML_UNKNOW;
            string value = "";

            var c = GetChar();

            while (IsSpace(c))
                c = GetChar();

            switch (c)
            {
                case '<' :
                    // The '<' has already been consumed, so this checks the next three bytes for
                    // "!--". The comment text is everything up to "-->" or the end, so <!-- hi -->
                    // gives " hi ".
                    if (FindByte(CommentStart))
                    {
                        GetChar();
                        GetChar();
                        GetChar();
                        while (!FindByte(CommentEnd) && !IsEnd())
                        {
                            c = GetChar();
                            value += c.ToString();
                        }

                        if (FindByte(CommentEnd))
                        {
                            // Skips the "-->", so the next call starts right after the comment.
                            for (int i = 0; i < CommentEnd.Length; i++)
                            {
                                GetChar();
                            }
                        }
                        type = EXmlType.XML_COMMENT;
                    }
                    else
                    {
                        // A '<' followed by '/' forms the single word "</", and the '/' is
                        // consumed here.
                        if (GetItem(0) == '/')
                        {
                            c = GetChar();
                            type = EXmlType.XML_L_END;
                            value = "</";
                        }
                        else
                        {
                            type = EXmlType.XML_L_BAR;
                            value = c.ToString();
                        }
                    }

                    break;
                case '>' :
                    type = EXmlType.XML_R_BAR;
                    value = c.ToString();
                    break;
                case '/':
                    // A '/' not followed by '>' leaves the word unknown with empty text.
                    if (GetItem(0) == '>')
                    {
                        c = GetChar();
                        type = EXmlType.XML_R_END;
                        value = "/>";
                    }
                    break;
                case '=':
                    type = EXmlType.XML_EQU;
                    value = c.ToString();
                    break;
                // The text runs to the next double quote, which is consumed but not kept. A quote
                // inside the text cannot be written, and an unterminated string stops at the end
                // of the buffer.
                case '"':
                    type = EXmlType.XML_STRING;
                    c = GetChar();
                    while (c != '"')
                    {
                        if (IsEnd())
                        {
                            break;
                        }
                        value += c.ToString();
                        c = GetChar();
                    }
                    if(value.Contains("\""))
                        value = value.Substring(1, value.Length - 1);
                    break;
                default:
                    if (level == 0)
                    {
                        if (IsAscii(c))
                        {
                            type = EXmlType.XML_IDENT;
                            while (IsAscii(c))
                            {
                                value += c.ToString();
                                c = GetChar();
                            }
                            // Steps back past the first non-identifier character so the next call
                            // reads it; at the end nothing was read, so there is no step back.
                            if (c != '\0')
                                UnGetChar(1);
                        }
                        else
                        {
                            type = EXmlType.XML_UNKNOW;
                            value = c.ToString();
                        }
                    }
                    else
                    {
                        type = EXmlType.XML_DATA;
                        value = c.ToString();
                        c = GetChar();
                        // A '<' inside a value ends it; entities such as &lt; are not decoded.
                        while (c != '<')
                        {
                            if (IsEnd())
                            {
                                break;
                            }
                            value += c.ToString();
                            c = GetChar();
                        }
                        if (c != '\0')
                            UnGetChar(1);
                    }
                    break;
            }

            // Level records which mode produced the word.
            return new XmlWord(type, value) { Level = level };

        }

        public void Put(String s)
        {
            // Encoded as UTF-8 with no byte-order mark; in read mode the text is silently dropped.
            Byte[] b = System.Text.Encoding.UTF8.GetBytes(s);
            if (_isWrite)
            {
                _fs?.Write(b, 0, b.Length);
            }
        }
        public override string ToString()
        {
            return "{...}";
        }
    }
}
