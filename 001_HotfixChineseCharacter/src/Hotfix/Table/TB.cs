/*
 * Loads typed table rows from a binary format and parses cell text into values. Finder keeps one
 * Sheet<T> per row type in a static dictionary. The first lookup creates that sheet and reads its
 * bytes through the assigned SheetLoader, so SheetLoader must be set before any Get, All or
 * GetSheet that creates a sheet. Sheet<T> splits each appended byte array into a Bucket of raw
 * cell strings and builds row objects only when a row is requested or All is read. Row classes
 * derive from BaseSheet and turn the cells into properties with the Finder.To* helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.Table
{
    /// <summary>
    /// Turns a sheet name into a lower-cased asset path and returns the bytes of that TextAsset, or
    /// null after logging when loading fails.
    /// </summary>
    public class DefaultSheetLoader : ISheetLoader
    {
        public byte[] LoadData(string sheetName)
        {
            // For example the type name Localization becomes _table/localization.bytes.
            var path = $"_table/{sheetName.ToLower()}.bytes";
            var result = AppCore.Res.Load<TextAsset>(path, ReleasePolicy.Application);
            if (result.IsLoaded)
            {
                return result.Result.bytes;
            }
            else
            {
                // GetSheet rejects null data, so a failed load here ends in an exception there.
                Debug.LogError("LoadData " + sheetName + " failed");
                return null;
            }
        }
    }

    /// <summary>
    /// Static registry and parsing helpers shared by every sheet type; cached sheets stay until
    /// ClearUp empties the dictionary.
    /// </summary>
    public static class Finder
    {
        /// <summary>
        /// Must be assigned before any sheet is created, even an empty one; otherwise GetSheet
        /// throws a NullReferenceException.
        /// </summary>
        public static ISheetLoader SheetLoader;

        /// <summary>
        /// Each value is the Sheet&lt;T&gt; for its key type, which is why GetSheet can cast it
        /// back with as.
        /// </summary>
        static Dictionary<Type, object> _sheets = new Dictionary<Type, object>();

        /// <summary>
        /// 根据编号获取表格中对应的一行数据
        /// </summary>
        public static T Get<T>(int id) where T : BaseSheet
        {
            // GetSheet creates and loads the sheet on first use, so this can throw when no loader
            // is set or data is missing; an unknown id returns null.
            var table = GetSheet<T>();
            return table.Get(id);
        }
        
        public static T Get<T>(string id) where T : BaseSheet
        {
            // Matches the exact text of a row's first cell rather than its parsed number; unknown
            // text returns null.
            var table = GetSheet<T>();
            return table.Get(id);
        }
        
        public static IReadOnlyList<T> All<T>() where T : BaseSheet
        {
            // Reading All builds every row object of the sheet at once.
            var table = GetSheet<T>();
            return table.All;
        }

        public static Sheet<T> GetSheet<T>() where T : BaseSheet
        {
            // Defaults to creating and loading the sheet when it is not cached.
            return GetSheet<T>(true);
        }

        public static Sheet<T> GetSheet<T>(bool createIfNotExist) where T : BaseSheet
        {
            return GetSheet<T>(createIfNotExist, true);
        }

        public static Sheet<T> GetSheet<T>(bool createIfNotExist, bool autoLoadData) where T : BaseSheet
        {
            // A cached sheet is returned as it is, so both flags only matter on first creation;
            // with createIfNotExist false an uncached type gives null.
            var key = typeof(T);

            if (_sheets.TryGetValue(key, out var table))
            {
                return table as Sheet<T>;
            } else if (createIfNotExist)
            {
                // This check comes before the autoLoadData branch, so creating an empty sheet
                // through Append<T> also needs a loader.
                if (SheetLoader == null) throw new NullReferenceException("未设置Finder.SheetLoader!");
                if (autoLoadData)
                {
                    var sheetBytes = SheetLoader.LoadData(key.Name);
                    // Eight bytes is the smallest valid input: the row count and the column count,
                    // four bytes each. The sheet is cached only after Append returns, so a load
                    // that throws leaves nothing in the dictionary.
                    if (sheetBytes is null || sheetBytes.Length < 8) throw new Exception(key.FullName + "表格二进制数组内容长度低于8");
                    var newInstance = new Sheet<T>();
                    newInstance.Append(sheetBytes);
                    _sheets[key] = newInstance;
                    return newInstance;
                }
                else
                {
                    // Registers an empty sheet that is filled later through Append<T>.
                    var newInstance = new Sheet<T>();
                    _sheets[key] = newInstance;
                    return newInstance;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 附加表格的二进制数组内容
        /// </summary>
        /// <param name="bytes">表格二进制数组内容</param>
        /// <typeparam name="T">对应的类型</typeparam>
        public static bool Append<T>(byte[] bytes) where T : BaseSheet
        {
            // Short or null data is logged and reported as false instead of thrown, which differs
            // from the auto-load path in GetSheet.
            if (bytes is null || bytes.Length < 8)
            {
                Debug.LogError(typeof(T).FullName + "表格二进制数组内容长度低于8");
                return false;
            }

            // When the type is already cached, the bytes become another bucket of that sheet; rows
            // in earlier buckets win on a shared id.
            GetSheet<T>(true, false).Append(bytes);
            return true;
        }
        
        /// <summary>
        /// 清空数据并释放内存
        /// </summary>
        public static void ClearUp()
        {
            // Drops every cached sheet; the next Get, All or GetSheet reloads the table through
            // SheetLoader.
            _sheets.Clear();
        }

        public static String ToString(string content)
        {
            // Null and empty both become string.Empty; other text is interned, so the same cell
            // value repeated across rows shares one string instance.
            if (string.IsNullOrEmpty(content)) return string.Empty;
            return string.Intern(content);
        }

        public static String[] ToStringArray(string content, bool varLenArray = false)
        {
            // Splits on '|'. By default every chunk is kept and empty ones become string.Empty, so
            // "a||b" gives three items; with varLenArray, empty chunks are dropped and the result
            // is ["a","b"].
            if (string.IsNullOrEmpty(content)) return Array.Empty<String>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                // temp holds each chunk's own index, or -1 for an empty chunk, so the second pass
                // can copy the kept chunks in order into an array sized exactly to count.
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new String[count];
                    // Kept chunks are copied as they are without going through ToString, so they
                    // are not interned.
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = chunks[temp[i]];

                    return array;
                }

                // Reached when every chunk is empty, as with "||".
                return Array.Empty<String>();
            }

            var res = new String[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToString(chunks[i]);
            }

            return res;
        }

        public static Int16 ToShort(string content)
        {
            // Empty or null gives 0; other text goes to Int16.Parse, which throws on non-numeric
            // text or on values outside -32768 to 32767.
            if (string.IsNullOrEmpty(content)) return 0;
            return Int16.Parse(content);
        }

        public static Int16[] ToShortArray(string content, bool varLenArray = false)
        {
            // Splits the same way as ToStringArray: "4||-2" gives [4, 0, -2] by default and [4,
            // -2] with varLenArray, because ToShort turns an empty chunk into 0.
            if (string.IsNullOrEmpty(content)) return Array.Empty<Int16>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new Int16[count];
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = ToShort(chunks[temp[i]]);

                    return array;
                }

                return Array.Empty<Int16>();
            }

            var res = new Int16[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToShort(chunks[i]);
            }

            return res;
        }

        public static UInt16 ToUShort(string content)
        {
            // Empty gives 0; a negative number such as "-1" makes UInt16.Parse throw an
            // OverflowException.
            if (string.IsNullOrEmpty(content)) return 0;
            return UInt16.Parse(content);
        }

        public static UInt16[] ToUShortArray(string content, bool varLenArray = false)
        {
            // Parses each '|' chunk with ToUShort; with varLenArray, empty chunks are left out
            // instead of becoming 0.
            if (string.IsNullOrEmpty(content)) return Array.Empty<UInt16>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new UInt16[count];
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = ToUShort(chunks[temp[i]]);

                    return array;
                }

                return Array.Empty<UInt16>();
            }

            var res = new UInt16[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToUShort(chunks[i]);
            }

            return res;
        }

        public static Int32 ToInt(string content)
        {
            // Empty gives 0, so an empty cell cannot be told apart from a literal "0".
            if (string.IsNullOrEmpty(content)) return 0;
            return Int32.Parse(content);
        }

        public static Int32[] ToIntArray(string content, bool varLenArray = false)
        {
            // For "1|2|" the trailing empty chunk gives [1, 2, 0] by default and [1, 2] with
            // varLenArray.
            if (string.IsNullOrEmpty(content)) return Array.Empty<Int32>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new Int32[count];
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = ToInt(chunks[temp[i]]);

                    return array;
                }

                return Array.Empty<Int32>();
            }

            var res = new Int32[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToInt(chunks[i]);
            }

            return res;
        }

        public static UInt32 ToUInt(string content)
        {
            // Empty gives 0, and a negative value makes UInt32.Parse throw.
            if (string.IsNullOrEmpty(content)) return 0;
            return UInt32.Parse(content);
        }

        public static UInt32[] ToUIntArray(string content, bool varLenArray = false)
        {
            // Each '|' chunk goes through ToUInt, with empty chunks becoming 0 unless varLenArray
            // drops them.
            if (string.IsNullOrEmpty(content)) return Array.Empty<UInt32>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new UInt32[count];
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = ToUInt(chunks[temp[i]]);

                    return array;
                }

                return Array.Empty<UInt32>();
            }

            var res = new UInt32[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToUInt(chunks[i]);
            }

            return res;
        }

        public static Byte ToByte(string content)
        {
            // Accepts 0 to 255; "256" makes Byte.Parse throw an OverflowException.
            if (string.IsNullOrEmpty(content)) return 0;
            return Byte.Parse(content);
        }

        public static Byte[] ToByteArray(string content, bool varLenArray = false)
        {
            // Each chunk is parsed as a decimal number, not read as a raw character, so "10|20"
            // gives the bytes 10 and 20.
            if (string.IsNullOrEmpty(content)) return Array.Empty<Byte>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new Byte[count];
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = ToByte(chunks[temp[i]]);

                    return array;
                }

                return Array.Empty<Byte>();
            }

            var res = new Byte[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToByte(chunks[i]);
            }

            return res;
        }

        public static Int64 ToLong(string content)
        {
            // Empty gives 0; other text must fit in a signed 64-bit value or Int64.Parse throws.
            if (string.IsNullOrEmpty(content)) return 0;
            return Int64.Parse(content);
        }

        public static Int64[] ToLongArray(string content, bool varLenArray = false)
        {
            // Each '|' chunk goes through ToLong; empty chunks become 0 unless varLenArray drops
            // them.
            if (string.IsNullOrEmpty(content)) return Array.Empty<Int64>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new Int64[count];
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = ToLong(chunks[temp[i]]);

                    return array;
                }

                return Array.Empty<Int64>();
            }

            var res = new Int64[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToLong(chunks[i]);
            }

            return res;
        }

        public static UInt64 ToULong(string content)
        {
            // Empty gives 0, and a negative value makes UInt64.Parse throw.
            if (string.IsNullOrEmpty(content)) return 0;
            return UInt64.Parse(content);
        }

        public static UInt64[] ToULongArray(string content, bool varLenArray = false)
        {
            // Each '|' chunk goes through ToULong; empty chunks become 0 unless varLenArray drops
            // them.
            if (string.IsNullOrEmpty(content)) return Array.Empty<UInt64>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new UInt64[count];
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = ToULong(chunks[temp[i]]);

                    return array;
                }

                return Array.Empty<UInt64>();
            }

            var res = new UInt64[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToULong(chunks[i]);
            }

            return res;
        }

        public static Boolean ToBool(string content)
        {
            // Boolean.Parse accepts True or False in any letter case, with surrounding spaces, and
            // throws on other text such as "1"; empty gives false.
            if (string.IsNullOrEmpty(content)) return false;
            return Boolean.Parse(content);
        }

        public static Boolean[] ToBoolArray(string content, bool varLenArray = false)
        {
            // By default an empty chunk becomes false, so "true||true" gives [true, false, true].
            if (string.IsNullOrEmpty(content)) return Array.Empty<Boolean>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new Boolean[count];
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = ToBool(chunks[temp[i]]);

                    return array;
                }

                return Array.Empty<Boolean>();
            }

            var res = new Boolean[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToBool(chunks[i]);
            }

            return res;
        }

        public static Single ToFloat(string content)
        {
            // Uses the invariant culture, so the decimal separator is '.' whatever the device
            // language; "1.5" gives 1.5.
            if (string.IsNullOrEmpty(content)) return 0;
            return Single.Parse(content, CultureInfo.InvariantCulture);
        }

        public static Single[] ToFloatArray(string content, bool varLenArray = false)
        {
            // Each '|' chunk goes through ToFloat; empty chunks become 0 unless varLenArray drops
            // them.
            if (string.IsNullOrEmpty(content)) return Array.Empty<Single>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new Single[count];
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = ToFloat(chunks[temp[i]]);

                    return array;
                }

                return Array.Empty<Single>();
            }

            var res = new Single[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToFloat(chunks[i]);
            }

            return res;
        }

        public static Double ToDouble(string content)
        {
            // Uses the invariant culture like ToFloat, so "2.25" parses the same on every device.
            if (string.IsNullOrEmpty(content)) return 0;
            return Double.Parse(content, CultureInfo.InvariantCulture);
        }

        public static Double[] ToDoubleArray(string content, bool varLenArray = false)
        {
            if (string.IsNullOrEmpty(content)) return Array.Empty<Double>();
            var chunks = content.Split('|');
            if (varLenArray)
            {
                var count = 0;
                var temp = new int[chunks.Length];
                for (var i = 0; i < chunks.Length; ++i)
                    if (string.IsNullOrEmpty(chunks[i]))
                        temp[i] = -1;
                    else
                    {
                        ++count;
                        temp[i] = i;
                    }

                if (count > 0)
                {
                    var index = 0;
                    var array = new Double[count];
                    for (var i = 0; i < temp.Length; ++i)
                        if (temp[i] >= 0) array[index++] = ToDouble(chunks[temp[i]]);

                    return array;
                }

                return Array.Empty<Double>();
            }

            var res = new Double[chunks.Length];
            for (var i = 0; i < chunks.Length; ++i)
            {
                res[i] = ToDouble(chunks[i]);
            }

            return res;
        }
    }

    /// <summary>
    /// Row contract for Sheet&lt;T&gt;: PropertyCount must equal the table's column count or Create
    /// rejects the row, and SetValues receives the cells in column order.
    /// </summary>
    public abstract class BaseSheet
    {
        public abstract int PropertyCount();
        public abstract void SetValues(IReadOnlyList<string> values);
    }

    /// <summary>
    /// Holds one or more appended buckets of raw rows and turns a row into a T only when it is
    /// first requested; RowCount is the sum over all buckets.
    /// </summary>
    public class Sheet<T> where T : BaseSheet
    {
        /// <summary>
        /// One appended byte array: the raw cell text of each row, a T per row filled in lazily,
        /// and two maps from row keys to row index.
        /// </summary>
        protected class Bucket
        {
            public int rowCount;
            public int colCount;
            public T[] instances;
            public string[][] rowContents;
            /// <summary>
            /// Maps the first cell's integer value to a row index, or, when that cell is not an
            /// integer, a count-based id.
            /// </summary>
            public Dictionary<int, int> indexMap = new Dictionary<int, int>();
            /// <summary>
            /// Maps the exact first-cell text to a row index; every row is entered here.
            /// </summary>
            public Dictionary<string, int> keyMap = new Dictionary<string, int>();
        }

        private List<Bucket> _buckets = new List<Bucket>();
        /// <summary>
        /// Flattened list behind All; it stays null until All is first read and is rebuilt on each
        /// later Append.
        /// </summary>
        private List<T> _instances;

        public int RowCount { get; private set; } = 0;

        public T Get(int id)
        {
            // Buckets are searched in append order, so the first bucket holding the id wins. The
            // row object is built on first access and cached in the bucket.
            foreach (var b in _buckets)
            {
                if (b.indexMap.TryGetValue(id, out int index))
                {
                    T instance = b.instances[index];
                    if (instance == null)
                    {
                        // Create returns null on a column-count mismatch, and that null is stored,
                        // so such a row is built and rejected again on every lookup.
                        instance = Create(b.rowContents[index]);
                        b.instances[index] = instance;
                    }
                    return instance;
                }
            }

            return null;
        }

        public T Get(string key)
        {
            foreach (var b in _buckets)
            {
                // Matches the first cell's text exactly, so "007" and "7" are different keys here
                // even though both parse to id 7 in indexMap.
                if (b.keyMap.TryGetValue(key, out int index))
                {
                    T instance = b.instances[index];
                    if (instance == null)
                    {
                        instance = Create(b.rowContents[index]);
                        b.instances[index] = instance;
                    }
                    return instance;
                }
            }

            return null;
        }

        public IReadOnlyList<T> All
        {
            get
            {
                // Built on the first read; after that, Append keeps it current.
                if (_instances == null) UpdateInstances();
                return _instances;
            }
        }

        protected T Create(string[] values)
        {
            // Uses the type's public parameterless constructor, so every row class needs one.
            T result = (T)Activator.CreateInstance(typeof(T));
            // For example Localization declares 20 properties, so a table with 19 columns gives
            // null here for every row.
            if (result.PropertyCount() != values.Length)
            {
                Log.Error($"表格列数与类的字段数不相等: {typeof(T).FullName}");
                return null;
            }

            result.SetValues(values);
            return result;
        }

        public void Append(byte[] bytes)
        {
            // Layout: a 4-byte row count, a 4-byte column count, then row by row each cell as a
            // 2-byte length followed by that many UTF-8 bytes. BitConverter reads the numbers in
            // the platform's byte order. Running past the end of bytes throws before the bucket is
            // added.
            int position = 0;
            Bucket b = new Bucket();
            b.rowCount = BitConverter.ToInt32(bytes, position);
            position += 4;
            b.colCount = BitConverter.ToInt32(bytes, position);
            position += 4;
            // Every entry starts as null; rows are built later by Get or UpdateInstances.
            b.instances = new T[b.rowCount];
            b.rowContents = new string[b.rowCount][];
            for (var r = 0; r < b.rowCount; ++r)
            {
                var rowContent = new string[b.colCount];
                for (var c = 0; c < b.colCount; ++c)
                {
                    // The length counts bytes, not characters, so three CJK characters make a
                    // length of 9 in UTF-8, and one cell holds at most 65535 bytes.
                    var len = BitConverter.ToUInt16(bytes, position);
                    position += 2;
                    rowContent[c] = Encoding.UTF8.GetString(bytes, position, len);
                    position += len;
                }

                // If the first cell is not an integer, the row gets its numeric id from the number
                // of rows already added. For example the third such row gets 2; a real numeric key
                // takes precedence over such an id.
                if (!int.TryParse(rowContent[0], out int key))
                {
                    key = b.indexMap.Count;
                    // If the count-based id is already taken, the row gets no numeric id and can
                    // only be found by its text.
                    if (!b.indexMap.ContainsKey(key)) b.indexMap.Add(key, r);
                }
                else
                {
                    // Duplicate numeric ids within one bucket overwrite each other here, so the
                    // later row wins in indexMap.
                    b.indexMap[key] = r;
                }

                // Dictionary.Add throws on a repeated first cell, so first-cell text must be
                // unique within a bucket; the exception aborts the whole Append.
                b.keyMap.Add(rowContent[0], r);

                b.rowContents[r] = rowContent;
            }

            _buckets.Add(b);
            // Each bucket adds its rows here, so rows from every bucket count toward All.
            RowCount += b.rowCount;

            // The flattened list is rebuilt only if it already exists; otherwise it waits for the
            // first read of All.
            if (_instances != null)
            {
                UpdateInstances();
            }
        }

        /// <summary>
        /// Builds every row object still missing and lays the rows out bucket after bucket: with
        /// buckets of 3 and 2 rows, the second bucket's rows land at positions 3 and 4.
        /// </summary>
        private void UpdateInstances()
        {
            if (_instances == null)
            {
                _instances = new List<T>(RowCount);
            }
            else
            {
                _instances.Clear();
                _instances.Capacity = RowCount;
            }

            for (int i = 0; i < RowCount; ++i)
            {
                // Pads the list with default entries up to RowCount so that rows can then be
                // assigned by index.
                _instances.Add(default);
            }

            int offset = 0;
            foreach (var bucket in _buckets)
            {
                for (var i = 0; i < bucket.instances.Length; ++i)
                {
                    if (bucket.instances[i] == null)
                    {
                        bucket.instances[i] = Create(bucket.rowContents[i]);
                    }

                    _instances[offset + i] = bucket.instances[i];
                }

                offset += bucket.rowCount;
            }
        }
    }
}
