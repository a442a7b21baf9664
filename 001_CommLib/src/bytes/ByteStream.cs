/*
 * Reads and writes primitive values, strings and byte arrays as a stream of bytes moved by a
 * cursor, in little-endian order through Put and Get or big-endian order through PutMsb and
 * GetMsb. A stream has one of two backings. A growable list comes from the parameterless
 * constructor or a non-positive length; writes append to it and reads walk _pos from the front. A
 * fixed array comes from copied input, packed ushort or uint lists, or a positive length; reads
 * and writes share _pos. A write that does not fit returns false and writes nothing, and a read
 * that lacks enough bytes returns 0 or null and leaves _pos in place. GetData and Get4ByteData
 * hand back the contents, and Reset rewinds _pos and empties a list.
 */
namespace CommLib.bytes
{

using comm;
using System;
using System.Collections.Generic;
using System.Linq;


public class ByteStream
{
    private const bool DEBUG = false;
    private const string TAG = "ByteStream";

    /// <summary>
    /// The argument only picks the type to read, and its value is ignored. It reads little-endian
    /// and returns the value boxed, or null for an unsupported type. Like the other getters, the
    /// float and double branches give 0 when too few bytes remain.
    /// </summary>
    public object GetLsbX<T>(T d)
    {   // Type - not Object. Need to check type before casting otherwise type error!
        // Any nonzero byte reads as true. The checks test the runtime type of d, so a boxed value
        // passed as object works, while a null argument matches no branch and returns null without
        // reading.
        if (d is bool)
            return (GetUint8() != 0);
        else if (d is byte)
            return GetUint8();
        else if (d is sbyte)
            return GetInt8();
        // The boxed result keeps the picked type, so a caller must unbox to that same type, for
        // example (int)GetLsbX(0) and not (long)GetLsbX(0).
        if (d is short)
            return GetInt16();
        else if (d is ushort)
            return GetUint16();
        else if (d is int)
            return GetInt32();
        else if (d is uint)
            return GetUint32();
        else if (d is long)
            return GetInt64();
        else if (d is ulong)
            return GetUint64();
        // BitConverter decodes in the host's byte order, so these two branches are little-endian
        // only on a little-endian host.
        if (d is float)
            return GetArray(4) is byte[] f ? BitConverter.ToSingle(f, 0) : 0f;
        else if (d is double)
            return GetArray(8) is byte[] g ? BitConverter.ToDouble(g, 0) : 0.0;
        else
            return null;
    }


    /// <summary>
    /// This is the big-endian counterpart of GetLsbX, returning the same boxed value or null.
    /// </summary>
    public object GetMsbX<T>(T d)
    {   // Type - not Object. Need to check type before casting otherwise type error!
        if (d is bool)
            return (GetUint8() != 0);
        if (d is byte)
            return GetUint8();
        if (d is sbyte)
            return GetInt8();
        if (d is short)
            return GetInt16Msb();
        if (d is ushort)
            return GetUint16Msb();
        if (d is int)
            return GetInt32Msb();
        if (d is uint)
            return GetUint32Msb();
        if (d is long)
            return GetInt64Msb();
        if (d is ulong)
            return GetUint64Msb();
        // Reversing before BitConverter turns big-endian bytes into host order on a little-endian
        // host, e.g. stream bytes 3F 80 00 00 become 00 00 80 3F and decode to 1.0f.
        if (d is float)
            return GetArray(4) is byte[] f ? BitConverter.ToSingle(f.Reverse().ToArray(), 0) : 0f;
        if (d is double)
            return GetArray(8) is byte[] g ? BitConverter.ToDouble(g.Reverse().ToArray(), 0) : 0.0;
        return null;
    }

    /// <summary>
    /// Every Put has the same shape: a list backing appends and succeeds, while an array backing
    /// writes at _pos only if the whole value fits and otherwise writes nothing and returns false.
    /// True is stored as 1 and false as 0.
    /// </summary>
    public bool Put(bool d)
    {
        if (_list != null)
        {
            _list.Add((byte)(d ? 1 : 0));
            return (true);
        }
        else if (_pos < _array.Length)
        {
            _array[_pos++] = (byte)(d ? 1 : 0);
            return (true);
        }
        return false;
    }

    /// <summary>
    /// Writes the bytes from StringHelper.GetUBytes as they are; no length prefix or terminator is
    /// added here, so a reader must learn the length some other way.
    /// </summary>
    public bool Put(string s)
    {
        byte[] a = StringHelper.GetUBytes(s, "UTF-8");
        if (_list != null)
        {
            foreach (var c in a)
                _list.Add(c);
            return true;
        }
        else if (_pos < _array.Length && (_pos + a.Length) <= _array.Length)
        {
            foreach (var c in a)
                _array[_pos++] = c;
            return true;
        }
        return false;
    }

