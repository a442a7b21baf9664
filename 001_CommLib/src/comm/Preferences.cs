/*
 * Keeps application settings as one process-wide list of typed key/value items. The list is loaded
 * from a binary file on first access and written back by Flush, or by the finalizer if it has
 * changed. Preferences.Set and Get go through the lazily created instance and find items by key,
 * including items nested inside list items. SetupReadWrite builds dotted key paths on top of them,
 * so objects implementing ISettingEvent can store their fields under a common prefix. The file
 * holds an item count followed by each SetupItem, whose own OnReadWrite writes a type code, a key
 * and a value, recursing into list items. StringHelper is a separate set of string, encoding, hex
 * and IP address conversions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using CommLib.bytes;

namespace CommLib.comm
{
	/*
	 * 文件字节格式:
	 *   长度 4bytes
	 *   xxxx..
	 *   xxxx..
	 *   xxxx..
	 *   xxxx..
	 */

	public class Preferences : IByteReadWrite
	{
		static bool DEBUG = false;
		const bool DEBUG_SETUP = false;
		/// <summary>
		/// 单一实例对象
		/// </summary>
		static Preferences instance = null;
		/// <summary>
		/// Set by every _set call and cleared only after a successful Save; the finalizer uses it
		/// to decide whether to write.
		/// </summary>
		bool dirty = false;
        /// <summary>
        /// Relative path, so the file is resolved against the process working directory unless Init
        /// replaces it.
        /// </summary>
        string filePath = "System.Setting";
		/// <summary>
		/// Top-level items in insertion order; lookups also descend into items of list type.
		/// </summary>
		List<SetupItem> list = new List<SetupItem>();

		private Preferences()
		{
		}

		/// <summary>
		/// Runs at a time chosen by the garbage collector, so Flush is the way to write at a known
		/// point.
		/// </summary>
		~Preferences()
		{
			if (dirty)
			{
				this.Save(filePath);
			}
		}

		public static Preferences GetInstance()
		{
			// The first call creates the instance and loads it from the current filePath, so Init
			// only redirects later saves, not this first load.
			if (instance == null)
			{
				instance = new Preferences();
				instance.Load(instance.filePath);
			}
			return instance;
		}

		private void Load(string name)
		{
			// A missing or unreadable file is ignored and leaves the settings empty, as does a
			// file that fails partway through reading; the file is closed either way.
			try
			{
				using FileStream file = new FileStream(name, System.IO.FileMode.Open, FileAccess.Read, FileShare.None);
				// false selects reading; ReadWrite calls back into OnReadWrite below to fill the
				// list.
				ByteFile b = new ByteFile(file, false);
				b.ReadWrite(this);
				file.Close();
			}
			catch (System.IO.IOException)
			{
				;
			}
			catch (System.Exception)
			{
				;
			}
		}

		private void Save(string name)
		{
			try
			{
				// The old file is removed first because FileMode.CreateNew fails when the file
				// already exists.
				if (File.Exists(name))
				{
					File.Delete(name);
				}
				using FileStream file = new FileStream(name, System.IO.FileMode.CreateNew, FileAccess.Write, FileShare.None);
				ByteFile b = new ByteFile(file, true);
				b.ReadWrite(this);
				file.Close();
				// Reached only when writing succeeded; on an exception dirty stays true, so the
				// finalizer tries again.
				dirty = false;
			}
			catch (System.IO.IOException)
			{
				;
			}
			catch (System.Exception)
			{
				;
			}
		}

		public static void Init(string path)
		{
			// Goes through GetInstance, so a first call to Init also loads the file at the default
			// path before the path changes.
			GetInstance().filePath = path;
		}

		public static void Clean()
		{
			// Empties the items without marking them dirty, so nothing is written unless Flush or
			// a later Set follows.
			GetInstance().list.Clear();
		}

		public static void Flush()
		{
			GetInstance().Save(GetInstance().filePath);
		}

		/// <summary>
		/// Searches depth-first: each top-level item is checked, then its nested list items, and
		/// the first key match wins.
		/// </summary>
		public SetupItem FindItemByKey(string key)
		{
			foreach (SetupItem item in this.list)
			{
				SetupItem t = item.findItem(key);
				if (t != null)
				{
					return t;
				}
			}
			return null;
		}

		public void _set<T>(string key, T n)
		{
			// Temporary item for the new value; the type and value set by the constructor are
			// overwritten by the branches below.
			SetupItem t = new SetupItem(key, 0xFFFFFFFF);
			this.dirty = true;
			t.key = key;
			// Only bool, int, float, string and List<SetupItem> are stored; any other T returns
			// without changing the list. Matching is by runtime type, so a long or double is not
			// accepted.
			if (n is bool b)
			{
				t.ValueType = EValueType.VALUE_TYPE_BOOL;
				t.boolValue = b;
			}
			else if (n is int i)
			{
				t.ValueType = EValueType.VALUE_TYPE_INT;
				t.intValue = i;
			}
			else if (n is float f)
			{
				t.ValueType = EValueType.VALUE_TYPE_FLOAT;
				t.floatValue = f;
			}
			else if (n is string text)
			{
				t.ValueType = EValueType.VALUE_TYPE_STRING;
				t.strValue = text;
			}
			else if (n is List<SetupItem> items)
			{
				t.ValueType = EValueType.VALUE_TYPE_LIST;
				t.listValue = items;
			}
			else
			{
				return;
			}
			// An existing key, even one nested in a list item, is overwritten in place through
			// Copy, so no duplicate is added; a new key is appended at top level.
			SetupItem ret = this.FindItemByKey(key);
			if (ret != null)
			{
				ret.Copy(t);
				return;
			}
			this.list.Add(t);
		}

		/// <summary>
		/// Returns the default n when the key is missing. The stored type must match T exactly,
		/// because (T)(object) unboxes: reading an int item as float or long throws
		/// InvalidCastException.
		/// </summary>
		public T _get<T>(string key, T n)
		{
			SetupItem item = this.FindItemByKey(key);
			if (item != null)
			{
				switch (item.ValueType)
				{
					case EValueType.VALUE_TYPE_BOOL:
						return (T)(object)item.boolValue;
					case EValueType.VALUE_TYPE_INT:
						return (T)(object)item.intValue;
					case EValueType.VALUE_TYPE_FLOAT:
						return (T)(object)item.floatValue;
					case EValueType.VALUE_TYPE_STRING:
						return (T)(object)item.strValue;
					case EValueType.VALUE_TYPE_LIST:
						return (T)(object)item.listValue;
				}
			}
			return n;
		}

		public static void Set<T>(string key, T n)
		{
			Preferences.GetInstance()._set<T>(key, n);
		}

		public static T Get<T>(string key, T n)
		{
			return Preferences.GetInstance()._get<T>(key, n);
		}

		public static T RW<T>(String key, T n, bool write)
		{
			// Lets one method both save and load a field: writing stores n and returns it
			// unchanged, reading returns the stored value or n.
			if (write)
			{
				Preferences.GetInstance()._set<T>(key, n);
			}
			else
			{
				return Preferences.GetInstance()._get<T>(key, n);
			}
			return n;
		}

		public void OnReadWrite(ByteFile b)
		{
			// The count is exchanged first; when reading, the value returned by ReadWrite is used
			// as the number of items to read.
			int Length = this.list.Count;
			String ClazzName = "Perferences";
			Length = b.ReadWrite(Length);
			if (b.IsWrite())
			{
                foreach (SetupItem item in this.list)
                {
					b.ReadWrite(item);
				}
			}
			else
			{
				if (this.list == null)
				{
					this.list = new List<SetupItem>();
				}
				// Reading replaces the whole list, so items set before the load are dropped.
				this.list.Clear();
				for (int i = 0; i < Length; i++)
				{
					// Placeholder key and int type; both are replaced by what the item reads from
					// the file.
					SetupItem item = new SetupItem(ClazzName + ".item" + i, i);
					b.ReadWrite(item);
					this.list.Add(item);
				}
			}
		}

		public override string ToString()
		{
			// An empty list still prints a header with count 0; this fallback text is used only
			// when list is null.
			string s = "{空}";
			int n = 0;
			if (this.list != null)
			{
				n = this.list.Count;
				s = "\r\n\r\nPreference(" + n + ")={\r\n";
				foreach (SetupItem item in list)
				{
					s = s + item + ",\r\n";
				}
				s = s + "}";
			}
			return s;
		}
	}

    internal class SettingUtils
    {
        public void add(int id)
        {
            listText.Add(id);
        }
        private List<int> listText = new List<int>();
    };

	/// <summary>
	/// One setting: ValueType selects which value field is meaningful, and the other fields keep
	/// whatever they held.
	/// </summary>
	public class SetupItem : IByteReadWrite
	{
		public EValueType ValueType;
		public bool boolValue;
		public int intValue;
		public float floatValue;
		public String strValue;
		public List<SetupItem> listValue;
		public String key = "key";

		public SetupItem(string key, bool n)
		{
			this.ValueType = EValueType.VALUE_TYPE_BOOL;
			this.boolValue = n;
		}

		public SetupItem(string key, int n)
		{
			this.ValueType = EValueType.VALUE_TYPE_INT;
			this.intValue = n;
		}

		public SetupItem(string key, float n)
		{
			this.ValueType = EValueType.VALUE_TYPE_FLOAT;
			this.floatValue = n;
		}

		public SetupItem(string key, string n)
		{
			this.ValueType = EValueType.VALUE_TYPE_STRING;
			this.strValue = n;
		}

		public SetupItem(string key, List<SetupItem> n)
		{
			this.ValueType = EValueType.VALUE_TYPE_LIST;
			this.listValue = n;
		}

		/// <summary>
		/// Checks this item's own key before its children, so an item whose key matches hides any
		/// matching child.
		/// </summary>
		public SetupItem findItem(string key)
		{
			if (this.key == key)
			{
				return this;
			}
			if (this.listValue != null)
			{
				foreach (SetupItem item in listValue)
				{
					SetupItem t = item.findItem(key);
					if (t != null)
					{
						return t;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Shallow copy: listValue is shared with the source item, not duplicated.
		/// </summary>
		public void Copy(SetupItem item)
		{
			this.ValueType = item.ValueType;
			this.key = item.key;
			this.boolValue = item.boolValue;
			this.intValue = item.intValue;
			this.floatValue = item.floatValue;
			this.strValue = item.strValue;
			this.listValue = item.listValue;
		}

		/// <summary>
		/// Field order is type code, then key, then the value for that type; reading must follow
		/// the same order that writing produced.
		/// </summary>
		public void OnReadWrite(ByteFile b)
		{
			int Length = 0;
			// The enum travels as an int; a code outside EValueType is kept as it is and reads no
			// value, since no case matches it.
			int n = (int)ValueType;
			n = b.ReadWrite(n);
			ValueType = (EValueType) n;
			key = b.ReadWrite(key);
			switch (this.ValueType)
			{
				case EValueType.VALUE_TYPE_BOOL:
					boolValue = b.ReadWrite(boolValue);
					break;
				case EValueType.VALUE_TYPE_INT:
					intValue = b.ReadWrite(intValue);
					break;
				case EValueType.VALUE_TYPE_FLOAT:
					floatValue = b.ReadWrite(floatValue);
					break;
				case EValueType.VALUE_TYPE_STRING:
					strValue = b.ReadWrite(strValue);
					break;
				case EValueType.VALUE_TYPE_LIST:
                    // Reading appends the number of children stored in the file to the existing
                    // list rather than replacing it.
                    if (this.listValue == null)
					{
						this.listValue = new List<SetupItem>();
					}
					if (b.IsWrite())
					{
						Length = this.listValue.Count;
						Length = b.ReadWrite(Length);
						foreach (SetupItem item in this.listValue)
						{
							b.ReadWrite(item);
						}
					}
					else
					{
						Length = b.ReadWrite(Length);
						for (int i = 0; i < Length; i++)
						{
							// Each child gets a placeholder key derived from the parent, e.g.
							// "net.item0", which the read then overwrites.
							SetupItem item = new SetupItem(key + ".item" + i, i);
							b.ReadWrite(item);
							this.listValue.Add(item);
						}
					}
					break;
			}
		}

		public override string ToString()
		{
			// Produces text such as "size"=(int:4); a list nests each child's text, each followed
			// by a comma.
			string s = "\"" + key + "\"=";
			switch (this.ValueType)
			{
				case EValueType.VALUE_TYPE_BOOL:
					return s + "(bool:" + boolValue + ")";
				case EValueType.VALUE_TYPE_INT:
					return s + "(int:" + intValue + ")";
				case EValueType.VALUE_TYPE_FLOAT:
					return s + "(float:" + floatValue + ")";
				case EValueType.VALUE_TYPE_STRING:
					return s + "(string:" + strValue + ")";
				case EValueType.VALUE_TYPE_LIST:
					if (this.listValue != null)
					{
						s = s + "(list:{";
                        foreach (SetupItem item in listValue)
                        {
							s = s + item + ",";
						}
						s = s + "})";
						return s;
					}
					return s + "(list:{空})";
			}
			return s + "({未知})";
		}
	}

	/// <summary>
	///   SETUP 辅助接口, 序列化 object 用
	/// </summary>
	public interface ISettingEvent
	{
		/// <summary>
		/// Called both for saving and for loading; the implementer checks IsWrite and passes each
		/// field through ReadWrite.
		/// </summary>
		void OnSetupUpdate(SetupReadWrite s);
	}

	/// <summary>
	///   SETUP 辅助，定位读，组合路径
	/// </summary>
	public class SetupReadWrite
	{
		const String SPLIT_CHAR = ".";
		bool _write;
		String _rootName;
		/// <summary>
		/// Names inserted between the root and each key; Push and Pop must be paired around nested
		/// sections.
		/// </summary>
		List<String> _stackName = new List<string>();

		public void Push(String name)
		{
			this._stackName.Add(name);
		}

		public void Pop()
		{
			// Popping an empty stack is ignored.
			if (this._stackName.Count <= 0)
			{
				return;
			}
			this._stackName.RemoveAt(this._stackName.Count - 1);
		}

		public bool IsWrite()
		{
			return this._write;
		}

		/// <summary>
		/// Joins the root and the pushed names with dots, e.g. root "root" with "net" pushed gives
		/// "root.net".
		/// </summary>
		public string getRootName()
		{
			StringBuilder ret = new StringBuilder();
			ret.Append(_rootName);
			foreach (String name in this._stackName)
			{
				ret.Append(SPLIT_CHAR);
				ret.Append(name);
			}
			return ret.ToString();
		}

		/// <summary>
		/// Uses "root" as the prefix for every key.
		/// </summary>
		public SetupReadWrite(object context, bool write)
		{
			this._write = write;
			this._rootName = "root";
		}

		public SetupReadWrite(object context, bool write, string name)
		{
			this._write = write;
			this._rootName = name;
		}

		public SetupReadWrite(bool write, string name)
		{
			this._write = write;
			this._rootName = name;
		}

		/// <summary>
		/// Plain values go to Preferences under getRootName() + "." + key, e.g. "root.net.port". An
		/// ISettingEvent value is recursed into instead, with the root extended by key for the
		/// duration of the call. Pushed names then follow that extended root: root "root", pushed
		/// "net", key "cfg" and inner field "ip" give "root.cfg.net.ip".
		/// </summary>
		public T ReadWrite<T>(string key, T n)
		{
			if (this._write)
			{
                ISettingEvent isetting = n as ISettingEvent;
				if (isetting != null)
				{
                    string saveroot = this._rootName;
                    this._rootName = this._rootName + SPLIT_CHAR + key;
                    isetting.OnSetupUpdate(this);
                    // Restoring the saved root keeps the later keys of this object from inheriting
                    // the nested prefix.
                    this._rootName = saveroot;
                }
                else
				{
					Preferences.Set<T>(this.getRootName() + SPLIT_CHAR + key, n);
				}
			}
			else
			{
                ISettingEvent isetting = n as ISettingEvent;
                if (isetting != null)
                {
                    String saveroot = this._rootName;
                    this._rootName = this._rootName + SPLIT_CHAR + key;
                    isetting.OnSetupUpdate(this);
                    this._rootName = saveroot;
                }
                else
				{
					// When loading, n becomes the stored value or stays the default; an
					// ISettingEvent object is filled in place and returned as given.
					n = Preferences.Get<T>(this.getRootName() + SPLIT_CHAR + key, n);
				}
			}
			return n;
		}

		/// <summary>
		/// Stores the bytes as text, two hex digits each followed by a comma, so {0x01, 0xFF}
		/// becomes "01,FF,". The setting key is _rootName directly followed by key, and pushed
		/// names are not included.
		/// </summary>
		public byte[] ReadWrite(String key, byte[] n)
		{
			// The hex text of the current array is built even when reading, and serves as the
			// default passed to Get.
			StringBuilder hex = new StringBuilder();
			foreach (byte b in n)
			{
				hex.Append(string.Format("{0,2:X2},", b));
			}
			String text = hex.ToString();
			if (this._write)
			{
				Preferences.Set<String>(
				this._rootName + key,text);
			}
			else
			{
				text = Preferences.Get<String>(this._rootName + key,
					text);
				// Text without a comma, such as the empty string saved for an empty array, leaves
				// n unchanged.
				if (text != null && text.Contains(","))
				{
				    try
				    {
						// Removing empty entries drops the empty piece after the trailing comma.
						string[] split = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
						// A part that is not hex throws FormatException, and the catch below keeps
						// the original n.
						var bytes = split.Select(item=>Byte.Parse(item, System.Globalization.NumberStyles.HexNumber)).ToList();
						n = new byte[bytes.Count];
						for (int i = 0; i < bytes.Count; i++)
						{
							n[i] = bytes[i];
						}
					}
                    catch(FormatException)
				    {
				    }
                }
			}
			return n;
		}
	}

    /// <summary>
    /// Extension and static helpers for substrings, splitting, byte/string encoding, hex text and
    /// dotted IP addresses.
    /// </summary>
    public static class StringHelper
    {
        public static string SubstringSpecial(this string self, int start, int end)
        {
            // end is exclusive: "hello".SubstringSpecial(1, 3) is "el".
            return self.Substring(start, end - start);
        }

        public static bool StartsWith(this string self, string prefix, int toffset)
        {
            // True only when the first ordinal match at or after toffset starts exactly at
            // toffset, that is, when prefix occurs at that offset.
            return self.IndexOf(prefix, toffset, StringComparison.Ordinal) == toffset;
        }

        public static string[] Split(this string self, string regexDelimiter, bool trimTrailingEmptystrings)
        {
            // regexDelimiter is a regular expression. With trimming, trailing empty pieces are
            // cut, so "a,b,," split on "," gives a and b instead of a, b, "", "". If every piece
            // is empty, nothing is removed.
            string[] splitArray = System.Text.RegularExpressions.Regex.Split(self, regexDelimiter);

            if (trimTrailingEmptystrings)
            {
                if (splitArray.Length > 1)
                {
                    for (int i = splitArray.Length; i > 0; i--)
                    {
                        if (splitArray[i - 1].Length > 0)
                        {
                            if (i < splitArray.Length)
                                Array.Resize(ref splitArray, i);

                            break;
                        }
                    }
                }
            }
            return splitArray;
        }

        public static string Newstring(sbyte[] bytes)
        {
            return Newstring(bytes, 0, bytes.Length);
        }

        public static string Newstring(sbyte[] bytes, int index, int count)
        {
            // The (byte[])(Array) cast reuses the sbyte array as a byte array through the
            // runtime's array conversion, and the bytes are decoded as UTF-8.
            return Encoding.UTF8.GetString((byte[])(Array)bytes, index, count);
        }

        public static string Newstring(sbyte[] bytes, string encoding)
        {
            return Newstring(bytes, 0, bytes.Length, encoding);
        }
        public static string Newstring(byte[] bytes, string encoding)
        {
	        return Newstring(bytes, 0, bytes.Length, encoding);
        }

        public static string Newstring(byte[] bytes, int index, int count, string encoding)
        {
	        return Encoding.GetEncoding(encoding).GetString(bytes, index, count);
        }

        public static string Newstring(sbyte[] bytes, int index, int count, string encoding)
        {
            return Encoding.GetEncoding(encoding).GetString((byte[])(Array)bytes, index, count);
        }

        public static sbyte[] GetBytes(this string self)
        {
            return GetSBytesForEncoding(Encoding.UTF8, self);
        }

        public static sbyte[] GetBytes(this string self, Encoding encoding)
        {
            return GetSBytesForEncoding(encoding, self);
        }
        public static sbyte[] GetBytes(this string self, string encoding)
        {
            return GetSBytesForEncoding(Encoding.GetEncoding(encoding), self);
        }
        public static byte[] GetUBytes(this string self, string encoding)
        {
	        return GetBytesForEncoding(Encoding.GetEncoding(encoding), self);
        }

        static sbyte[] GetSBytesForEncoding(Encoding encoding, string s)
        {
			sbyte[] sbytes = new sbyte[encoding.GetByteCount(s)];
			// The same array cast lets the encoder write straight into the sbyte array sized by
			// GetByteCount.
			encoding.GetBytes(s, 0, s.Length, (byte[]) (Array) sbytes, 0);
			return sbytes;
        }

        static byte[] GetBytesForEncoding(Encoding encoding, string s)
        {
	        byte[] sbytes = new byte[encoding.GetByteCount(s)];
	        encoding.GetBytes(s, 0, s.Length, sbytes, 0);
	        return sbytes;
        }

        /// <summary>
        /// Keeps the leading run of digits, signs, dots and whitespace and stops at the first other
        /// character: "12.5kg" gives "12.5" and "x12" gives "". The result is not checked to be a
        /// number.
        /// </summary>
        public static string GetNumber(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c >= '0' && c <= '9')
                {
                    sb.Append(c);
                    continue;
                }
                if (c == '.' || c == '-' || c == '+' || c == ' ' || c == '\t' || c == '\r' || c == '\n')
                {
                    sb.Append(c);
                    continue;
                }
                break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// 将普通数组解析为字符串
        /// 其中0xff,0x02 变成 ff 02
        /// 转换之后为了方便查看，数据顺序倒过来变成02 ff
        /// </summary>
        /// <param name="invert">是否反置</param>
        /// <returns></returns>
        public static string HexToText(byte[] data, bool invert)
        {
            if (data == null)
                return "";
            if (data.Length == 0)
                return "";

            StringBuilder sb = new StringBuilder();
            byte[] ba = new byte[data.Length];
            if (invert)
            {
                for (int i = 0; i < ba.Length; i++)
                {
                    ba[i] = data[ba.Length - i - 1];
                }
            }
            else
            {
                for (int i = 0; i < ba.Length; i++)
                {
                    ba[i] = data[i];
                }
            }
	        // Each byte becomes two uppercase hex digits, separated by single spaces with none at
	        // the end.
	        for (int i = 0; i < ba.Length; i++)
            {
                sb.AppendFormat("{0,0:X2}", ba[i]);
                if (i < ba.Length - 1)
                {
                    sb.Append(" ");
                }
            }

            return sb.ToString();
        }

        public static byte[] TextToHex(string text, bool invert)
        {
            if (text == null)
                return null;

            // Spaces, dashes and tabs are removed before pairing, so "0A-1B" and "0A 1B" both give
            // {0x0A, 0x1B}.
            text = text.Replace(" ", "");
            text = text.Replace("-", "");
            text = text.Replace("\t", "");
            text = text.Trim();
            // An odd trailing digit is dropped, so "0A1" yields one byte; text with fewer than two
            // digits returns null.
            int len = text.Length / 2;
	        if (len > 0)
            {
                byte[] data = new byte[len];
                for (int i = 0; i < data.Length; i++)
                {
                    String item = text.Substring(i * 2, 2);
                    try
                    {
                        // A pair that is not hex, such as "G1", becomes 0 instead of ending the
                        // parse.
                        data[i] = byte.Parse(item, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch (ArgumentNullException)
                    {
                        data[i] = 0;
                    }
                    catch (FormatException)
                    {
                        data[i] = 0;
                    }
                    catch (OverflowException)
                    {
                        data[i] = 0;
                    }
                }
                if (invert)
                {
                    // The reversal reads from a clone because data is overwritten while it is
                    // being read.
                    byte[] newdata = (byte[])data.Clone();
                    for (int i = 0; i < newdata.Length; i++)
                    {
                        data[i] = newdata[newdata.Length - i - 1];
                    }
                }
                return data;
            }
            return null;
        }
		
        public static int ParserHex(string s)
        {
            int n = 0;
            try
            {
                s = s.Replace(" ", "");
		        s = s.Replace("-", "");
		        s = s.Trim();
                // Null, empty or non-hex input ends in the catch and returns 0, so a result of 0
                // cannot be told apart from a failed parse; a "0x" prefix is not accepted.
                n = int.Parse(s, System.Globalization.NumberStyles.HexNumber);
            }
            catch (Exception)
            {
            }
            return n;
        }

        public static int ParserDecimal(string s)
        {
            int n = 0;
            try
            {
		        s = s.Trim();
                // A leading sign is allowed; a failure or a value outside the int range returns 0.
                n = int.Parse(s, System.Globalization.NumberStyles.Integer);
            }
            catch (Exception)
            {
            }
            return n;
        }

        public static string IpToString(byte[] bytes)
        {
            string s = "";
	        foreach (byte b in bytes)
            {
                s = s + String.Format("{0}", b);
                s = s + ".";
            }
            return s.Substring(0, s.Length - 1);
        }

        public static byte[] StringToIp(string ip)
        {
            if (ip == null)
            {
                return null;
            }
            if (ip.Contains(".") == false)
			{
				return null;
            }
	        // The number of parts is not limited to four, so "192.168.0.1.2.33" yields six bytes;
	        // a part that is empty, non-numeric or above 255 becomes 0.
	        string[] buf = ip.Split('.');
            if (buf != null && buf.Length > 0)
            {
                byte[] bytes = new byte[buf.Length];
                for (int i = 0; i < buf.Length; i++)
                {
                    try
                    {
                        bytes[i] = byte.Parse(buf[i]);
                    }
                    catch (FormatException)
                    {
                        bytes[i] = 0;
                    }
                    catch (OverflowException)
                    {
                        bytes[i] = 0;
                    }
                    catch (Exception)
                    {
                        bytes[i] = 0;
                    }
                }
                return bytes;
            }
            return null;
        }

        public static string MakeStringNoZero(byte[] data)
        {
            // si counts the bytes before the first zero, or all of them if there is none; only
            // that prefix is decoded as UTF-8.
            int si = 0;
            foreach (byte b in data)
            {
                if (b == 0)
                {
                    break;
                }
                si++;
            }
            if (si > 0)
            {
                byte[] bytes = new byte[si];
                Array.Copy(data, 0, bytes, 0, bytes.Length);
                return Newstring(bytes, "UTF-8");
            }
            return "";
        }

        public static byte[] MakeFixData(string s, int len)
        {
            // Encodes s as UTF-8 and fits it into exactly len bytes, truncating or zero-padding,
            // so "ab" with len 4 gives 61 62 00 00; truncation can split a multi-byte character.
            byte[] bytes = new byte[len];
	        byte[] bs = s.GetUBytes("UTF-8");
	        for (int i = 0; i < len; i++)
	        {
		        if (i < bs.Length)
		        {
			        bytes[i] = bs[i];
		        }
                else
		        {
			        bytes[i] = 0;
		        }
	        }
	        return bytes;
        }

        public static byte Text2Int8(string s)
        {
            // Throws on invalid or out-of-range text, unlike the parsers above.
            return byte.Parse(s);
        }

        public static void Main()
        {
            // Exercises the IP helpers with a four-part and a six-part address; the results are
            // not checked.
            byte[] ips = new byte[] { 192, 168, 0, 1 };
            string buf = StringHelper.IpToString(StringHelper.StringToIp("192.168.0.1"));
	        buf = StringHelper.IpToString(StringHelper.StringToIp("192.168.0.1.2.33"));
        }

    }
}
