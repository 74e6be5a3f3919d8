// Stand-in for the platform's cheat panel (XPI.Cheat): groups of entries kept in memory.
// There is no panel here, so nothing shows them and nothing presses them.
using System;
using System.Collections.Generic;

namespace XPI
{
    public static class Cheat
    {
        /// <summary>One control of a cheat group: a button or a field with its value and change callback.</summary>
        public sealed class Entry
        {
            Entry(string name, object value, Delegate onChanged)
            {
                Name = name;
                Value = value;
                OnChanged = onChanged;
            }

            internal string Name { get; }
            internal object Value { get; }
            internal Delegate OnChanged { get; }
            internal string[] Options { get; private set; }

            public static Entry Button(string name, Action onClick) => new Entry(name, null, onClick);

            /// <summary>A read-only field only shows its value on the panel; there is no panel here.</summary>
            public static Entry StringField(string name, string value, Action<string> onChanged, bool readOnly = false) => new Entry(name, value, onChanged);

            /// <summary>The last flag is a display option of the panel's control; there is no panel here.</summary>
            public static Entry BoolField(string name, bool value, Action<bool> onChanged, bool option = false) => new Entry(name, value, onChanged);

            public static Entry IntField(string name, int value, Action<int> onChanged, bool slider = false, int step = 1) => new Entry(name, value, onChanged);

            public static Entry FloatField(string name, float value, Action<float> onChanged, bool slider = false, float step = 0.1f) => new Entry(name, value, onChanged);

            public static Entry ListOptionsField(string name, string value, IList<string> options, Action<string> onChanged)
            {
                return new Entry(name, value, onChanged) { Options = new List<string>(options).ToArray() };
            }
        }

        public interface ICheatGroup
        {
            /// <summary>Where the group sits among the others.</summary>
            int SortIndex { get; set; }
            void AddCheat(Entry entry);
            void AddCheats(params Entry[] entries);
            void AddCheats(IEnumerable<Entry> entries);
            void RemoveCheat(Entry entry);
            void RemoveCheats(IEnumerable<Entry> entries);
            void Clear();
        }

        static readonly Dictionary<string, Group> _groups = new Dictionary<string, Group>();

        /// <summary>The group of that name; a missing one is made when create is set, else null.</summary>
        public static ICheatGroup GetGroup(string name, bool create = true)
        {
            if (!_groups.TryGetValue(name, out var group) && create)
            {
                group = new Group(name);
                _groups[name] = group;
            }
            return group;
        }

        /// <summary>The group of that name under an owner (a sub-app), made on first use.</summary>
        public static ICheatGroup GetGroup(string name, string owner) => GetGroup(owner + "/" + name, true);

        public static void RemoveGroup(ICheatGroup group)
        {
            if (group is Group own && _groups.TryGetValue(own.Name, out var kept) && kept == own)
            {
                _groups.Remove(own.Name);
            }
        }

        public static void RemoveGroup(string name) => _groups.Remove(name);

        sealed class Group : ICheatGroup
        {
            readonly List<Entry> _entries = new List<Entry>();

            public Group(string name)
            {
                Name = name;
            }

            public string Name { get; }
            public int SortIndex { get; set; }

            public void AddCheat(Entry entry) => _entries.Add(entry);

            public void AddCheats(params Entry[] entries) => _entries.AddRange(entries);

            public void AddCheats(IEnumerable<Entry> entries) => _entries.AddRange(entries);

            public void RemoveCheat(Entry entry) => _entries.Remove(entry);

            public void RemoveCheats(IEnumerable<Entry> entries)
            {
                foreach (var entry in entries)
                {
                    _entries.Remove(entry);
                }
            }

            public void Clear() => _entries.Clear();
        }
    }
}