    public bool Put(byte d)
    {
        if (_list != null)
        {
            _list.Add(d);
            return (true);
        }
        if (_pos < _array.Length)
        {
            _array[_pos++] = d;
            return (true);
        }
        return false;
    }

    /// <summary>
    /// The cast keeps the bit pattern, so -1 is stored as 0xFF.
    /// </summary>
    public bool Put(sbyte d)
    {
        if (_list != null)
        {
            _list.Add((byte)d);
            return (true);
        }
        if (_pos < _array.Length)
        {
            _array[_pos++] = (byte)d;
            return (true);
        }
        return false;
    }

    /// <summary>
    /// A single byte has no order, so both PutMsb byte overloads behave exactly like Put.
    /// </summary>
    public bool PutMsb(byte d)
    {
        if (_list != null)
        {
            _list.Add(d);
            return (true);
        }
        if (_pos < _array.Length)
        {
            _array[_pos++] = d;
            return (true);
        }
        return false;
    }
    public bool PutMsb(sbyte d)
    {
        if (_list != null)
        {
            _list.Add((byte)d);
            return (true);
        }
        if (_pos < _array.Length)
        {
            _array[_pos++] = (byte)d;
            return (true);
        }
        return false;
    }

    /// <summary>
    /// Low byte first: 0x1234 is written as 34 12. The array test _pos + 1 &lt; length means two
    /// free slots remain.
    /// </summary>
    public bool Put(short d)
    {
        if (_list != null)
        {
            _list.Add((byte)((d >> 0) & 0xFF));
            _list.Add((byte)((d >> 8) & 0xFF));
            return (true);
        }
        if (_pos + 1 < _array.Length)
        {
            _array[_pos++] = (byte)((d >> 0) & 0xFF);
            _array[_pos++] = (byte)((d >> 8) & 0xFF);
            return (true);
        }
        return false;
    }

    public bool Put(ushort d)
    {
        if (_list != null)
        {
            _list.Add((byte)((d >> 0) & 0xFF));
            _list.Add((byte)((d >> 8) & 0xFF));
            return (true);
        }
        if (_pos + 1 < _array.Length)
        {
            _array[_pos++] = (byte)((d >> 0) & 0xFF);
            _array[_pos++] = (byte)((d >> 8) & 0xFF);
            return (true);
        }
        return false;
    }

    /// <summary>
    /// High byte first: 0x1234 is written as 12 34.
    /// </summary>
    public bool PutMsb(short d)
    {
        if (_list != null)
        {
            _list.Add((byte)((d >> 8) & 0xFF));
            _list.Add((byte)((d >> 0) & 0xFF));
            return (true);
        }
        if (_pos + 1 < _array.Length)
        {
            _array[_pos++] = (byte)((d >> 8) & 0xFF);
            _array[_pos++] = (byte)((d >> 0) & 0xFF);
            return (true);
        }
        return false;
    }

    public bool PutMsb(ushort d)
    {
        if (_list != null)
        {
            _list.Add((byte)((d >> 8) & 0xFF));
            _list.Add((byte)((d >> 0) & 0xFF));
            return (true);
        }
        if (_pos + 1 < _array.Length)
        {
            _array[_pos++] = (byte)((d >> 8) & 0xFF);
            _array[_pos++] = (byte)((d >> 0) & 0xFF);
            return (true);
        }
        return false;
    }

    /// <summary>
    /// 0x12345678 becomes 78 56 34 12. The array branch needs four free slots, which is what _pos +
    /// 3 &lt; length tests.
    /// </summary>
    public bool Put(int d)
    {
        if (_list != null)
        {
            _list.Add((byte)((d >> 0) & 0xFF));
            _list.Add((byte)((d >> 8) & 0xFF));
            _list.Add((byte)((d >> 16) & 0xFF));
            _list.Add((byte)((d >> 24) & 0xFF));
            return (true);
        }
        if (_pos + 3 < _array.Length)
        {
            _array[_pos++] = (byte)((d >> 0) & 0xFF);
            _array[_pos++] = (byte)((d >> 8) & 0xFF);
            _array[_pos++] = (byte)((d >> 16) & 0xFF);
            _array[_pos++] = (byte)((d >> 24) & 0xFF);
            return (true);
        }
        return false;
    }
    public bool Put(uint d)
    {
        if (_list != null)
        {
            _list.Add((byte)((d >> 0) & 0xFF));
            _list.Add((byte)((d >> 8) & 0xFF));
            _list.Add((byte)((d >> 16) & 0xFF));
            _list.Add((byte)((d >> 24) & 0xFF));
            return (true);
        }
        if (_pos + 3 < _array.Length)
        {
            _array[_pos++] = (byte)((d >> 0) & 0xFF);
            _array[_pos++] = (byte)((d >> 8) & 0xFF);
            _array[_pos++] = (byte)((d >> 16) & 0xFF);
            _array[_pos++] = (byte)((d >> 24) & 0xFF);
            return (true);
        }
        return false;
    }

