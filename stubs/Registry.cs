// Stand-in for the Windows registry, compiled in only off Windows (see the project file).
// Mono has a Microsoft.Win32.Registry of its own, but it lower-cases every key name and returns
// the names lower-cased, while the program compares key names case-sensitively. This one keeps
// the case a key was created with and finds keys whatever their case, as Windows does, with only
// the members the program calls. Each hive and key is a folder under REGISTRY_DIR (unset: the
// folder .registry in the user's home); the values of a key are kept in the file "@values" in
// its folder, so what one run writes the next run reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Win32
{
    public static class Registry
    {
        public static RegistryKey ClassesRoot { get { return Hive("HKEY_CLASSES_ROOT"); } }

        public static RegistryKey LocalMachine { get { return Hive("HKEY_LOCAL_MACHINE"); } }

        static RegistryKey Hive(string name)
        {
            string root = Environment.GetEnvironmentVariable("REGISTRY_DIR");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".registry");
            return new RegistryKey(Directory.CreateDirectory(Path.Combine(root, name)).FullName);
        }
    }

    public sealed class RegistryKey
    {
        const string ValuesFile = "@values";
        readonly string folder;

        internal RegistryKey(string folder)
        {
            this.folder = folder;
        }

        public int SubKeyCount { get { return GetSubKeyNames().Length; } }

        public string[] GetSubKeyNames()
        {
            return Directory.GetDirectories(folder).Select(Path.GetFileName).ToArray();
        }

        /// <summary>
        /// Returns null when the key does not exist.
        /// </summary>
        public RegistryKey OpenSubKey(string name)
        {
            string path = Find(name, false);
            return path == null ? null : new RegistryKey(path);
        }

        /// <summary>
        /// Opens the key, creating it and the keys on the way when they are missing.
        /// </summary>
        public RegistryKey CreateSubKey(string subkey)
        {
            return new RegistryKey(Find(subkey, true));
        }

        /// <summary>
        /// Removes the key with everything under it; a missing key throws an ArgumentException.
        /// </summary>
        public void DeleteSubKeyTree(string subkey)
        {
            Directory.Delete(Find(subkey, false), true);
        }

        /// <summary>
        /// A null or empty name reads the default value. A missing value gives null.
        /// </summary>
        public object GetValue(string name)
        {
            object value;
            return ReadValues().TryGetValue(name ?? "", out value) ? value : null;
        }

        /// <summary>
        /// Keeps byte arrays as binary values and everything else as strings.
        /// </summary>
        public void SetValue(string name, object value)
        {
            Dictionary<string, object> values = ReadValues();
            values[name ?? ""] = value is byte[] ? value : value.ToString();
            new XElement("values", values.Select(v => new XElement("value",
                new XAttribute("name", v.Key),
                v.Value is byte[] ? new XAttribute("binary", Convert.ToBase64String((byte[])v.Value)) : new XAttribute("string", v.Value))))
                .Save(Path.Combine(folder, ValuesFile));
        }

        /// <summary>
        /// The default value is listed as "" once it is set.
        /// </summary>
        public string[] GetValueNames()
        {
            return ReadValues().Keys.ToArray();
        }

        /// <summary>
        /// Every change is already on disk, so there is nothing to flush.
        /// </summary>
        public void Close()
        {
        }

        // Walks the path one key at a time, taking an existing folder whatever its case. Returns
        // null for a missing key unless create is set, which makes it with the case given.
        string Find(string name, bool create)
        {
            string path = folder;
            foreach (string part in name.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string existing = Directory.GetDirectories(path)
                    .FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (existing == null && !create)
                    return null;
                path = existing ?? Directory.CreateDirectory(Path.Combine(path, part)).FullName;
            }
            return path;
        }

        Dictionary<string, object> ReadValues()
        {
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            string file = Path.Combine(folder, ValuesFile);
            if (File.Exists(file))
            {
                foreach (XElement value in XElement.Load(file).Elements())
                {
                    XAttribute binary = value.Attribute("binary");
                    values[(string)value.Attribute("name")] = binary != null ? Convert.FromBase64String(binary.Value) : (object)(string)value.Attribute("string");
                }
            }
            return values;
        }
    }
}
