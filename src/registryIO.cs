/*
 * Wraps Registry.ClassesRoot in static helpers that create, read, list, count, test and delete
 * keys and values under HKEY_CLASSES_ROOT. Most readers first call registry_exist_check on the
 * path and open the key only if it passes. They turn failures into a fallback result (null, an
 * empty array, 0 or false) instead of throwing. registry_value_exist builds on get_values, and
 * read_registry_value builds on registry_value_exist, so one read walks the registry several
 * times.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace CME_Part_5_Menu
{
    /// <summary>
    /// Holds no state; every member is static and takes a backslash-separated path relative to
    /// HKEY_CLASSES_ROOT.
    /// </summary>
    class registryIO
    {
        // Creates Registry Keys and Values for HKCR
        #region registryIO
        public static RegistryKey registry_key_writer(string registryPath)
        {
            RegistryKey key;
            // CreateSubKey opens the key if it exists and creates any missing keys along the path,
            // so one call covers both cases; any exception, access denial included, comes back as
            // null.
            try
            {
                key = Registry.ClassesRoot.CreateSubKey(registryPath);
            }
            catch (UnauthorizedAccessException)
            {
                key = null;
                // Ignores errors
            }
            catch
            {
                key = null;
                // Ignores errors
            }
            return key;
        }

        public static void registry_value_writer(string registryPath, string value, string valueToSet = null)
        {

            RegistryKey key = registry_key_writer(registryPath);

            // A null valueToSet makes SetValue write the key's default value, stored as a string.
            key.SetValue(valueToSet, value);
            key.Close();
        }

        public static object read_registry_value(string registryPath, string valueToRead = "")
        {
            // A missing key, a missing value name and a failed read all return null, so the caller
            // cannot tell them apart.
            if (registry_value_exist(registryPath, valueToRead))
            {
                try
                {
                    return Registry.ClassesRoot.OpenSubKey(registryPath).GetValue(valueToRead);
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
            // The empty array is the result for a missing key and for a failed read, which lets
            // registry_value_exist call Contains without a null check.
            string[] valueNames = new string[0];
            if (registry_exist_check(registryPath))
            {
                try
                {
                    valueNames = Registry.ClassesRoot.OpenSubKey(registryPath).GetValueNames();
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
            // Unlike get_values, this returns null, not an empty array, when the key is not found.
            if (registry_exist_check(registryPath))
            {
                return Registry.ClassesRoot.OpenSubKey(registryPath).GetSubKeyNames();
            } else
                return null;

        }

        public static bool registry_exist_check(string registryPath)
        {
            // Existence is tested by listing each parent's subkey names, compared
            // case-insensitively. For "A\B\C" it opens "A", looks for "B", then opens "A\B" and
            // looks for "C".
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
                string[] reg_sub_keys = Registry.ClassesRoot.OpenSubKey(reg_path).GetSubKeyNames();
                if (reg_sub_keys.Contains(reg_name, StringComparer.OrdinalIgnoreCase))
                {
                    // Searches if it contains key
                    string[] key_sub_keys = Registry.ClassesRoot.OpenSubKey(path).GetSubKeyNames();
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
                // Reached when a parent key is missing, because OpenSubKey then returns null and
                // GetSubKeyNames throws, or when registryPath itself is null.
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
                    string[] key_sub_keys = Registry.ClassesRoot.OpenSubKey(path).GetSubKeyNames();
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
                    string[] reg_sub_keys = Registry.ClassesRoot.GetSubKeyNames();
                    // For a path with no backslash such as "A", both passes throw at Substring(0,
                    // -1), so "A" is looked up among the top-level keys.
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
            // Contains here uses default string equality, so value names match case-sensitively,
            // unlike the key checks.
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
            // Returns 0 both for a missing key and for one with no subkeys.
            if (registry_exist_check(registryPath))
            {
                try
                {
                    count = Registry.ClassesRoot.OpenSubKey(registryPath).SubKeyCount;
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
                // DeleteSubKeyTree removes the key with all its subkeys. No try block surrounds
                // it, so any exception it throws reaches the caller.
                Registry.ClassesRoot.DeleteSubKeyTree(registryPath);
                return true;
            }
            return false;
        }
        #endregion
    }
}
