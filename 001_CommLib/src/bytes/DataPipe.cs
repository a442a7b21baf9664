/*
 * Buffers bytes in a fixed-size ring. PipeIn copies bytes in at the write index, PipeOut removes
 * them from the read index, and both indexes wrap modulo the buffer length. Size is derived from
 * the two indexes, so the ring holds at most length minus one bytes, which keeps a full ring
 * distinct from an empty one. GetAt, its wider variants and the IReadOnlyList view peek at unread
 * bytes without consuming them. PipeIn and PipeOut lock the instance.
 */
namespace CommLib.bytes
{

using System.Collections.Generic;


public class DataPipe : IReadOnlyList<byte>
{
    private const bool DEBUG = true;
    private const bool DEBUG_INOUT = false;
    private const string TAG = "DataPipe";

    /// <summary>
    /// len is the ring size; at most len - 1 bytes can be held at once.
    /// </summary>
    public DataPipe(int len)
    {
        _posInp = 0;
        _posOut = 0;
        _buffer = new byte[len];
    }

    /// <summary>
    /// Yields the unread bytes, oldest first, without consuming them.
    /// </summary>
    public IEnumerator<byte> GetEnumerator()
    {
        for (int index = 0; index < Size(); index++)
        {
            yield return GetAt(index);
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int Count => Size();
    public byte this[int index] => GetAt(index);

    public int PipeIn(byte[] data, int start, int len)
    {
        lock (this)
        {
            // The strict < keeps one slot free: with length 8 and 3 bytes held, a 5-byte write is
            // refused because 3 + 5 is not below 8.
            if (Size() + len < _buffer.Length)
            {
                for (var i = 0; i < len; i++)
                    _buffer[(_posInp++) % _buffer.Length] = data[i + start];
                _posInp %= _buffer.Length;
                return _posInp;
            }
            else
            {
                // A refused write dumps the contents to the console. The counter is never reset,
                // so from the seventh refusal on, each refusal also clears the pipe and drops the
                // unread data.
                Dump();
                if (_errorCount++ > 5)
                    Clear();
            }
        }
        return (-1);
    }

    public int PipeIn(byte[] data)
    {
        lock (this)
        {
            // The lock is reentrant, so PipeIn taking it again is fine.
            return PipeIn(data, 0, data.Length);
        }
    }

    private int PipeOut(ref byte[] data, int start, int len)
    {
        lock (this)
        {
            // Nothing is taken unless len bytes are held. Consumed slots are overwritten with the
            // byte 'w'.
            if (Size() >= len)
            {
                for (var i = 0; i < len; i++)
                {
                    data[i + start] = _buffer[_posOut % _buffer.Length];
                    _buffer[_posOut % _buffer.Length] = (byte)'w';
                    _posOut++;
                }
                _posOut %= _buffer.Length;
                return (_posOut);
            }
            return (-1);
        }
    }

    /// <summary>
    /// Fills the whole of data, so at least data.Length bytes must be held. Returns the new read
    /// index or -1.
    /// </summary>
    public int PipeOut(ref byte[] data)
    {
        lock (this)
        {
            if (data != null)
                return PipeOut(ref data, 0, data.Length);
        }
        return (-1);
    }

    /// <summary>
    /// Returns the len oldest bytes, or null with nothing consumed when fewer are held.
    /// </summary>
    public byte[] PipeOut(int len)
    {
        List<byte> data = new List<byte>();
        lock (this)
        {
            if (Size() >= len)
            {
                for (var i = 0; i < len; i++)
                {
                    data.Add(_buffer[_posOut % _buffer.Length]);
                    _buffer[_posOut % _buffer.Length] = (byte)'w';
                    _posOut++;
                }
                _posOut %= _buffer.Length;
                return data.ToArray();
            }
            return (null);
        }
    }

    /// <summary>
    /// pos counts from the read index, so 0 is the oldest unread byte. An out-of-range pos gives 0.
    /// </summary>
    public byte GetAt(int pos)
    {
        if (pos < 0 || pos >= Size())
            return (0);
        return (_buffer[(_posOut + pos) % _buffer.Length]);
    }

    /// <summary>
    /// Low byte first: held bytes 34 12 at pos 0 give 0x1234.
    /// </summary>
    public ushort GetAtU16(int pos)
    {
        if (pos < 0 || pos >= Size())
            return (0);
        return ((ushort)((0 | _buffer[(_posOut + pos + 0) % _buffer.Length]) | (_buffer[(_posOut + pos + 1) % _buffer.Length] << 8)));
    }

    public uint GetAtU32(int pos)
    {
        if (pos < 0 || pos >= Size())
            return (0);
        return (0 + (uint)(_buffer[(_posOut + pos + 0) % _buffer.Length] << 0) + (uint)(_buffer[(_posOut + pos + 1) % _buffer.Length] << 8) + (uint)(_buffer[(_posOut + pos + 2) % _buffer.Length] << 16) + (uint)(_buffer[(_posOut + pos + 3) % _buffer.Length] << 24));
    }

    /// <summary>
    /// Example: length 8, read index 6, write index 2. The write index has wrapped, so Size is 2 +
    /// 8 - 6 = 4.
    /// </summary>
    public int Size()
    {
        if (_posInp >= _posOut)
            return (_posInp - _posOut);
        return (_posInp + _buffer.Length - _posOut);
    }

    /// <summary>
    /// Matches PipeIn's limit of length - 1 bytes.
    /// </summary>
    public bool IsFull()
    {
        return (this.Size() >= _buffer.Length - 1);
    }

    public bool IsEmpty()
    {
        return (this.Size() == 0);
    }

    public void Clear()
    {
        _posOut = 0;
        _posInp = 0;
        for (var i = 0; i < _buffer.Length; i++)
            _buffer[i] = (byte)0;
    }


    private void Dump()
    {
        System.Console.Write("Pipe[{0}]=", Size());
        System.Console.Write("{");
        for (var i = 0; i < Size(); i++)
            System.Console.Write("{0,2:X2},", GetAt(i));
    }

    private int _posInp;
    private int _posOut;
    private readonly byte[] _buffer;
    private int _errorCount;
}

}