    /// <summary>
    /// BitConverter.GetBytes gives the host's byte order, so this is little-endian only on a
    /// little-endian host. The check asks for four free slots.
    /// </summary>
    public bool Put(float f)
    {
        var a = BitConverter.GetBytes(f);
        if (_list != null)
        {
            foreach (var c in a)
                _list.Add(c);
            return true;
        }
        else if (_pos + 3 < _array.Length)
        {
            foreach (var c in a)
                _array[_pos++] = c;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as the float overload, with eight bytes and eight free slots.
    /// </summary>
    public bool Put(double f)
    {
        var a = BitConverter.GetBytes(f);
        if (_list != null)
        {
            foreach (var c in a)
                _list.Add(c);
            return true;
        }
        else if (_pos + 7 < _array.Length)
        {
            foreach (var c in a)
                _array[_pos++] = c;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 0x12345678 is written as 12 34 56 78.
    /// </summary>
    public bool PutMsb(int d)
    {
        if (_list != null)
        {
            _list.Add((byte)((d >> 24) & 0xFF));
            _list.Add((byte)((d >> 16) & 0xFF));
            _list.Add((byte)((d >> 8) & 0xFF));
            _list.Add((byte)((d >> 0) & 0xFF));
            return (true);
        }
        if (_pos + 3 < _array.Length)
        {
            _array[_pos++] = (byte)((d >> 24) & 0xFF);
            _array[_pos++] = (byte)((d >> 16) & 0xFF);
            _array[_pos++] = (byte)((d >> 8) & 0xFF);
            _array[_pos++] = (byte)((d >> 0) & 0xFF);
            return (true);
        }
        return false;
    }

    public bool PutMsb(uint d)
    {
        if (_list != null)
        {
            _list.Add((byte)((d >> 24) & 0xFF));
            _list.Add((byte)((d >> 16) & 0xFF));
            _list.Add((byte)((d >> 8) & 0xFF));
            _list.Add((byte)((d >> 0) & 0xFF));
            return (true);
        }
        if (_pos + 3 < _array.Length)
        {
            _array[_pos++] = (byte)((d >> 24) & 0xFF);
            _array[_pos++] = (byte)((d >> 16) & 0xFF);
            _array[_pos++] = (byte)((d >> 8) & 0xFF);
            _array[_pos++] = (byte)((d >> 0) & 0xFF);
            return (true);
        }
        return false;
    }

    /// <summary>
    /// The host-order bytes are reversed, giving big-endian output on a little-endian host; 1.0f is
    /// written as 3F 80 00 00.
    /// </summary>
    public bool PutMsb(float f)
    {
        var a = BitConverter.GetBytes(f);
        a = a.Reverse().ToArray();
        if (_list != null)
        {
            foreach (var c in a)
                _list.Add(c);
            return true;
        }
        else if (_pos + 3 < _array.Length)
        {
            foreach (var c in a)
                _array[_pos++] = c;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reverses the eight host-order bytes and needs eight free slots.
    /// </summary>
    public bool PutMsb(double f)
    {
        var a = BitConverter.GetBytes(f);
        a = a.Reverse().ToArray();
        if (_list != null)
        {
            foreach (var c in a)
                _list.Add(c);
            return true;
        }
        else if (_pos + 7 < _array.Length)
        {
            foreach (var c in a)
                _array[_pos++] = c;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Copies a unchanged with no length prefix. A partial copy never happens, since the array
    /// branch first needs room for all of a.
    /// </summary>
    public bool Put(byte[] a)
    {
        if (_list != null)
        {
            foreach (var c in a)
                _list.Add(c);
            return true;
        }
        else if (_pos + a.Length <= _array.Length)
        {
            foreach (var c in a)
                _array[_pos++] = c;
            return true;
        }
        return false;
    }

    /// <summary>
    /// In either backing, indexes past the end of a are skipped, so fewer than len bytes may be
    /// written.
    /// </summary>
    public bool Put(byte[] a, int offset, int len)
    {
        if (_list != null)
        {
            for (var i = 0; i < len; i++)
            {
                if (offset + i < a.Length)
                    _list.Add(a[offset + i]);
            }
            return true;
        }
        else if ((_pos + len) <= _array.Length)
        {
            // Example: a has 5 bytes, offset 3, len 4. Only a[3] and a[4] are written, yet the
            // array branch still required four free slots.
            for (var i = 0; i < len; i++)
            {
                if (offset + i < a.Length)
                    _array[_pos++] = a[offset + i];
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Writes exactly len bytes, padding with zeros or cutting short: a = {1,2} with len 4 gives 1
    /// 2 0 0, while a six-byte a with len 4 writes only its first four bytes.
    /// </summary>
    public bool Put(byte[] a, int len)
    {
        if (_list != null)
        {
            for (var i = 0; i < len; i++)
            {
                _list.Add(i < a.Length ? a[i] : (byte)0);
            }
            return true;
        }
        else if ((_pos + len) <= _array.Length)
        {
            for (var i = 0; i < len; i++)
            {
                _array[_pos++] = i < a.Length ? a[i] : (byte)0;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes a back to front, e.g. {1,2,3} becomes 3 2 1.
    /// </summary>
    public bool PutMsb(byte[] a)
    {
        if (_list != null)
        {
            for (var index = 0; index < a.Length; index++)
                _list.Add(a[a.Length - index - 1]);
            return true;
        }
        if ((_pos + a.Length) <= _array.Length)
        {
            for (var index = 0; index < a.Length; index++)
                _array[_pos++] = a[a.Length - index - 1];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the slice a[offset] to a[offset + len - 1] in reverse, e.g. offset 2 and len 3 give
    /// a[4], a[3], a[2]. Unlike the three-argument Put, no index is checked, so the slice must lie
    /// inside a.
    /// </summary>
    public bool PutMsb(byte[] a, int offset, int len)
    {
        if (_list != null)
        {
            for (var i = 0; i < len; i++)
                _list.Add(a[offset + len - i - 1]);
            return true;
        }
        if (_pos + len <= _array.Length)
        {
            for (var i = 0; i < len; i++)
                _array[_pos++] = a[offset + len - i - 1];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Array content is kept, so an array-backed stream can be read again or overwritten from the
    /// start. A list backing loses its bytes.
    /// </summary>
    public void Reset()
    {
        _pos = 0;
        _list?.Clear();
    }

    /// <summary>
    /// Reverses the whole backing, read and unread alike, and leaves _pos where it was. The array
    /// branch builds a new array, so an array earlier returned by GetData keeps its old order.
    /// </summary>
    public void Reverse()
    {
        if (_array != null && _array.Length > 1)
            _array = _array.Reverse().ToArray();
        _list?.Reverse();
    }

    /// <summary>
    /// A list backing is copied out. An array backing returns the internal array itself, whole and
    /// regardless of _pos, so changes to the result change the stream.
    /// </summary>
    public byte[] GetData()
    {
        if (_list != null)
            return _list.ToArray();
        return _array;
    }
    /// <summary>
    /// Pads a list backing with up to three zero bytes until its count is a multiple of four: 5
    /// bytes get 3 pads and 8 get none. The padding goes into the list itself and stays there. An
    /// array backing is returned unpadded.
    /// </summary>
    public byte[] Get4ByteData()
    {
        if (_list != null)
        {
            if (_list.Count % 4 != 0)
                this.Put((byte)(0x00));
            if (_list.Count % 4 != 0)
                this.Put((byte)(0x00));
            if (_list.Count % 4 != 0)
                this.Put((byte)(0x00));
        }
        if (_list != null)
            return _list.ToArray();
        return _array;
    }

    /// <summary>
    /// Only meaningful for the array backing. With a list backing _array is empty, so this is true.
    /// </summary>
    public bool IsEmpty()
    {
        if (_pos >= _array.Length)
            return (true);
        return (false);
    }
    /// <summary>
    /// Counts only the array backing; bytes in a list backing are not counted.
    /// </summary>
    public int GetRemainSize()
    {
        return _array.Length - _pos;
    }

    /// <summary>
    /// Shared read and write cursor for the array backing. With a list backing it is only the read
    /// cursor, since writes append and leave it alone.
    /// </summary>
    private int _pos;
    /// <summary>
    /// Starts empty rather than null, so the array checks in every Put and Get can run on a
    /// list-backed stream, where they simply fail.
    /// </summary>
    private byte[] _array = new byte[0];
    /// <summary>
    /// Non-null only for a list-backed stream; the array constructors leave it null.
    /// </summary>
    private readonly List<byte> _list;

    public ByteStream()
    {
        _pos = 0;
        _list = new List<byte>();
    }

    /// <summary>
    /// Stores a copy, so later changes to a do not affect the stream. A null a leaves the array
    /// empty.
    /// </summary>
    public ByteStream(byte[] a)
    {
        if (a != null)
            _array = (byte[])a.Clone();
        _pos = 0;
    }

    /// <summary>
    /// Packs each value low byte first, e.g. {0x1234} gives 34 12. A null list leaves an empty
    /// array backing, on which every Put fails and every Get returns 0 or null.
    /// </summary>
    public ByteStream(IReadOnlyList<ushort> a)
    {
        if (a != null)
        {
            _array = new byte[a.Count * 2];
            for (var i = 0; i < a.Count; i++)
            {
                _array[i * 2 + 0] = (byte)((a[i] >> 0) & 0xFF);
                _array[i * 2 + 1] = (byte)((a[i] >> 8) & 0xFF);
            }
        }
        _pos = 0;
    }

    /// <summary>
    /// Four bytes per value, low byte first: {0x11223344} gives 44 33 22 11.
    /// </summary>
    public ByteStream(IReadOnlyList<uint> a)
    {
        if (a != null)
        {
            _array = new byte[a.Count * 4];
            for (var i = 0; i < a.Count; i++)
            {
                _array[i * 4 + 0] = (byte)((a[i] >> 0) & 0xFF);
                _array[i * 4 + 1] = (byte)((a[i] >> 8) & 0xFF);
                _array[i * 4 + 2] = (byte)((a[i] >> 16) & 0xFF);
                _array[i * 4 + 3] = (byte)((a[i] >> 24) & 0xFF);
            }
        }
        _pos = 0;
    }

    /// <summary>
    /// A positive len gives a zero-filled array of that size to write into. Zero or a negative len
    /// gives a list backing instead.
    /// </summary>
    public ByteStream(int len)
    {
        if (len > 0)
        {
            _array = new byte[len];
            _pos = 0;
        }
        else
        {
            if (_list == null)
                _list = new List<byte>();
            else
                _list.Clear();
        }
    }

    /// <summary>
    /// In every Get and GetMsb overload the argument only picks the overload and its value is
    /// ignored, e.g. Get(0) reads an int and Get((short)0) reads a short.
    /// </summary>
    public byte Get(byte d) { return (GetUint8()); }
    public sbyte Get(sbyte d) { return (GetInt8()); }
    /// <summary>
    /// GetUint8Msb and GetInt8Msb read one byte just like GetUint8 and GetInt8.
    /// </summary>
    public byte GetMsb(byte d) { return (GetUint8Msb()); }
    public sbyte GetMsb(sbyte d) { return (GetInt8Msb()); }
    public short Get(short d) { return (GetInt16()); }
    public ushort Get(ushort d) { return (GetUint16()); }
    public short GetMsb(short d) { return (GetInt16Msb()); }
    public ushort GetMsb(ushort d) { return (GetUint16Msb()); }
    public int Get(int d) { return (GetInt32()); }
    public uint Get(uint d) { return (GetUint32()); }
    /// <summary>
    /// Returns 0 when fewer than four bytes remain, which cannot be told apart from a stored 0.0f.
    /// </summary>
    public float Get(float d)
    {
        byte[] a = GetArray(4);
        if (a != null)
            return (BitConverter.ToSingle(a, 0));
        return (0.0f);
    }
    /// <summary>
    /// Needs eight bytes; as with float, a short read gives 0.0.
    /// </summary>
    public double Get(double d)
    {
        byte[] a = GetArray(8);
        if (a != null)
            return (BitConverter.ToDouble(a, 0));
        return (0.0);
    }
    public int GetMsb(int d) { return (GetInt32Msb()); }
    public uint GetMsb(uint d) { return (GetUint32Msb()); }
    public long Get(long d) { return (GetInt64()); }
    public ulong Get(ulong d) { return (GetUint64()); }

    // MSB
    public float GetMsb(float d)
    {
        byte[] a = GetArray(4);
        if (a != null)
        {
            // Reversal to host order matches what PutMsb(float) wrote.
            a = a.Reverse().ToArray();
            return (BitConverter.ToSingle(a, 0));
        }
        return (0.0f);
    }

    // MSB
    public double GetMsb(double d)
    {
        byte[] a = GetArray(8);
        if (a != null)
        {
            a = a.Reverse().ToArray();
            return (BitConverter.ToDouble(a, 0));
        }
        return (0.0);
    }

    /// <summary>
    /// Returns null when fewer than l bytes remain.
    /// </summary>
    public byte[] Get(byte[] d, int l) { return (GetArray(l)); }
    public long GetMsb(long d) { return (GetInt64Msb()); }
    public ulong GetMsb(ulong d) { return (GetUint64Msb()); }
    public byte[] GetMsb(byte[] d, int l) { return (GetArrayMsb(l)); }




    /// <summary>
    /// Every reader tries the list first and then the array. On a list-backed stream without enough
    /// bytes the array check also fails because _array is empty, so 0 comes back and _pos stays.
    /// </summary>
    public byte GetUint8()
    {
        if (_list != null && _pos < _list.Count)
            return _list[_pos++];
        if (_pos < _array.Length)
        {
            return (_array[_pos++]);
        }
        return (0);
    }

    /// <summary>
    /// The byte is reinterpreted as signed in the default unchecked context, so 0xFF gives -1.
    /// </summary>
    public sbyte GetInt8()
    {
        if (_list != null && _pos < _list.Count)
            return (sbyte)_list[_pos++];
        if (_pos < _array.Length)
        {
            return (sbyte)(_array[_pos++] & 0xFF);
        }
        return (0);
    }

    public byte GetUint8Msb()
    {
        if (_list != null && _pos < _list.Count)
            return _list[_pos++];
        if (_pos < _array.Length)
        {
            return (_array[_pos++]);
        }
        return (0);
    }

    public sbyte GetInt8Msb()
    {
        if (_list != null && _pos < _list.Count)
            return (sbyte)_list[_pos++];
        if (_pos < _array.Length)
        {
            return ((sbyte)_array[_pos++]);
        }
        return (0);
    }

    /// <summary>
    /// Low byte first: 34 12 gives 0x1234. Two bytes must remain, or 0 is returned without moving
    /// _pos.
    /// </summary>
    public ushort GetUint16()
    {
        if (_list != null && _pos + 1 < _list.Count)
        {
            var a = (ushort)_list[_pos++];
            var b = (ushort)_list[_pos++];
            return ((ushort)(((a) & 0xFF) | (((b) & 0xFF) << 8)));
        }
        if (_pos + 1 < _array.Length)
        {
            var a = (ushort)_array[_pos++];
            var b = (ushort)_array[_pos++];
            return ((ushort)(((a) & 0xFF) | (((b) & 0xFF) << 8)));
        }
        return (0);
    }

    /// <summary>
    /// The (short) cast wraps, so FF FF gives -1 and 00 80 gives -32768.
    /// </summary>
    public short GetInt16()
    {
        if (_list != null && _pos + 1 < _list.Count)
        {
            var a = (short)_list[_pos++];
            var b = (short)_list[_pos++];
            return ((short)(((a) & 0xFF) | (((b) & 0xFF) << 8)));
        }
        if (_pos + 1 < _array.Length)
        {
            var a = (short)_array[_pos++];
            var b = (short)_array[_pos++];
            return ((short)(((a) & 0xFF) | (((b) & 0xFF) << 8)));
        }
        return (0);
    }

    /// <summary>
    /// The first byte is the high one: 12 34 gives 0x1234.
    /// </summary>
    public short GetInt16Msb()
    {
        if (_list != null && _pos + 1 < _list.Count)
        {
            var a = (short)_list[_pos++];
            var b = (short)_list[_pos++];
            return ((short)(((b) & 0xFF) | (((a) & 0xFF) << 8)));
        }
        if (_pos + 1 < _array.Length)
        {
            var a = (short)_array[_pos++];
            var b = (short)_array[_pos++];
            return ((short)(((b) & 0xFF) | (((a) & 0xFF) << 8)));
        }
        return (0);
    }

    public ushort GetUint16Msb()
    {
        if (_list != null && _pos + 1 < _list.Count)
        {
            var a = _list[_pos++];
            var b = _list[_pos++];
            return ((ushort)(((b) & 0xFF) | ((a & 0xFF) << 8)));
        }
        if (_pos + 1 < _array.Length)
        {
            var a = (ushort)_array[_pos++];
            var b = (ushort)_array[_pos++];
            return ((ushort)(((b) & 0xFF) | ((a & 0xFF) << 8)));
        }
        return (0);
    }

    /// <summary>
    /// 78 56 34 12 gives 0x12345678. A last byte of 0x80 or more shifts into the sign bit and gives
    /// a negative int.
    /// </summary>
    public int GetInt32()
    {
        if (_list != null && _pos + 3 < _list.Count)
        {
            var a = (int)_list[_pos++];
            var b = (int)_list[_pos++];
            var c = (int)_list[_pos++];
            var d = (int)_list[_pos++];
            return (((a) & 0xFF) | (((b) & 0xFF) << 8) | (((c) & 0xFF) << 16) | (((d) & 0xFF) << 24));
        }
        if (_pos + 3 < _array.Length)
        {
            var a = (int)_array[_pos++];
            var b = (int)_array[_pos++];
            var c = (int)_array[_pos++];
            var d = (int)_array[_pos++];
            return (((a) & 0xFF) | (((b) & 0xFF) << 8) | (((c) & 0xFF) << 16) | (((d) & 0xFF) << 24));
        }
        return (0);
    }

    /// <summary>
    /// Reading into uint variables keeps d &lt;&lt; 24 unsigned, so a last byte of 0x80 or more
    /// gives a large positive value rather than a negative one.
    /// </summary>
    public uint GetUint32()
    {
        if (_list != null && _pos + 3 < _list.Count)
        {
            uint a = _list[_pos++];
            uint b = _list[_pos++];
            uint c = _list[_pos++];
            uint d = _list[_pos++];
            return (((a) & 0xFF) | (((b) & 0xFF) << 8) | (((c) & 0xFF) << 16) | (((d) & 0xFF) << 24));
        }
        if (_pos + 3 < _array.Length)
        {
            uint a = _array[_pos++];
            uint b = _array[_pos++];
            uint c = _array[_pos++];
            uint d = _array[_pos++];
            return (((a) & 0xFF) | (((b) & 0xFF) << 8) | (((c) & 0xFF) << 16) | (((d) & 0xFF) << 24));
        }
        return (0);
    }

    /// <summary>
    /// Mirror of GetInt32: the first byte is the most significant.
    /// </summary>
    public int GetInt32Msb()
    {
        if (_list != null && _pos + 3 < _list.Count)
        {
            var a = (int)_list[_pos++];
            var b = (int)_list[_pos++];
            var c = (int)_list[_pos++];
            var d = (int)_list[_pos++];
            return (((d) & 0xFF) | (((c) & 0xFF) << 8) | (((b) & 0xFF) << 16) | (((a) & 0xFF) << 24));
        }
        if (_pos + 3 < _array.Length)
        {
            var a = (int)_array[_pos++];
            var b = (int)_array[_pos++];
            var c = (int)_array[_pos++];
            var d = (int)_array[_pos++];
            return (((d) & 0xFF) | (((c) & 0xFF) << 8) | (((b) & 0xFF) << 16) | (((a) & 0xFF) << 24));
        }
        return (0);
    }

    public uint GetUint32Msb()
    {
        if (_list != null && _pos + 3 < _list.Count)
        {
            uint a = _list[_pos++];
            uint b = _list[_pos++];
            uint c = _list[_pos++];
            uint d = _list[_pos++];
            return (((d) & 0xFF) | (((c) & 0xFF) << 8) | (((b) & 0xFF) << 16) | (((a) & 0xFF) << 24));
        }
        if (_pos + 3 < _array.Length)
        {
            uint a = _array[_pos++];
            uint b = _array[_pos++];
            uint c = _array[_pos++];
            uint d = _array[_pos++];
            return (((d) & 0xFF) | (((c) & 0xFF) << 8) | (((b) & 0xFF) << 16) | (((a) & 0xFF) << 24));
        }
        return (0);
    }

    /// <summary>
    /// Each byte is widened to Int64 before shifting. C# masks an int shift count to five bits, so
    /// an int shifted by 32 would not move at all.
    /// </summary>
    public Int64 GetInt64()
    {
        if (_list != null && _pos + 7 < _list.Count)
        {
            var a = (Int64)_list[_pos++];
            var b = (Int64)_list[_pos++];
            var c = (Int64)_list[_pos++];
            var d = (Int64)_list[_pos++];
            var e = (Int64)_list[_pos++];
            var f = (Int64)_list[_pos++];
            var g = (Int64)_list[_pos++];
            var h = (Int64)_list[_pos++];
            return (((a) & 0xFF) | (((b) & 0xFF) << 8) | (((c) & 0xFF) << 16) | (((d) & 0xFF) << 24) |
                    (((e) & 0xFF) << 32) | (((f) & 0xFF) << 40) | (((g) & 0xFF) << 48) | (((h) & 0xFF) << 56));
        }
        if (_pos + 7 < _array.Length)
        {
            var a = (Int64)_array[_pos++];
            var b = (Int64)_array[_pos++];
            var c = (Int64)_array[_pos++];
            var d = (Int64)_array[_pos++];
            var e = (Int64)_array[_pos++];
            var f = (Int64)_array[_pos++];
            var g = (Int64)_array[_pos++];
            var h = (Int64)_array[_pos++];
            return (((a) & 0xFF) | (((b) & 0xFF) << 8) | (((c) & 0xFF) << 16) | (((d) & 0xFF) << 24) |
                    (((e) & 0xFF) << 32) | (((f) & 0xFF) << 40) | (((g) & 0xFF) << 48) | (((h) & 0xFF) << 56));
        }
        return (0);
    }

    public UInt64 GetUint64()
    {
        if (_list != null && _pos + 7 < _list.Count)
        {
            UInt64 a = _list[_pos++];
            UInt64 b = _list[_pos++];
            UInt64 c = _list[_pos++];
            UInt64 d = _list[_pos++];
            UInt64 e = _list[_pos++];
            UInt64 f = _list[_pos++];
            UInt64 g = _list[_pos++];
            UInt64 h = _list[_pos++];
            return (((a) & 0xFF) | (((b) & 0xFF) << 8) | (((c) & 0xFF) << 16) | (((d) & 0xFF) << 24) |
                    (((e) & 0xFF) << 32) | (((f) & 0xFF) << 40) | (((g) & 0xFF) << 48) | (((h) & 0xFF) << 56));
        }
        if (_pos + 7 < _array.Length)
        {
            UInt64 a = _array[_pos++];
            UInt64 b = _array[_pos++];
            UInt64 c = _array[_pos++];
            UInt64 d = _array[_pos++];
            UInt64 e = _array[_pos++];
            UInt64 f = _array[_pos++];
            UInt64 g = _array[_pos++];
            UInt64 h = _array[_pos++];
            return (((a) & 0xFF) | (((b) & 0xFF) << 8) | (((c) & 0xFF) << 16) | (((d) & 0xFF) << 24) |
                    (((e) & 0xFF) << 32) | (((f) & 0xFF) << 40) | (((g) & 0xFF) << 48) | (((h) & 0xFF) << 56));
        }
        return (0);
    }

    /// <summary>
    /// Same widening as GetInt64, with the first byte placed highest.
    /// </summary>
    public Int64 GetInt64Msb()
    {
        if (_list != null && _pos + 7 < _list.Count)
        {
            var a = (Int64)_list[_pos++];
            var b = (Int64)_list[_pos++];
            var c = (Int64)_list[_pos++];
            var d = (Int64)_list[_pos++];
            var e = (Int64)_list[_pos++];
            var f = (Int64)_list[_pos++];
            var g = (Int64)_list[_pos++];
            var h = (Int64)_list[_pos++];
            return (((h) & 0xFF) | (((g) & 0xFF) << 8) | (((f) & 0xFF) << 16) | (((e) & 0xFF) << 24) |
                    (((d) & 0xFF) << 32) | (((c) & 0xFF) << 40) | (((b) & 0xFF) << 48) | (((a) & 0xFF) << 56));
        }
        if (_pos + 7 < _array.Length)
        {
            var a = (Int64)_array[_pos++];
            var b = (Int64)_array[_pos++];
            var c = (Int64)_array[_pos++];
            var d = (Int64)_array[_pos++];
            var e = (Int64)_array[_pos++];
            var f = (Int64)_array[_pos++];
            var g = (Int64)_array[_pos++];
            var h = (Int64)_array[_pos++];
            return (((h) & 0xFF) | (((g) & 0xFF) << 8) | (((f) & 0xFF) << 16) | (((e) & 0xFF) << 24) |
                    (((d) & 0xFF) << 32) | (((c) & 0xFF) << 40) | (((b) & 0xFF) << 48) | (((a) & 0xFF) << 56));
        }
        return (0);
    }

    public UInt64 GetUint64Msb()
    {
        if (_list != null && _pos + 7 < _list.Count)
        {
            UInt64 a = _list[_pos++];
            UInt64 b = _list[_pos++];
            UInt64 c = _list[_pos++];
            UInt64 d = _list[_pos++];
            UInt64 e = _list[_pos++];
            UInt64 f = _list[_pos++];
            UInt64 g = _list[_pos++];
            UInt64 h = _list[_pos++];
            return (((h) & 0xFF) | (((g) & 0xFF) << 8) | (((f) & 0xFF) << 16) | (((e) & 0xFF) << 24) |
                    (((d) & 0xFF) << 32) | (((c) & 0xFF) << 40) | (((b) & 0xFF) << 48) | (((a) & 0xFF) << 56));
        }
        if (_pos + 7 < _array.Length)
        {
            UInt64 a = _array[_pos++];
            UInt64 b = _array[_pos++];
            UInt64 c = _array[_pos++];
            UInt64 d = _array[_pos++];
            UInt64 e = _array[_pos++];
            UInt64 f = _array[_pos++];
            UInt64 g = _array[_pos++];
            UInt64 h = _array[_pos++];
            return (((h) & 0xFF) | (((g) & 0xFF) << 8) | (((f) & 0xFF) << 16) | (((e) & 0xFF) << 24) |
                    (((d) & 0xFF) << 32) | (((c) & 0xFF) << 40) | (((b) & 0xFF) << 48) | (((a) & 0xFF) << 56));
        }
        return (0);
    }

    /// <summary>
    /// Reads len bytes, up to and including the last one. When the read is refused it returns null
    /// and _pos is unchanged.
    /// </summary>
    public byte[] GetArray(int len)
    {
        // A len of 0 returns an empty array without moving _pos.
        if (_list != null && _pos + len <= _list.Count)
        {
            var a = new byte[len];
            for (var i = 0; i < len; i++)
                a[i] = _list[_pos++];
            return (a);
        }
        if (_pos + len <= _array.Length)
        {
            var a = new byte[len];
            for (var i = 0; i < len; i++)
                a[i] = _array[_pos++];
            return (a);
        }
        return (null);
    }

    /// <summary>
    /// Returns the len bytes reversed. It returns null for len &lt;= 0 or when too few bytes
    /// remain.
    /// </summary>
    public byte[] GetArrayMsb(int len)
    {
        // A len of 0 or less returns null here, while GetArray returns an empty array for 0.
        if (len > 0)
        {
            if (_list != null)
            {
                if ((_pos + len <= _list.Count))
                {
                    var a = new byte[len];
                    // Filling from the end reverses the bytes as they are read: stream bytes 1 2 3
                    // give {3,2,1}.
                    for (var i = 0; i < len; i++)
                        a[len - 1 - i] = _list[_pos++];
                    return (a);
                }
            }
            else if ((_pos + len) <= _array.Length)
            {
                var a = new byte[len];
                for (var i = 0; i < len; i++)
                    a[len - 1 - i] = _array[_pos++];
                return (a);
            }
        }
        return (null);
    }
}

}
