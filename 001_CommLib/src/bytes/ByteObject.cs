/*
 * Wraps one typed value, with an optional name, and converts it to and from a tagged byte layout:
 * one type byte, then a little-endian payload, with a 4-byte length or count before strings, byte
 * arrays and lists. Constructors pick the tag by overload or by a runtime type test, and only the
 * field matching that tag carries meaning. getSize and the static CheckSize overloads give the
 * encoded length ahead of time. toBytes allocates exactly getSize() bytes and fills them through
 * the static integer helpers, while fromBytes reads the tag, decodes the matching payload and
 * returns the next position, so list elements decode one after another by recursion. Equality,
 * hashing and text output are built from the same fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CommLib.bytes
{
    /// <summary>
    /// ⾃带名字和类型保存的数值对象
    /// </summary>
    public class ByteObject : IEquatable<ByteObject>
    {
        private const bool DEBUG = false;

        /// <summary>
        /// Set only by the (string, object) constructor and the copy constructor; toBytes does not
        /// write it and fromBytes does not read it, so a name is lost on a round trip through
        /// bytes.
        /// </summary>
        private string _name = "";

        /// <summary>
        /// Tag that selects which of the value fields below is meaningful. Its numeric value is the
        /// first byte of every encoding, so it must fit in a byte to survive toBytes/fromBytes.
        /// </summary>
        private EVarType _type;
        private bool _boolValue;
        private sbyte _sbyteValue;
        private byte _byteValue;
        private short _shortValue;
        private ushort _ushortValue;
        private int _intValue;
        private uint _uintValue;
        private long _longValue;
        private ulong _ulongValue;
        private decimal _decimalValue;
        private float _floatValue;
        private double _doubleValue;
        private char _charValue;
        private String _stringValue;
        private byte[] _arrayValue;
        private List<ByteObject> _listValue;

        /// <summary>
        /// Held only so getValue/GetValue can return it; toBytes writes just the tag byte for this
        /// type and fromBytes restores nothing for it.
        /// </summary>
        private IByteReadWrite _objectValue;

        /// <summary>
        /// Each single-argument constructor sets the tag and the one matching field; every other
        /// value field keeps its default, and those defaults still take part in Equals(ByteObject)
        /// and GetHashCode.
        /// </summary>
        public ByteObject(bool n)
        {
            _type = EVarType.VAR_TYPE_BOOL;
            _boolValue = n;
        }
        public ByteObject(byte n)
        {
            _type = EVarType.VAR_TYPE_BYTE;
            _byteValue = n;
        }
        public ByteObject(sbyte n)
        {
            _type = EVarType.VAR_TYPE_SBYTE;
            _sbyteValue = n;
        }
        public ByteObject(char n)
        {
            _type = EVarType.VAR_TYPE_CHAR;
            _charValue = n;
        }
        public ByteObject(short n)
        {
            _type = EVarType.VAR_TYPE_SHORT;
            _shortValue = n;
        }
        public ByteObject(ushort n)
        {
            _type = EVarType.VAR_TYPE_USHORT;
            _ushortValue = n;
        }
        public ByteObject(int n)
        {
            _type = EVarType.VAR_TYPE_INT;
            _intValue = n;
        }
        public ByteObject(uint n)
        {
            _type = EVarType.VAR_TYPE_UINT;
            _uintValue = n;
        }
        public ByteObject(long n)
        {
            _type = EVarType.VAR_TYPE_LONG;
            _longValue = n;
        }
        public ByteObject(ulong n)
        {
            _type = EVarType.VAR_TYPE_ULONG;
            _ulongValue = n;
        }
        public ByteObject(decimal n)
        {
            _type = EVarType.VAR_TYPE_DECIMAL;
            _decimalValue = n;
        }
        public ByteObject(float n)
        {
            _type = EVarType.VAR_TYPE_FLOAT;
            _floatValue = n;
        }
        public ByteObject(double n)
        {
            _type = EVarType.VAR_TYPE_DOUBLE;
            _doubleValue = n;
        }
        public ByteObject(string n)
        {
            _type = EVarType.VAR_TYPE_STRING;
            _stringValue = n;
        }
        /// <summary>
        /// The array reference is stored, not copied, so later changes to the caller's array show
        /// up in this object's encoding and text.
        /// </summary>
        public ByteObject(byte[] n)
        {
            _type = EVarType.VAR_TYPE_ARRAY;
            _arrayValue = n;
        }
        /// <summary>
        /// The list is stored by reference; elements added to it afterwards are counted by getSize
        /// and written by toBytes.
        /// </summary>
        public ByteObject(List<ByteObject> n)
        {
            _type = EVarType.VAR_TYPE_LIST;
            _listValue = n;
        }
        /// <summary>
        /// An object value encodes as the tag byte alone (getSize returns 1), so it cannot be
        /// rebuilt from bytes.
        /// </summary>
        public ByteObject(IByteReadWrite n)
        {
            _type = EVarType.VAR_TYPE_OBJECT;
            _objectValue = n;
        }
        /// <summary>
        /// Shallow copy: value-type fields are duplicated, but the string, array, list and object
        /// references are shared, so changing the list or array through either instance affects
        /// both.
        /// </summary>
        public ByteObject(ByteObject n)
        {
            this._name = n._name;
            this._type = n._type;
            _boolValue = n._boolValue;
            _sbyteValue = n._sbyteValue;
            _byteValue = n._byteValue;
            _shortValue = n._shortValue;
            _ushortValue = n._ushortValue;
            _intValue = n._intValue;
            _uintValue = n._uintValue;
            _longValue = n._longValue;
            _ulongValue = n._ulongValue;
            _decimalValue = n._decimalValue;
            _floatValue = n._floatValue;
            _doubleValue = n._doubleValue;
            _charValue = n._charValue;
            _decimalValue = n._decimalValue;
            _stringValue = n._stringValue;
            _arrayValue = n._arrayValue;
            _listValue = n._listValue;
            _objectValue = n._objectValue;
        }
        /// <summary>
        /// Chooses the tag from the boxed runtime type, which must match exactly: 5 gives INT, 5L
        /// gives LONG and (byte)5 gives BYTE. A null, a byte array, a list or any other type
        /// matches no branch, so _type keeps its default value and no value field is set; only the
        /// name is stored.
        /// </summary>
        public ByteObject(string s, object n)
        {
            _name = s;
            if (n is bool)
            {
                _type = EVarType.VAR_TYPE_BOOL;
                _boolValue = (bool)n;
            }
            else if (n is byte)
            {
                _type = EVarType.VAR_TYPE_BYTE;
                _byteValue = (byte)n;
            }
            else if (n is sbyte)
            {
                _type = EVarType.VAR_TYPE_SBYTE;
                _sbyteValue = (sbyte)n;
            }
            else if (n is short)
            {
                _type = EVarType.VAR_TYPE_SHORT;
                _shortValue = (short)n;
            }
            else if (n is ushort)
            {
                _type = EVarType.VAR_TYPE_USHORT;
                _ushortValue = (ushort)n;
            }
            else if (n is char)
            {
                _type = EVarType.VAR_TYPE_CHAR;
                _charValue = (char)n;
            }
            else if (n is int)
            {
                _type = EVarType.VAR_TYPE_INT;
                _intValue = (int)n;
            }
            else if (n is uint)
            {
                _type = EVarType.VAR_TYPE_UINT;
                _uintValue = (uint)n;
            }
            else if (n is long)
            {
                _type = EVarType.VAR_TYPE_LONG;
                _longValue = (long)n;
            }
            else if (n is ulong)
            {
                _type = EVarType.VAR_TYPE_ULONG;
                _ulongValue = (ulong)n;
            }
            else if (n is float)
            {
                _type = EVarType.VAR_TYPE_FLOAT;
                _floatValue = (float)n;
            }
            else if (n is double)
            {
                _type = EVarType.VAR_TYPE_DOUBLE;
                _doubleValue = (double)n;
            }
            else if (n is decimal)
            {
                _type = EVarType.VAR_TYPE_DECIMAL;
                _decimalValue = (decimal)n;
            }
            else if (n is string)
            {
                _type = EVarType.VAR_TYPE_STRING;
                _stringValue = (string)n;
            }
        }
        /// <summary>
        /// Decodes one value that starts at pos by delegating to fromBytes. The position after the
        /// value is discarded, so a caller that must keep reading the buffer should call fromBytes
        /// directly and use its return value.
        /// </summary>
        public ByteObject(byte[] array, int pos, int len)
        {
            fromBytes(array, pos);
        }
        //=================================== equal =================
        public bool Equals(ByteObject other)
        {
            // Field-by-field comparison that includes the name. Arrays, lists and the object value
            // are compared by reference through the default comparer, so two instances holding
            // separately created arrays with equal contents are not equal. A call whose argument
            // is statically typed ByteObject binds to this overload rather than Equals(object).
            return other != null &&
                   this._type == other._type &&
                   this._name == other._name &&
                   this._boolValue == other._boolValue &&
                   this._sbyteValue == other._sbyteValue &&
                   this._byteValue == other._byteValue &&
                   this._shortValue == other._shortValue &&
                   this._ushortValue == other._ushortValue &&
                   this._intValue == other._intValue &&
                   this._uintValue == other._uintValue &&
                   this._longValue == other._longValue &&
                   this._ulongValue == other._ulongValue &&
                   this._decimalValue == other._decimalValue &&
                   this._floatValue == other._floatValue &&
                   this._doubleValue == other._doubleValue &&
                   this._charValue == other._charValue &&
                   this._stringValue == other._stringValue &&
                   EqualityComparer<byte[]>.Default.Equals(this._arrayValue, other._arrayValue) &&
                   EqualityComparer<List<ByteObject>>.Default.Equals(this._listValue, other._listValue) &&
                   EqualityComparer<IByteReadWrite>.Default.Equals(this._objectValue, other._objectValue);
        }

        //================================== datatype proc =============
        public bool CheckType(bool n)
        {
            // The argument of each CheckType overload is never read; it only selects, at compile
            // time, which tag to test. For example, CheckType(0) binds to the int overload and is
            // true only for VAR_TYPE_INT.
            return _type == EVarType.VAR_TYPE_BOOL;
        }
        public bool CheckType(byte n)
        {
            return _type == EVarType.VAR_TYPE_BYTE;
        }
        public bool CheckType(sbyte n)
        {
            return _type == EVarType.VAR_TYPE_SBYTE;
        }
        public bool CheckType(char n)
        {
            return _type == EVarType.VAR_TYPE_CHAR;
        }
        public bool CheckType(short n)
        {
            return _type == EVarType.VAR_TYPE_SHORT;
        }
        public bool CheckType(ushort n)
        {
            return _type == EVarType.VAR_TYPE_USHORT;
        }
        public bool CheckType(int n)
        {
            return _type == EVarType.VAR_TYPE_INT;
        }
        public bool CheckType(uint n)
        {
            return _type == EVarType.VAR_TYPE_UINT;
        }
        public bool CheckType(long n)
        {
            return _type == EVarType.VAR_TYPE_LONG;
        }
        public bool CheckType(ulong n)
        {
            return _type == EVarType.VAR_TYPE_ULONG;
        }
        public bool CheckType(decimal n)
        {
            return _type == EVarType.VAR_TYPE_DECIMAL;
        }
        public bool CheckType(float n)
        {
            return _type == EVarType.VAR_TYPE_FLOAT;
        }
        public bool CheckType(double n)
        {
            return _type == EVarType.VAR_TYPE_DOUBLE;
        }
        public bool CheckType(string n)
        {
            return _type == EVarType.VAR_TYPE_STRING;
        }
        public bool CheckType(byte[] n)
        {
            return _type == EVarType.VAR_TYPE_ARRAY;
        }
        public bool CheckType(IByteReadWrite n)
        {
            return _type == EVarType.VAR_TYPE_OBJECT;
        }
        public bool CheckType(List<ByteObject> n)
        {
            return _type == EVarType.VAR_TYPE_LIST;
        }

        /// <summary>
        /// Returns the same number that toBytes writes as the first byte.
        /// </summary>
        public int getType()
        {
            return (int)_type;
        }

        public int getSize()
        {
            // size starts at 1 for the tag byte, and each case adds its payload width. For
            // example, an int takes 1 + 4 = 5 bytes and a decimal takes 1 + 16 = 17. The result is
            // the exact length of the array toBytes allocates.
            int size = 1;
            switch (_type)
            {
                case EVarType.VAR_TYPE_BOOL:
                    return size + 1;
                case EVarType.VAR_TYPE_BYTE:
                case EVarType.VAR_TYPE_SBYTE:
                    return size + 1;
                case EVarType.VAR_TYPE_CHAR:
                    return size + 2;
                case EVarType.VAR_TYPE_USHORT:
                case EVarType.VAR_TYPE_SHORT:
                    return size + 2;
                case EVarType.VAR_TYPE_UINT:
                case EVarType.VAR_TYPE_INT:
                    return size + 4;
                case EVarType.VAR_TYPE_ULONG:
                case EVarType.VAR_TYPE_LONG:
                    return size + 8;
                case EVarType.VAR_TYPE_DECIMAL:
                    return size + 16;
                case EVarType.VAR_TYPE_FLOAT:
                    return size + 4;
                case EVarType.VAR_TYPE_DOUBLE:
                    return size + 8;
                case EVarType.VAR_TYPE_STRING:
                    // The payload counts UTF-8 bytes, not characters: "é" encodes to 2 bytes,
                    // giving 1 + 2 + 4 = 7. A null string still reserves the 4-byte length, giving
                    // 5.
                    if (_stringValue != null)
                    {
                        byte[] bv = Encoding.UTF8.GetBytes(_stringValue);
                        return size + bv.Length + 4;//len+length(4byte)
                    }
                    return size + 4;
                case EVarType.VAR_TYPE_ARRAY:
                    if (_arrayValue != null)
                    {
                        return size + _arrayValue.Length + 4;
                    }
                    return size + 4;
                case EVarType.VAR_TYPE_LIST:
                    // Adds each element's full encoded size, tags included, then the 4-byte count.
                    // For two ints: 1 + 5 + 5 + 4 = 15. A null list counts like an empty one, as
                    // 5.
                    if (_listValue != null)
                    {
                        foreach (ByteObject o in _listValue)
                        {
                            size += o.getSize();
                        }
                        return size + 4;
                    }
                    return size + 4;
                case EVarType.VAR_TYPE_UNKNOW:
                case EVarType.VAR_TYPE_OBJECT:
                default:
                    // Unknown and object types have no payload: only the tag byte toBytes writes.
                    return size;
            }
        }
        /// <summary>
        /// Generic form that tests the runtime type and returns the same totals as getSize would
        /// for that value. A call with a statically typed primitive binds to the non-generic
        /// overloads below instead, because C# prefers a non-generic method when both match
        /// exactly. A null reference, a list or any unlisted type matches no branch here and yields
        /// 0.
        /// </summary>
        public static int CheckSize<T>(T n)
        {
            if (n is bool)
            {
                return 2;
            }
            else if (n is byte)
            {
                return 2;
            }
            else if (n is sbyte)
            {
                return 2;
            }
            else if (n is char)
            {
                return 3;
            }
            else if (n is short)
            {
                return 3;
            }
            else if (n is ushort)
            {
                return 3;
            }
            else if (n is int)
            {
                return 5;
            }
            else if (n is uint)
            {
                return 5;
            }
            else if (n is long)
            {
                return 9;
            }
            else if (n is ulong)
            {
                return 9;
            }
            else if (n is float)
            {
                return 5;
            }
            else if (n is double)
            {
                return 9;
            }
            else if (n is decimal)
            {
                return 17;
            }
            else if (n is byte[] bv)
            {
                return 1 + bv.Length + 4;//len+length(4byte)
            }
            else if (n is string sv)
            {
                byte[] s2 = Encoding.UTF8.GetBytes(sv);
                return 1 + s2.Length + 4;//len+length(4byte)
            }
            return 0;
        }
        /// <summary>
        /// Fixed sizes are tag plus payload width; these must stay in step with getSize and with
        /// the byte counts that toBytes and fromBytes use.
        /// </summary>
        public static int CheckSize(bool n)
        {
            return 2;
        }
        public static int CheckSize(byte n)
        {
            return 2;
        }
        public static int CheckSize(sbyte n)
        {
            return 2;
        }
        public static int CheckSize(char n)
        {
            return 3;
        }
        public static int CheckSize(short n)
        {
            return 3;
        }
        public static int CheckSize(ushort n)
        {
            return 3;
        }
        public static int CheckSize(int n)
        {
            return 5;
        }
        public static int CheckSize(uint n)
        {
            return 5;
        }
        public static int CheckSize(long n)
        {
            return 9;
        }
        public static int CheckSize(ulong n)
        {
            return 9;
        }
        public static int CheckSize(decimal n)
        {
            return 17;
        }
        public static int CheckSize(float n)
        {
            return 5;
        }
        public static int CheckSize(double n)
        {
            return 9;
        }
        /// <summary>
        /// A null array yields 5 (tag plus length), matching getSize for a null array value.
        /// </summary>
        public static int CheckSize(byte[] n)
        {
            if (n != null)
            {
                return 1 + n.Length + 4;//len+length(4byte)
            }
            return 5;
        }
        public static int CheckSize(string n)
        {
            if (n != null)
            {
                byte[] s2 = Encoding.UTF8.GetBytes(n);
                return 1 + s2.Length + 4;//len+length(4byte)
            }
            return 5;
        }
        /// <summary>
        /// Mirrors the list case of getSize: 1 tag byte, each element's full size, then the 4-byte
        /// count.
        /// </summary>
        public static int CheckSize(List<ByteObject> ls)
        {
            int size = 1;
            if (ls != null)
            {
                foreach (ByteObject o in ls)
                {
                    size += o.getSize();
                }
                return size + 4;
            }
            return size + 4;
        }

        /// <summary>
        /// True for the types whose payload length varies, which are the ones that carry a length
        /// or count prefix; the object type is included even though its encoding is the tag byte
        /// alone.
        /// </summary>
        public bool IsNeedSize()
        {
            switch (_type)
            {
                case EVarType.VAR_TYPE_STRING:
                case EVarType.VAR_TYPE_ARRAY:
                case EVarType.VAR_TYPE_LIST:
                case EVarType.VAR_TYPE_OBJECT:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a zero-filled array of the encoded length; nothing is written into it here.
        /// </summary>
        public byte[] makeBuffer()
        {
            int blen = getSize();
            return new byte[blen];
        }

        /// <summary>
        /// Writes the low byte first (little-endian) and returns the index just past the written
        /// bytes, so calls can be chained. For example, 0x1234 at pos 3 stores 0x34 at 3 and 0x12
        /// at 4, then returns 5.
        /// </summary>
        public static int shortToBytes(ref byte[] a, int pos, short n)
        {
            a[pos++] = (byte)((n) & 0xff);
            a[pos++] = (byte)((n >> 8) & 0xff);
            return pos;
        }
        public static int ushortToBytes(ref byte[] a, int pos, ushort n)
        {
            a[pos++] = (byte)((n) & 0xff);
            a[pos++] = (byte)((n >> 8) & 0xff);
            return pos;
        }
        /// <summary>
        /// Little-endian, 4 bytes: 0x12345678 is written as 78 56 34 12. A negative value writes
        /// its two's-complement bytes, so -1 becomes FF FF FF FF.
        /// </summary>
        public static int intToBytes(ref byte[] a, int pos, int n)
        {
            a[pos++] = (byte)((n) & 0xff);
            a[pos++] = (byte)((n >> 8) & 0xff);
            a[pos++] = (byte)((n >> 16) & 0xff);
            a[pos++] = (byte)((n >> 24) & 0xff);
            return pos;
        }
        public static int uintToBytes(ref byte[] a, int pos, uint n)
        {
            a[pos++] = (byte)((n) & 0xff);
            a[pos++] = (byte)((n >> 8) & 0xff);
            a[pos++] = (byte)((n >> 16) & 0xff);
            a[pos++] = (byte)((n >> 24) & 0xff);
            return pos;
        }

        /// <summary>
        /// Same little-endian pattern over 8 bytes; bytesToLong reverses it.
        /// </summary>
        public static int longToBytes(ref byte[] a, int pos, long n)
        {
            a[pos++] = (byte)((n) & 0xff);
            a[pos++] = (byte)((n >> 8) & 0xff);
            a[pos++] = (byte)((n >> 16) & 0xff);
            a[pos++] = (byte)((n >> 24) & 0xff);
            a[pos++] = (byte)((n >> 32) & 0xff);
            a[pos++] = (byte)((n >> 40) & 0xff);
            a[pos++] = (byte)((n >> 48) & 0xff);
            a[pos++] = (byte)((n >> 56) & 0xff);
            return pos;
        }
        public static int ulongToBytes(ref byte[] a, int pos, ulong n)
        {
            a[pos++] = (byte)((n) & 0xff);
            a[pos++] = (byte)((n >> 8) & 0xff);
            a[pos++] = (byte)((n >> 16) & 0xff);
            a[pos++] = (byte)((n >> 24) & 0xff);
            a[pos++] = (byte)((n >> 32) & 0xff);
            a[pos++] = (byte)((n >> 40) & 0xff);
            a[pos++] = (byte)((n >> 48) & 0xff);
            a[pos++] = (byte)((n >> 56) & 0xff);
            return pos;
        }
        /// <summary>
        /// decimal.GetBits yields four ints (low, middle and high parts of the 96-bit integer, then
        /// the sign-and-scale word), each written little-endian, for 16 bytes in all. fromBytes
        /// reads them back in the same order and passes them to the decimal constructor.
        /// </summary>
        public static int decimalToBytes(ref byte[] a, int pos, decimal n)
        {
            int[] bits = decimal.GetBits(n);
            foreach (int bv in bits)
            {
                pos = intToBytes(ref a, pos, bv);
            }
            return pos;
        }

        /// <summary>
        /// &amp; binds tighter than |, so the high byte is shifted and masked before it is combined
        /// with the low byte. For FF FF the int result is 0xFFFF, and the cast to short gives -1;
        /// this is how a negative short round-trips.
        /// </summary>
        public static short bytesToShort(byte[] a, int pos)
        {
            return (short)((0xff & a[pos]) | ((a[pos + 1] << 8)) & 0xff00);
        }
        /// <summary>
        /// Same layout as bytesToShort; the ushort cast keeps 0xFFFF as 65535.
        /// </summary>
        public static ushort bytesToUshort(byte[] a, int pos)
        {
            return (ushort)((0xff & a[pos]) | ((a[pos + 1] << 8)) & 0xff00);
        }
        /// <summary>
        /// A null array returns 0 instead of throwing, but pos + 3 must still lie inside a non-null
        /// array or indexing throws. The last mask is written unchecked because 0xff000000 does not
        /// fit in a signed int.
        /// </summary>
        public static int bytesToInt(byte[] a, int pos)
        {
            int res = 0;
            if (a != null)
            {
                res = 0xff & a[pos];
                res |= ((a[pos + 1] << 8) & 0xff00);
                res |= ((a[pos + 2] << 16) & 0xff0000);
                res |= ((a[pos + 3] << 24) & unchecked((int)0xff000000));
            }
            return res;
        }
        /// <summary>
        /// Same little-endian assembly as bytesToInt, kept unsigned: FF FF FF FF gives 4294967295.
        /// </summary>
        public static uint bytesToUint(byte[] a, int pos)
        {
            uint res = 0;
            if (a != null)
            {
                res = (a[pos] & (uint)0xff);
                res |= (((uint)a[pos + 1] << 8) & 0xff00);
                res |= (((uint)a[pos + 2] << 16) & 0xff0000);
                res |= (uint)((a[pos + 3] << 24) & (uint)0xff000000);
            }
            return res;
        }

        /// <summary>
        /// Each byte is widened to long before shifting so that shifts of 32 and more reach the
        /// upper half; shifting an int by 32 would wrap to a shift of 0. Null returns 0.
        /// </summary>
        public static long bytesToLong(byte[] a, int pos)
        {
            long res = 0;
            if (a != null)
            {
                res = (0xffL & (long)a[pos]);
                res |= ((long)a[pos + 1] << 8) & 0xff00L;
                res |= ((long)a[pos + 2] << 16) & 0xff0000L;
                res |= ((long)a[pos + 3] << 24) & ((uint)0xff000000);
                res |= ((long)a[pos + 4] << 32) & (((long)0xff) << 32);
                res |= ((long)a[pos + 5] << 40) & (((long)0xff) << 40);
                res |= ((long)a[pos + 6] << 48) & (((long)0xff) << 48);
                res |= ((long)a[pos + 7] << 56) & (((long)0xff) << 56);
            }
            return res;
        }
        /// <summary>
        /// Unsigned counterpart of bytesToLong; a null array gives 0.
        /// </summary>
        public static ulong bytesToUlong(byte[] a, int pos)
        {
            ulong res = 0;
            if (a != null)
            {
                res = (byte)(0xffUL & (ulong)a[pos]);
                res |= ((ulong)a[pos + 1] << 8) & 0xff00UL;
                res |= ((ulong)a[pos + 2] << 16) & 0xff0000UL;
                res |= ((ulong)a[pos + 3] << 24) & 0xff000000UL;
                res |= ((ulong)a[pos + 4] << 32) & (((ulong)0xff) << 32);
                res |= ((ulong)a[pos + 5] << 40) & (((ulong)0xff) << 40);
                res |= ((ulong)a[pos + 6] << 48) & (((ulong)0xff) << 48);
                res |= ((ulong)a[pos + 7] << 56) & (((ulong)0xff) << 56);
            }
            return res;
        }

        /// <summary>
        /// Concatenates the three arrays in the order a, b, c, skipping any that are null. For
        /// lengths 2, null and 3 the result has 5 bytes; if all three are null it is empty.
        /// </summary>
        public static byte[] bytesToMix(byte[] a, byte[] b, byte[] c)
        {
            int size = 0;
            int pos = 0;
            if (a != null)
            {
                size += a.Length;
            }
            if (b != null)
            {
                size += b.Length;
            }
            if (c != null)
            {
                size += c.Length;
            }
            byte[] res = new byte[size];
            if (a != null)
            {
                foreach (byte ab in a)
                {
                    res[pos++] = ab;
                }
            }
            if (b != null)
            {
                foreach (byte bv in b)
                {
                    res[pos++] = bv;
                }
            }
            if (c != null)
            {
                foreach (byte cb in c)
                {
                    res[pos++] = cb;
                }
            }
            return res;
        }

        /// <summary>
        /// Allocates exactly getSize() bytes, writes the tag at index 0, then fills the payload
        /// from index 1 with the same widths getSize counted. For the int 258 the result is [tag,
        /// 02, 01, 00, 00].
        /// </summary>
        public byte[] toBytes()
        {
            int pos = 0;
            byte[] bytes = new byte[getSize()];
            bytes[pos++] = (byte)_type;
            switch (_type)
            {
                case EVarType.VAR_TYPE_BOOL:
                    // pos is not advanced because the bool byte is the last one in the buffer.
                    if (_boolValue)
                    {
                        bytes[pos] = 1;
                    }
                    else
                    {
                        bytes[pos] = 0;
                    }
                    break;
                case EVarType.VAR_TYPE_BYTE:
                    bytes[pos] = _byteValue;
                    break;
                case EVarType.VAR_TYPE_SBYTE:
                    bytes[pos] = (byte)_sbyteValue;
                    break;
                case EVarType.VAR_TYPE_CHAR:
                    pos = shortToBytes(ref bytes, pos, (short)_charValue);
                    break;
                case EVarType.VAR_TYPE_SHORT:
                    pos = shortToBytes(ref bytes, pos, _shortValue);
                    break;
                case EVarType.VAR_TYPE_USHORT:
                    pos = ushortToBytes(ref bytes, pos, _ushortValue);
                    break;
                case EVarType.VAR_TYPE_INT:
                    pos = intToBytes(ref bytes, pos, _intValue);
                    break;
                case EVarType.VAR_TYPE_UINT:
                    pos = uintToBytes(ref bytes, pos, _uintValue);
                    break;
                case EVarType.VAR_TYPE_LONG:
                    pos = longToBytes(ref bytes, pos, _longValue);
                    break;
                case EVarType.VAR_TYPE_ULONG:
                    pos = ulongToBytes(ref bytes, pos, _ulongValue);
                    break;
                case EVarType.VAR_TYPE_DECIMAL:
                    pos = decimalToBytes(ref bytes, pos, _decimalValue);
                    break;
                case EVarType.VAR_TYPE_FLOAT:
                    {
                        byte[] bv = BitConverter.GetBytes(_floatValue);
                        foreach (byte b in bv)
                        {
                            bytes[pos++] = b;
                        }
                    }
                    break;
                case EVarType.VAR_TYPE_DOUBLE:
                    {
                        byte[] bv = BitConverter.GetBytes(_doubleValue);
                        foreach (byte b in bv)
                        {
                            bytes[pos++] = b;
                        }
                    }
                    break;
                case EVarType.VAR_TYPE_STRING:
                    // For "ab" the output is tag, 02 00 00 00, 61 62. When the string is null
                    // nothing is written here, but getSize reserved 4 bytes that stay zero, so the
                    // data decodes as length 0, an empty string rather than null.
                    if (_stringValue != null)
                    {
                        byte[] sValue = Encoding.UTF8.GetBytes(_stringValue);
                        int slen = sValue.Length;
                        pos = intToBytes(ref bytes, pos, slen);
                        foreach (byte b in sValue)
                        {
                            bytes[pos++] = b;
                        }
                    }
                    break;
                case EVarType.VAR_TYPE_ARRAY:
                    // As with strings, a null array leaves four zero bytes, which fromBytes reads
                    // back as an empty array.
                    if (_arrayValue != null)
                    {
                        int blen = _arrayValue.Length;
                        pos = intToBytes(ref bytes, pos, blen);
                        foreach (byte b in _arrayValue)
                        {
                            bytes[pos++] = b;
                        }
                    }
                    break;
                case EVarType.VAR_TYPE_LIST:
                    // The prefix is the element count, not a byte count; each element then
                    // contributes its own complete encoding, tag included, via a recursive
                    // toBytes. A null list leaves a zero count and decodes as an empty list.
                    if (_listValue != null)
                    {
                        int listLen = _listValue.Count;
                        pos = intToBytes(ref bytes, pos, listLen);
                        foreach (ByteObject o in _listValue)
                        {
                            byte[] b2 = o.toBytes();
                            foreach (byte b in b2)
                            {
                                bytes[pos++] = b;
                            }
                        }
                    }
                    break;
                // Object values have no encoding here; only the tag byte is written, and getSize
                // counts just that byte.
                case EVarType.VAR_TYPE_UNKNOW:
                case EVarType.VAR_TYPE_OBJECT:
                default:
                    break;
            }
            return bytes;
        }

        /// <summary>
        /// Overwrites the tag and the one field for the decoded type; the name and all other fields
        /// keep whatever they held before. Returns the index just past the value, which the list
        /// case uses to chain element decodes. Fixed-width types read without a bounds check
        /// against the remaining length, so too few bytes make the indexing or BitConverter call
        /// throw.
        /// </summary>
        public int fromBytes(byte[] data, int pos)
        {
            if (data == null)
            {
                return pos;
            }
            // With a null or shorter-than-two-byte buffer the object is left as it was and pos
            // comes back unchanged, so a caller can detect that nothing was consumed.
            if (data.Length < 2)
            {
                return pos;
            }
            // Any byte value is cast to the enum; a tag that matches no case consumes only this
            // byte and sets no value field.
            byte t = data[pos++];
            _type = (EVarType)t;
            switch (_type)
            {
                case EVarType.VAR_TYPE_BOOL:
                    _boolValue = data[pos] != 0;
                    pos++;
                    break;
                case EVarType.VAR_TYPE_BYTE:
                    _byteValue = data[pos];
                    pos++;
                    break;
                case EVarType.VAR_TYPE_SBYTE:
                    _sbyteValue = (sbyte)data[pos];
                    pos++;
                    break;
                case EVarType.VAR_TYPE_CHAR:
                    _charValue = (char)bytesToShort(data, pos);
                    pos += 2;
                    break;
                case EVarType.VAR_TYPE_SHORT:
                    _shortValue = bytesToShort(data, pos);
                    pos += 2;
                    break;
                case EVarType.VAR_TYPE_USHORT:
                    _ushortValue = bytesToUshort(data, pos);
                    pos += 2;
                    break;
                case EVarType.VAR_TYPE_INT:
                    _intValue = bytesToInt(data, pos);
                    pos += 4;
                    break;
                case EVarType.VAR_TYPE_UINT:
                    _uintValue = bytesToUint(data, pos);
                    pos += 4;
                    break;
                case EVarType.VAR_TYPE_LONG:
                    _longValue = bytesToLong(data, pos);
                    pos += 8;
                    break;
                case EVarType.VAR_TYPE_ULONG:
                    _ulongValue = bytesToUlong(data, pos);
                    pos += 8;
                    break;
                case EVarType.VAR_TYPE_DECIMAL:
                    {
                        // Reads the four little-endian ints in the order decimalToBytes wrote them
                        // and rebuilds the value, scale and sign included, through the decimal
                        // constructor.
                        int[] bits = new int[4];
                        for (int i = 0; i < 4; i++)
                        {
                            bits[i] = bytesToInt(data, pos);
                            pos += 4;
                        }
                        _decimalValue = new decimal(bits);
                    }
                    break;
                case EVarType.VAR_TYPE_FLOAT:
                    _floatValue = BitConverter.ToSingle(data, pos);
                    pos += 4;
                    break;
                case EVarType.VAR_TYPE_DOUBLE:
                    _doubleValue = BitConverter.ToDouble(data, pos);
                    pos += 8;
                    break;
                case EVarType.VAR_TYPE_STRING:
                    {
                        // The declared length is clamped to the bytes left after the prefix, so a
                        // length of 100 with only 3 bytes remaining produces a 3-byte string, and
                        // a negative length produces an empty one.
                        int slen = bytesToInt(data, pos);
                        pos += 4;
                        slen = LimitToRemaining(slen, data, pos);
                        byte[] sv = new byte[slen];
                        for (int i = 0; (i < slen) && (pos < data.Length); i++)
                        {
                            sv[i] = data[pos++];
                        }
                        _stringValue = Encoding.UTF8.GetString(sv);
                    }
                    break;
                case EVarType.VAR_TYPE_ARRAY:
                    {
                        // Same clamping as the string case; the decoded bytes go into a new array,
                        // so the result does not share storage with data.
                        int alen = bytesToInt(data, pos);
                        pos += 4;
                        alen = LimitToRemaining(alen, data, pos);
                        byte[] av = new byte[alen];
                        for (int i = 0; (i < alen) && (pos < data.Length); i++)
                        {
                            av[i] = data[pos++];
                        }
                        _arrayValue = av;
                    }
                    break;
                case EVarType.VAR_TYPE_LIST:
                    {
                        // The element count is clamped to the remaining byte count. Every element
                        // encoding takes at least one byte, so a valid count never exceeds that
                        // limit.
                        int listLen = bytesToInt(data, pos);
                        pos += 4;
                        listLen = LimitToRemaining(listLen, data, pos);
                        _listValue = new List<ByteObject>();
                        for (int i = 0; i < listLen; i++)
                        {
                            // The int constructor only supplies an instance; fromBytes replaces
                            // its tag with the element's own tag.
                            ByteObject o = new ByteObject(0);
                            pos = o.fromBytes(data, pos);
                            _listValue.Add(o);
                        }
                    }
                    break;
                case EVarType.VAR_TYPE_OBJECT:
                    break;
            }
            return pos;
        }

        /// <summary>
        /// Caps len to the bytes between pos and the end of data, and returns 0 for a negative len
        /// or when nothing remains. With data.Length 8 and pos 5 (3 remaining): len 10 gives 3, len
        /// 2 gives 2, and len -1 gives 0.
        /// </summary>
        private static int LimitToRemaining(int len, byte[] data, int pos)
        {
            int remaining = data.Length - pos;
            if (len < 0 || remaining <= 0)
            {
                return 0;
            }
            return len < remaining ? len : remaining;
        }

        /// <summary>
        /// None of the typed getters checks _type; each returns its field as it stands, so asking
        /// for a type other than the tag gives that field's leftover content (0 or null on a
        /// freshly built object).
        /// </summary>
        public bool getBool()
        {
            return _boolValue;
        }
        public byte getByte()
        {
            return _byteValue;
        }
        public sbyte getSbyte()
        {
            return _sbyteValue;
        }
        public char getChar()
        {
            return _charValue;
        }
        public short getShort()
        {
            return _shortValue;
        }
        public ushort getUshort()
        {
            return _ushortValue;
        }
        public int getInt()
        {
            return _intValue;
        }
        public uint getUint()
        {
            return _uintValue;
        }
        public long getLong()
        {
            return _longValue;
        }
        public ulong getUlong()
        {
            return _ulongValue;
        }
        public decimal getDecimal()
        {
            return _decimalValue;
        }
        public float getFloat()
        {
            return _floatValue;
        }
        public double getDouble()
        {
            return _doubleValue;
        }
        public string getString()
        {
            return _stringValue;
        }
        public byte[] getByteArray()
        {
            return _arrayValue;
        }
        public List<ByteObject> getList()
        {
            return _listValue;
        }

        /// <summary>
        /// Boxes the field that the tag selects; a tag that matches no case gives null.
        /// </summary>
        public object getValue()
        {
            switch (_type)
            {
                case EVarType.VAR_TYPE_BOOL:
                    return _boolValue;
                case EVarType.VAR_TYPE_SBYTE:
                    return _sbyteValue;
                case EVarType.VAR_TYPE_BYTE:
                    return _byteValue;
                case EVarType.VAR_TYPE_CHAR:
                    return _charValue;
                case EVarType.VAR_TYPE_SHORT:
                    return _shortValue;
                case EVarType.VAR_TYPE_USHORT:
                    return _ushortValue;
                case EVarType.VAR_TYPE_INT:
                    return _intValue;
                case EVarType.VAR_TYPE_UINT:
                    return _uintValue;
                case EVarType.VAR_TYPE_LONG:
                    return _longValue;
                case EVarType.VAR_TYPE_ULONG:
                    return _ulongValue;
                case EVarType.VAR_TYPE_DECIMAL:
                    return _decimalValue;
                case EVarType.VAR_TYPE_FLOAT:
                    return _floatValue;
                case EVarType.VAR_TYPE_DOUBLE:
                    return _doubleValue;
                case EVarType.VAR_TYPE_STRING:
                    return _stringValue;
                case EVarType.VAR_TYPE_ARRAY:
                    return _arrayValue;
                case EVarType.VAR_TYPE_LIST:
                    return _listValue;
                case EVarType.VAR_TYPE_OBJECT:
                    return _objectValue;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unlike Equals(ByteObject), this overload ignores the name and compares the type and then
        /// the ToString text. So two objects holding separate arrays with equal contents are equal
        /// here but not under the typed overload, and values whose text matches are treated as
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ByteObject)) return false;
            ByteObject object2 = (ByteObject)obj;
            if (getType() != object2.getType()) return false;
            return ToString() == object2.ToString();
        }

        /// <summary>
        /// Produces "type:value". For example, the int 5 gives "int:5" and the string ab gives
        /// string:"ab". Object-typed and unknown values fall through every case and give an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            switch (_type)
            {
                case EVarType.VAR_TYPE_BOOL:
                    sb.Append("bool:");
                    sb.Append(_boolValue);
                    break;
                case EVarType.VAR_TYPE_BYTE:
                    sb.Append("byte:");
                    sb.Append(_byteValue);
                    break;
                case EVarType.VAR_TYPE_SBYTE:
                    sb.Append("sbyte:");
                    sb.Append(_sbyteValue);
                    break;
                case EVarType.VAR_TYPE_CHAR:
                    sb.Append("char:");
                    sb.Append(_charValue);
                    break;
                case EVarType.VAR_TYPE_SHORT:
                    sb.Append("short:");
                    sb.Append(_shortValue);
                    break;
                case EVarType.VAR_TYPE_USHORT:
                    sb.Append("ushort:");
                    sb.Append(_ushortValue);
                    break;
                case EVarType.VAR_TYPE_INT:
                    sb.Append("int:");
                    sb.Append(_intValue);
                    break;
                case EVarType.VAR_TYPE_UINT:
                    sb.Append("uint:");
                    sb.Append(_uintValue);
                    break;
                case EVarType.VAR_TYPE_LONG:
                    sb.Append("long:");
                    sb.Append(_longValue);
                    break;
                case EVarType.VAR_TYPE_ULONG:
                    sb.Append("ulong:");
                    sb.Append(_ulongValue);
                    break;
                case EVarType.VAR_TYPE_DECIMAL:
                    sb.Append("decimal:");
                    sb.Append(_decimalValue);
                    break;
                case EVarType.VAR_TYPE_FLOAT:
                    sb.Append("float:");
                    sb.Append(_floatValue);
                    break;
                case EVarType.VAR_TYPE_DOUBLE:
                    sb.Append("double:");
                    sb.Append(_doubleValue);
                    break;
                case EVarType.VAR_TYPE_STRING:
                    sb.Append("string:");
                    sb.Append('"');
                    sb.Append(_stringValue);
                    sb.Append('"');
                    break;
                case EVarType.VAR_TYPE_ARRAY:
                    // Bytes print in uppercase hex with no padding, each followed by a comma: {
                    // 0x0A, 0xFF } gives "bytes[2]:{A,FF,}". A null array prints as "bytes[0]:{}".
                    sb.Append("bytes[");
                    sb.Append(_arrayValue?.Length ?? 0);
                    sb.Append("]:{");
                    foreach (byte bv in _arrayValue ?? new byte[0])
                    {
                        sb.AppendFormat("{0,1:X},", bv);
                    }
                    sb.Append('}');
                    break;
                case EVarType.VAR_TYPE_LIST:
                    {
                        // Each element's ToString is appended recursively, so a list of the ints 1
                        // and 2 prints "list[2]:{int:1,int:2,}".
                        int listLen = _listValue?.Count ?? 0;
                        sb.Append("list["); sb.Append(listLen); sb.Append("]:{");
                        foreach (ByteObject o in _listValue ?? new List<ByteObject>())
                        {
                            sb.Append(o); sb.Append(',');
                        }
                        sb.Append('}');
                    }
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Mixes the same fields that Equals(ByteObject) compares, arrays and lists by reference
        /// identity, so equal objects under that overload give equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -263710810;
            hashCode = hashCode * -1521134295 + _type.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_name);
            hashCode = hashCode * -1521134295 + _boolValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _sbyteValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _byteValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _shortValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _ushortValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _intValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _uintValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _longValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _ulongValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _decimalValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _floatValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _doubleValue.GetHashCode();
            hashCode = hashCode * -1521134295 + _charValue.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_stringValue);
            hashCode = hashCode * -1521134295 + EqualityComparer<byte[]>.Default.GetHashCode(_arrayValue);
            hashCode = hashCode * -1521134295 + EqualityComparer<List<ByteObject>>.Default.GetHashCode(_listValue);
            hashCode = hashCode * -1521134295 + EqualityComparer<IByteReadWrite>.Default.GetHashCode(_objectValue);
            return hashCode;
        }

        /// <summary>
        /// Empty string unless the (string, object) constructor or the copy constructor set a name.
        /// </summary>
        public string GetName()
        {
            return _name;
        }

        /// <summary>
        /// Returns the same boxed value as getValue for every tag; the two differ only in the order
        /// of their cases.
        /// </summary>
        public object GetValue()
        {
            switch (_type)
            {
                case EVarType.VAR_TYPE_BOOL:
                    return _boolValue;
                case EVarType.VAR_TYPE_BYTE:
                    return _byteValue;
                case EVarType.VAR_TYPE_SBYTE:
                    return _sbyteValue;
                case EVarType.VAR_TYPE_CHAR:
                    return _charValue;
                case EVarType.VAR_TYPE_SHORT:
                    return _shortValue;
                case EVarType.VAR_TYPE_USHORT:
                    return _ushortValue;
                case EVarType.VAR_TYPE_INT:
                    return _intValue;
                case EVarType.VAR_TYPE_UINT:
                    return _uintValue;
                case EVarType.VAR_TYPE_LONG:
                    return _longValue;
                case EVarType.VAR_TYPE_ULONG:
                    return _ulongValue;
                case EVarType.VAR_TYPE_DECIMAL:
                    return _decimalValue;
                case EVarType.VAR_TYPE_FLOAT:
                    return _floatValue;
                case EVarType.VAR_TYPE_DOUBLE:
                    return _doubleValue;
                case EVarType.VAR_TYPE_STRING:
                    return _stringValue;
                case EVarType.VAR_TYPE_ARRAY:
                    return _arrayValue;
                case EVarType.VAR_TYPE_LIST:
                    return _listValue;
                case EVarType.VAR_TYPE_OBJECT:
                    return _objectValue;
                default:
                    return null;
            }
        }
    }
}
