// Stand-in for the platform's save service (XPI.Save): named regions of keyed values in files.
// Each region is a JSON file under the engine's data folder (AES-encrypted when the region's
// Encrypt is on), written on every change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Babybus.Uno;
using UnityEngine;

namespace XPI
{
    public static class Save
    {
        public interface IEncryptionProvider
        {
            byte[] Encrypt(byte[] data);
            byte[] Decrypt(byte[] data);
        }

        public enum SavingPolicy
        {
            /// <summary>Each change is written at once.</summary>
            Sync,
            Async,
        }

        /// <summary>The values of one kind in a region, by key; a missing key reads as the default.</summary>
        public sealed class TypedValues<T>
        {
            readonly Region _region;
            readonly Type _type;

            internal TypedValues(Region region, Type type)
            {
                _region = region;
                _type = type;
            }

            public T this[string key]
            {
                get => _region.Get(key, _type) is T value ? value : default;
                set => _region.Set(key, value);
            }
        }

        public interface IRegion : IDisposable
        {
            /// <summary>Whether the region's file is encrypted.</summary>
            bool Encrypt { get; set; }
            IEnumerable<string> Keys { get; }
            TypedValues<bool> BoolValue { get; }
            TypedValues<int> IntValue { get; }
            TypedValues<string> StringValue { get; }
            TypedValues<object> TValue(Type type);
            TypedValues<IDictionary> TDictValue(Type valueType);
            TypedValues<Dictionary<string, T>> TDictValue<T>();
            TypedValues<List<T>> TListValue<T>();
            bool Has(string key);
            void Delete(string key);
            string GetString(string key);
            void SaveString(string key, string value);
            bool GetBool(string key);
            void SaveBool(string key, bool value);
            void Save();
        }

        public sealed class SaveProvider
        {
            internal SaveProvider()
            {
            }

            public SavingPolicy SavingPolicy => SavingPolicy.Sync;

            /// <summary>The region of that name, encrypted with the given provider when Encrypt is on.</summary>
            public IRegion GetEncrpytedRegion(string name, IEncryptionProvider encryption)
            {
                var region = Regions.Open(name);
                region.Encryption = encryption;
                return region;
            }

            /// <summary>Forgets the region and removes its file.</summary>
            public void DeleteRegion(string name)
            {
                Regions.Forget(name);
                var path = Region.PathOf(name);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }

            /// <summary>Writes every open region.</summary>
            public void Save()
            {
                foreach (var region in Regions.Open())
                {
                    region.Save();
                }
            }
        }

        public sealed class RegionTable
        {
            readonly Dictionary<string, Region> _regions = new Dictionary<string, Region>();

            internal RegionTable()
            {
            }

            public IRegion this[string name] => Open(name);

            /// <summary>The regions open now and those with a file.</summary>
            public IEnumerable<string> RegionNames
            {
                get
                {
                    var names = new SortedSet<string>(_regions.Keys, StringComparer.Ordinal);
                    if (Directory.Exists(Region.Folder))
                    {
                        foreach (var file in Directory.GetFiles(Region.Folder, "*" + Region.Extension))
                        {
                            names.Add(Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(file)));
                        }
                    }
                    return names;
                }
            }

            internal Region Open(string name)
            {
                if (!_regions.TryGetValue(name, out var region))
                {
                    region = new Region(name);
                    _regions[name] = region;
                }
                return region;
            }

            internal IEnumerable<Region> Open() => _regions.Values.ToArray();

            internal void Forget(string name) => _regions.Remove(name);
        }

        public static SaveProvider Provider { get; } = new SaveProvider();

        public static RegionTable Regions { get; } = new RegionTable();

        static IEncryptionProvider _encryption;

        /// <summary>The encryption of regions opened without one of their own.</summary>
        public static void SetEncryptionProvider(IEncryptionProvider encryption)
        {
            _encryption = encryption;
        }

        internal sealed class Region : IRegion
        {
            internal const string Extension = ".json";
            readonly string _name;
            Dictionary<string, object> _values;

            public Region(string name)
            {
                _name = name;
            }

            internal static string Folder => Path.Combine(EngineLoop.DataFolder, "XPI.Save");

            internal static string PathOf(string name) => Path.Combine(Folder, Uri.EscapeDataString(name) + Extension);

            internal IEncryptionProvider Encryption { get; set; }

            public bool Encrypt { get; set; }

            public IEnumerable<string> Keys => Values.Keys.ToArray();

            public TypedValues<bool> BoolValue => new TypedValues<bool>(this, typeof(bool));

            public TypedValues<int> IntValue => new TypedValues<int>(this, typeof(int));

            public TypedValues<string> StringValue => new TypedValues<string>(this, typeof(string));

            public TypedValues<object> TValue(Type type) => new TypedValues<object>(this, type);

            public TypedValues<IDictionary> TDictValue(Type valueType) => new TypedValues<IDictionary>(this, typeof(Dictionary<,>).MakeGenericType(typeof(string), valueType));

            public TypedValues<Dictionary<string, T>> TDictValue<T>() => new TypedValues<Dictionary<string, T>>(this, typeof(Dictionary<string, T>));

            public TypedValues<List<T>> TListValue<T>() => new TypedValues<List<T>>(this, typeof(List<T>));

            public bool Has(string key) => Values.ContainsKey(key);

            public void Delete(string key)
            {
                if (Values.Remove(key))
                {
                    Save();
                }
            }

            public string GetString(string key) => StringValue[key];

            public void SaveString(string key, string value) => Set(key, value);

            public bool GetBool(string key) => BoolValue[key];

            public void SaveBool(string key, bool value) => Set(key, value);

            /// <summary>The value of the key as that type; one read from the file is converted on first use.</summary>
            internal object Get(string key, Type type)
            {
                if (!Values.TryGetValue(key, out var value))
                {
                    return null;
                }
                if (value is BBJsonObject json && type != typeof(BBJsonObject))
                {
                    value = json.To(type);
                    _values[key] = value;
                }
                return value;
            }

            internal void Set(string key, object value)
            {
                Values[key] = value;
                Save();
            }

            public void Save()
            {
                if (_values == null)
                {
                    return;
                }
                var bytes = Encoding.UTF8.GetBytes(BBJson.Serialize(_values));
                var encryption = Encryption ?? _encryption;
                if (Encrypt && encryption != null)
                {
                    bytes = encryption.Encrypt(bytes);
                }
                Directory.CreateDirectory(Folder);
                File.WriteAllBytes(PathOf(_name), bytes);
            }

            /// <summary>Writes the region and closes it; the next use opens it again.</summary>
            public void Dispose()
            {
                Save();
                Regions.Forget(_name);
            }

            Dictionary<string, object> Values => _values ?? (_values = Read());

            Dictionary<string, object> Read()
            {
                var values = new Dictionary<string, object>();
                var path = PathOf(_name);
                if (!File.Exists(path))
                {
                    return values;
                }
                var bytes = File.ReadAllBytes(path);
                var encryption = Encryption ?? _encryption;
                try
                {
                    if (Encrypt && encryption != null)
                    {
                        bytes = encryption.Decrypt(bytes);
                    }
                    foreach (var pair in BBJson.Deserialize(Encoding.UTF8.GetString(bytes)).AsDictionary())
                    {
                        values[pair.Key] = pair.Value;
                    }
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    Log.Warning($"[Save] region {_name} could not be read, it starts empty: {e.Message}");
                }
                return values;
            }
        }
    }
}
