/*
 * Gives the same set of static registry helpers as the HKEY_CLASSES_ROOT class, but every call
 * goes through Registry.LocalMachine. Reads are guarded by registry_exist_check, which confirms
 * each level of the path through its parent's subkey list before the key itself is opened. Errors
 * are swallowed and reported as null, an empty array, 0 or false. Value lookups chain through
 * get_values and registry_value_exist before the real read happens.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace CME_Part_5_Menu
{
    /// <summary>
    /// Stateless; each method is static and takes a backslash-separated path relative to
    /// HKEY_LOCAL_MACHINE.
    /// </summary>
    class registryIOLM
    {
        // Creates Registry Keys and Values for HKLM
        #region registryIOLM
        public static RegistryKey registry_key_writer(string registryPath)
        {
            RegistryKey key = null;
            try
            {
                // Opens the key or creates it with any missing parents; if this throws, key keeps
                // its initial null and that is what is returned.
                key = Registry.LocalMachine.CreateSubKey(registryPath);
            }
            catch (UnauthorizedAccessException)
            {
                // Ignores errors
            }
            catch
            {
                // Ignores errors
            }
            return key;
        }

        public static void registry_value_writer(string registryPath, string value, string valueToSet = null)
        {

            RegistryKey key = registry_key_writer(registryPath);

            // Passing no valueToSet writes the key's default value; the value is stored as a
            // string.
            key.SetValue(valueToSet, value);
            key.Close();
        }

        public static object read_registry_value(string registryPath, string valueToRead = "")
        {
            // Null is returned alike for an absent key, an absent value name or a failed read.
            if (registry_value_exist(registryPath, valueToRead))
            {
                try
                {
                    return Registry.LocalMachine.OpenSubKey(registryPath).GetValue(valueToRead);
                }
                catch 
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public static string[] get_values(string registryPath)
        {
            // An empty array, never null, comes back when the key is absent or the read fails.
            string[] valueNames = new string[0];
            if (registry_exist_check(registryPath))
            {
                try
                {
                    valueNames = Registry.LocalMachine.OpenSubKey(registryPath).GetValueNames();
                    return valueNames;
                }
                catch
                {
                    return valueNames;
                }
            }
            else
            {
                return valueNames;
            }
        }

        public static string[] get_subkeys(string registryPath)
        {
            // Returns null when the key is absent, unlike get_values, which returns an empty
            // array.
            if (registry_exist_check(registryPath))
            {
                return Registry.LocalMachine.OpenSubKey(registryPath).GetSubKeyNames();
            } else
                return null;

        }

        public static bool registry_exist_check(string registryPath)
        {
            // Walks down from the grandparent: "A\B\C" opens "A" and checks for "B", then opens
            // "A\B" and checks for "C", ignoring case at both steps.
            try
            {
                // Searches for last backslash to get key name
                int last_slash = registryPath.LastIndexOf("\\");
                string key_name = registryPath.Substring(last_slash + 1);
                // Gets rest of path
                string path = registryPath.Substring(0, last_slash);
                // Searches for last backslash to get registry name
                last_slash = path.LastIndexOf("\\");
                string reg_name = path.Substring(last_slash + 1);
                // Gets Registry
                string reg_path = path.Substring(0, last_slash);
                // Searches if it contains registry
                string[] reg_sub_keys = Registry.LocalMachine.OpenSubKey(reg_path).GetSubKeyNames();
                if (reg_sub_keys.Contains(reg_name, StringComparer.OrdinalIgnoreCase))
                {
                    // Searches if it contains key
                    string[] key_sub_keys = Registry.LocalMachine.OpenSubKey(path).GetSubKeyNames();
                    if (key_sub_keys.Contains(key_name, StringComparer.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            catch (NullReferenceException)
            {
                // A missing parent makes OpenSubKey return null, so GetSubKeyNames throws; a null
                // registryPath also throws here, and both count as not found.
                return false;
            }
            catch (ArgumentOutOfRangeException)
            {
                // Does this search if any backslash is missing
                try
                {
                    // Searches for last backslash to get key name
                    int last_slash = registryPath.LastIndexOf("\\");
                    string key_name = registryPath.Substring(last_slash + 1);
                    // Gets rest of path
                    string path = registryPath.Substring(0, last_slash);
                    // Searches if it contains registry
                    string[] key_sub_keys = Registry.LocalMachine.OpenSubKey(path).GetSubKeyNames();
                    if (key_sub_keys.Contains(key_name, StringComparer.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                catch (ArgumentOutOfRangeException)
                {
                    // Search for registry key if path is blank
                    string[] reg_sub_keys = Registry.LocalMachine.GetSubKeyNames();
                    // Runs when the path has no backslash: "A" fails Substring(0, -1) twice and is
                    // then matched against the top-level key names.
                    if (reg_sub_keys.Contains(registryPath, StringComparer.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    else
                        return false;
                } catch
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        public static bool registry_value_exist(string registryPath, string valueToCheck)
        {
            // Uses default string equality, so value names must match in case, while key names in
            // registry_exist_check do not.
            if (get_values(registryPath).Contains(valueToCheck))
            {
                return true;
            }
            else
                return false;
        }

        public static int subkey_count(string registryPath)
        {
            int count = 0;
            // A missing key and a key with no subkeys both give 0.
            if (registry_exist_check(registryPath))
            {
                try
                {
                    count = Registry.LocalMachine.OpenSubKey(registryPath).SubKeyCount;
                    return count;
                }
                catch
                {
                    return count;
                }
            }
            else
            {
                return count;
            }
        }

        public static bool registry_key_delete(string registryPath)
        {
            if (registry_exist_check(registryPath))
            {
                // Deletes the whole subtree under the key. Exceptions from DeleteSubKeyTree are
                // not caught here, so they pass to the caller.
                Registry.LocalMachine.DeleteSubKeyTree(registryPath);
                return true;
            }
            return false;
        }
        #endregion
    }
}
