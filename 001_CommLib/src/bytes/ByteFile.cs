/*
 * Serializes and deserializes values through one symmetric API. The same ReadWrite call, or the &
 * operator, writes its argument when the instance was built for writing, and otherwise reads a
 * value of that type and returns it. Each constructor sets one backing stream: a file opened by
 * path, a MemoryStream over a caller's array, or a caller's stream. _streamType records which one
 * it is. All scalar, string and byte-array overloads go through Rw, which leaves the encoding to
 * ByteObject. Records implementing IByteReadWrite drive the same instance through OnReadWrite, so
 * one method body serves both directions and field order must match on both sides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CommLib.bytes
{
    public class ByteFile : IDisposable
    {
        private const bool DEBUG = false;
        private const int STREAM_TYPE_FILE = 0;
        private const int STREAM_TYPE_BYTE = 1;
        private const int STREAM_TYPE_USER = 2;
        private const int STREAM_TYPE_MAX = 3;

        /// <summary>
        /// Selects which of the three stream fields Rw and ReadAll use. Each constructor sets only
        /// the matching field, so the other two stay null.
        /// </summary>
        private readonly int _streamType;
        /// <summary>
        /// Fixed at construction. For every ReadWrite call it decides whether the argument is
        /// written, or whether a value is read from the stream and returned.
        /// </summary>
        private readonly bool _write;
        private string _filePath;
        private MemoryStream _byteStream;
        private FileStream _fileStream;
        private Stream _userStream;

        /// <summary>
        /// Opens the file at once. If opening fails, this throws an IOException, so no read or
        /// write runs without a stream.
        /// </summary>
        public ByteFile(string path, bool write)
        {
            _filePath = path;
            _write = write;
            _streamType = STREAM_TYPE_FILE;
            if (!Open())
                throw new IOException("Cannot open " + path);
        }

        /// <summary>
        /// Wraps the first size bytes of data. The MemoryStream cannot grow past size, so with
        /// write true a write beyond size throws NotSupportedException.
        /// </summary>
        public ByteFile(byte[] data, int size, bool write)
        {
            _write = write;
            _byteStream = new MemoryStream(data, 0, size, write);
            _streamType = STREAM_TYPE_BYTE;
        }

        /// <summary>
        /// Always a reader, since _write is false, starting at the array's first byte.
        /// </summary>
        public ByteFile(byte[] data)
        {
            _write = false;
            _byteStream = new MemoryStream(data);
            _streamType = STREAM_TYPE_BYTE;
        }

        /// <summary>
        /// The caller's stream is used as given, and Dispose closes it, so the caller hands over
        /// its lifetime.
        /// </summary>
        public ByteFile(Stream stream, bool write)
        {
            _write = write;
            _userStream = stream;
            _streamType = STREAM_TYPE_USER;
        }

        /// <summary>
        /// Flushes and closes whichever stream is set and then nulls it, so a second call does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (_fileStream != null)
            {
                _fileStream.Flush();
                _fileStream.Close();
                _fileStream = null;
            }

            if (_byteStream != null)
            {
                _byteStream.Close();
                _byteStream.Dispose();
                _byteStream = null;
            }

            if (_userStream != null)
            {
                _userStream.Close();
                _userStream.Dispose();
                _userStream = null;
            }
        }

        /// <summary>
        /// Releases the same streams as Dispose when the object is collected without Dispose having
        /// run.
        /// </summary>
        ~ByteFile()
        {
            //文件路径
            _filePath = null;
            if (_fileStream != null)
            {
                _fileStream.Close();
                _fileStream.Dispose();
                _fileStream = null;
            }
            if (_byteStream != null)
            {
                _byteStream.Close();
                _byteStream.Dispose();
                _byteStream = null;
            }
            if (_userStream != null)
            {
                _userStream.Close();
                _userStream.Dispose();
                _userStream = null;
            }
        }

        /// <summary>
        /// 把一行读或写的每个字节转化为 如 01,02 转化为 "01,02,"
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        public static String Dump(IEnumerable<byte> array)
        {
            if (array == null) return "{null}";
            StringBuilder str = new StringBuilder();
            foreach (byte t in array)
            {
                // Each byte becomes two uppercase hex digits and a comma, e.g. {0x01, 0xFF} gives
                // "01,FF,". An empty sequence gives an empty string.
                str.AppendFormat("{0,0:X2},", t);
            }

            return str.ToString();
        }

        /// <summary>
        /// Returns true at once for memory and caller streams. For a file it opens only while
        /// _fileStream is null and swallows every exception, so failure shows up only as a false
        /// return, which the path constructor turns into an IOException.
        /// </summary>
        bool Open()
        {
            if (_streamType != STREAM_TYPE_FILE)
                return true;
            if (_fileStream == null)
            {
                if (_write)
                {
                    try
                    {
                        // Create truncates, so a shorter payload leaves no old tail bytes behind.
                        _fileStream = new FileStream(_filePath, FileMode.Create);
                    }
                    catch (IOException)
                    {
                    }
                    catch (NotSupportedException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    try
                    {
                        // Read mode opens an existing file read-only. A missing or locked file
                        // leaves _fileStream null.
                        _fileStream = new FileStream(_filePath, FileMode.Open, FileAccess.Read);
                    }
                    catch (FileNotFoundException)
                    {
                    }
                    catch (FileLoadException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return _fileStream != null;
        }

        /// <summary>
        /// Closes only a file stream; memory and caller streams stay open until Dispose. After
        /// this, Rw on a file instance sees a null stream and writes nothing.
        /// </summary>
        public void Close()
        {
            if (_fileStream != null)
            {
                _fileStream.Flush();
                _fileStream.Close();
                _fileStream = null;
            }
        }

        /// <summary>
        /// 判断某些操作是否通用,这里是
        /// 专门判定该数据流是是写或读
        /// </summary>
        /// <returns></returns>
        public bool IsWrite()
        {
            return _write;
        }

        /// <summary>
        /// Returns a new array sized to the stream's Length, read from the current position. The
        /// result is null when that length is zero or no stream is set.
        /// </summary>
        public byte[] ReadAll()
        {
            byte[] buf;
            Stream stream;
            switch (_streamType)
            {
                case STREAM_TYPE_FILE:
                    stream = _fileStream;
                    break;
                case STREAM_TYPE_BYTE:
                    stream = _byteStream;
                    break;
                case STREAM_TYPE_USER:
                    stream = _userStream;
                    break;
                default:
                    return null;
            }
            // A stream that can't seek has no length, so it is first copied to memory.
            if (stream != null && !stream.CanSeek)
            {
                MemoryStream ms = new MemoryStream();
                stream.CopyTo(ms);
                ms.Position = 0;
                stream = ms;
            }
            // A null stream gives size 0 and so a null result.
            int size = (int)(stream?.Length ?? 0);
            if (size > 0)
            {
                buf = new byte[size];
                stream?.Read(buf, 0, buf.Length);
            }
            else
            {
                buf = null;
            }

            return buf;
        }

        /// <summary>
        /// In write mode it writes obj's full encoding. In read mode it rebuilds the same layout
        /// from the stream (one type byte, an optional four-byte length, then the body) and loads
        /// it back into obj.
        /// </summary>
        private ByteObject Rw(ByteObject obj)
        {
            byte[] head = new byte[1];
            byte[] size;
            byte[] body;
            // For types without a length prefix the body length is obj's own size minus the type
            // byte, e.g. a size of 5 leaves 4 body bytes. Types that need a size overwrite this
            // value from the stream.
            int bodySize = obj.getSize() - 1;  //对象大小扣除类型

            Stream stream;
            switch (_streamType)
            {
                case STREAM_TYPE_FILE:
                    stream = _fileStream;
                    break;
                case STREAM_TYPE_BYTE:
                    stream = _byteStream;
                    break;
                case STREAM_TYPE_USER:
                    stream = _userStream;
                    break;
                default:
                    return obj;
            }

            if (_write)
            {
                byte[] objBuf = obj.toBytes();
                // A null encoding or a null stream writes nothing and raises no error.
                if (objBuf != null && stream != null)
                    stream.Write(objBuf, 0, objBuf.Length);
            }
            else
            {
                //获取类型数据
                stream?.Read(head, 0, head.Length);
                if (obj.IsNeedSize())
                {
                    //获取大小
                    size = new byte[4];
                    stream?.Read(size, 0, size.Length);
                    // The four length bytes are decoded by ByteObject.bytesToInt, so the writer's
                    // length prefix must come from the same ByteObject encoding.
                    bodySize = ByteObject.bytesToInt(size, 0);
                }
                else
                {
                    size = null;
                }

                if (bodySize > 0)
                {
                    //获取数据
                    body = stream != null ? ReadBody(stream, bodySize) : new byte[bodySize];
                }
                else
                {
                    body = null;
                }

                //混合数据
                byte[] buf = ByteObject.bytesToMix(head, size, body);
                if (buf.Length > 0)
                    obj.fromBytes(buf, 0);
            }

            return obj;
        }

        /// <summary>
        /// Reads exactly bodySize bytes or throws EndOfStreamException. A seekable stream is
        /// checked up front, so an oversized length prefix fails before any chunk is allocated. The
        /// loop is needed because Read may return fewer bytes than asked: a bodySize of 200000
        /// arrives in chunks of 81920, 81920 and 36160.
        /// </summary>
        private static byte[] ReadBody(Stream stream, int bodySize)
        {
            if (stream.CanSeek && bodySize > stream.Length - stream.Position)
                throw new EndOfStreamException();
            byte[] chunk = new byte[Math.Min(bodySize, 81920)];
            using (MemoryStream ms = new MemoryStream())
            {
                int remaining = bodySize;
                while (remaining > 0)
                {
                    int n = stream.Read(chunk, 0, Math.Min(chunk.Length, remaining));
                    if (n <= 0)
                        throw new EndOfStreamException();
                    ms.Write(chunk, 0, n);
                    remaining -= n;
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Every typed overload follows one pattern. The argument is wrapped in a ByteObject,
        /// passed through Rw, checked with CheckType against the argument's type, and the stored
        /// value is returned. In read mode the argument picks the overload, and the result holds
        /// what was read.
        /// </summary>
        public bool ReadWrite(bool n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getBool();
        }

        public byte ReadWrite(byte n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getByte();
        }

        public sbyte ReadWrite(sbyte n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getSbyte();
        }

        public char ReadWrite(char n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getChar();
        }

        public short ReadWrite(short n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getShort();
        }

        public ushort ReadWrite(ushort n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getUshort();
        }

        public int ReadWrite(int n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getInt();
        }

        public uint ReadWrite(uint n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getUint();
        }

        public long ReadWrite(long n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getLong();
        }

        public ulong ReadWrite(ulong n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getUlong();
        }

        public decimal ReadWrite(decimal n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getDecimal();
        }

        public float ReadWrite(float n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getFloat();
        }

        public double ReadWrite(double n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getDouble();
        }

        public string ReadWrite(string n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getString();
        }

        public byte[] ReadWrite(byte[] n)
        {
            ByteObject obj = Rw(new ByteObject(n));
            obj.CheckType(n);
            return obj.getByteArray();
        }

        public ByteObject ReadWrite(ByteObject n)
        {
            return Rw(new ByteObject(n));
        }

        /// <summary>
        /// Lets a record serialize itself field by field through this same instance. A null
        /// argument reads and writes nothing and comes back as null.
        /// </summary>
        public IByteReadWrite ReadWrite(IByteReadWrite n)
        {
            n?.OnReadWrite(this);
            return n;
        }

        /// <summary>
        /// Writes the count as an int and then each element. Reading takes the count, clears the
        /// list and fills it with that many new T read in order; e.g. a three-element list is
        /// stored as the int 3 followed by three records. A null list skips the count as well, so
        /// writer and reader must both pass null or both pass a list.
        /// </summary>
        public List<T> ReadWrite<T>(List<T> list) where T : IByteReadWrite, new()
        {
            if (list != null)
            {
                int count = list.Count;
                count = ReadWrite(count);
                if (IsWrite())
                {
                    foreach (T t in list)
                    {
                        t.OnReadWrite(this);
                    }
                }
                else
                {
                    list.Clear();
                    for (int i = 0; i < count; i++)
                    {
                        T t = new T();
                        t.OnReadWrite(this);
                        list.Add(t);
                    }
                }

                return list;
            }

            return null;
        }

        /// <summary>
        /// No count is stored. The reader must supply an array of the same length with its elements
        /// already created, and each element's OnReadWrite runs in array order.
        /// </summary>
        public T[] ReadWrite<T>(T[] array) where T : IByteReadWrite
        {
            if (array != null)
            {
                foreach (T t in array)
                {
                    t.OnReadWrite(this);
                }

                return array;
            }

            return null;
        }

        /// <summary>
        /// For an array-backed instance this returns a copy of the stream's whole Length. With the
        /// (data, size, write) constructor that is size bytes, whether or not all of them were
        /// written. Other stream kinds give null.
        /// </summary>
        public byte[] GetWriteBuffer()
        {
            if (_streamType == STREAM_TYPE_BYTE)
                return _byteStream.ToArray();
            return null;
        }
        
        /// <summary>
        /// The &amp; operators let callers write value = file &amp; value, which reads or writes
        /// exactly as the matching ReadWrite overload.
        /// </summary>
        public static bool operator &(ByteFile bs, bool b)
        {
            return bs.ReadWrite(b);
        }

        public static byte operator &(ByteFile bs, byte b)
        {
            return bs.ReadWrite(b);
        }

        public static sbyte operator &(ByteFile bs, sbyte b)
        {
            return bs.ReadWrite(b);
        }

        public static short operator &(ByteFile bs, short b)
        {
            return bs.ReadWrite(b);
        }

        public static ushort operator &(ByteFile bs, ushort b)
        {
            return bs.ReadWrite(b);
        }

        public static int operator &(ByteFile bs, int b)
        {
            return bs.ReadWrite(b);
        }

        public static uint operator &(ByteFile bs, uint b)
        {
            return bs.ReadWrite(b);
        }

        public static long operator &(ByteFile bs, long b)
        {
            return bs.ReadWrite(b);
        }

        public static ulong operator &(ByteFile bs, ulong b)
        {
            return bs.ReadWrite(b);
        }

        public static decimal operator &(ByteFile bs, decimal b)
        {
            return bs.ReadWrite(b);
        }

        public static float operator &(ByteFile bs, float b)
        {
            return bs.ReadWrite(b);
        }

        public static double operator &(ByteFile bs, double b)
        {
            return bs.ReadWrite(b);
        }

        public static char operator &(ByteFile bs, char b)
        {
            return bs.ReadWrite(b);
        }

        public static string operator &(ByteFile bs, string b)
        {
            return bs.ReadWrite(b);
        }

        public static byte[] operator &(ByteFile bs, byte[] b)
        {
            return bs.ReadWrite(b);
        }

        public static ByteObject operator &(ByteFile bs, ByteObject b)
        {
            return bs.ReadWrite(b);
        }

        public static IByteReadWrite operator &(ByteFile bs, IByteReadWrite b)
        {
            return bs.ReadWrite(b);
        }
    }
}
