/*
 * Static helpers that turn paths into display names and extensions, and that create, list and
 * remove shell items stored in the registry. add_item writes a class key under
 * HKEY_CLASSES_ROOT\CLSID, named by a GUID with a fixed prefix and a random five-digit tail, then
 * links it under the My Computer and/or Control Panel NameSpace keys. listbox_mc_generator and
 * delete_item find these items again only by that shared prefix. They match items by the key's
 * default value, which add_item sets to the item name, so all three places must use the same
 * prefix.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Linq;

namespace CME_Part_5_Menu
{
    class helpermethods
    {
        /// <summary>
        /// Takes the text after the last backslash as the name, and for the "file" type also drops
        /// everything from the last dot. A path ending in a backslash, such as D:\, returns only
        /// its first character, "D". A path with no backslash is used whole, since LastIndexOf
        /// gives -1 and Substring(0) keeps everything.
        /// </summary>
        public static string name_extractor(string path, string type = "folder")
        {
            int index = path.LastIndexOf("\\");
            string name;

            if (path.Substring(index + 1) == "")
            {
                //drive roots need to be handled differently for name
                char[] ch = path.ToCharArray(0, 1);
                name = ch[0].ToString();
                return name;
            }
            else
            {
                name = path.Substring(index + 1).Trim();
            }

            if(type=="file")
            {
                // Example: "archive.tar.gz" becomes "archive.tar", while a name with no dot is
                // kept as is.
                index = name.LastIndexOf(".");
                if (index >= 0)
                    name = name.Substring(0, index);
            }

            return name;

            

        }


        /// <summary>
        /// Returns the extension including its dot, so "C:\\a\\setup.exe" gives ".exe", and "" for a
        /// file name without a dot.
        /// </summary>
        public static string extName_extractor(string path)
        {
            int index = path.LastIndexOf("\\");
            string name = path.Substring(index + 1).Trim();


            // Only the last path segment is searched for a dot, so C:\v1.2\readme gives "".
            index = name.LastIndexOf(".");
            name = index >= 0 ? name.Substring(index) : "";

            return name;

        }


        /// <summary>
        /// Maps an extension to the class name in the default value of its HKCR key, so ".txt"
        /// might give "txtfile". Input without a leading dot, a missing key, or a key with no default
        /// value is returned unchanged.
        /// </summary>
        public static string generate_fileExtName(string fileExt)
        {
            string fileType = fileExt;

            if (fileExt.StartsWith("."))
            {
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(fileExt);
                if (key != null && key.GetValue(null) != null)
                {

                    fileType = key.GetValue(null).ToString();

                }
            }
            else
            {
                fileType = fileExt;
            }

            return fileType;
        }


        /// <summary>
        /// Checks name and path, picks an unused GUID, rejects a name already shown in the chosen
        /// location, then writes the class key and links it into My Computer when addToMC is set
        /// and into Control Panel when addToCP is set. Every warning path returns before any
        /// registry write, and nothing reports the outcome to the caller.
        /// </summary>
        public static void add_item(string name, string path, string icon = "", string arguments = "", string type = "folder", bool addToMC = true, bool addToCP = false)
        {
            // Trimming comes before the emptiness check, so a name or path made only of spaces
            // counts as missing.
            name = name.Trim();
            path = path.Trim();
            arguments = arguments.Trim();
            icon = icon.Trim();

            //proceed if entry name and path are valid
            if (name != null && name != "" && path != "" && path != null)
            {
                //now we will add base registry values
                int random_number;
                string random_guid;
                do
                {
                    Random rand_number = new Random();
                    // Next excludes its upper bound, so the tail runs from 10000 to 99998; for
                    // example, 42817 gives {FD4DF9E0-E3DE-11CE-BFCF-ABCD1DE42817}.
                    random_number = rand_number.Next(10000, 99999);
                    random_guid = "{FD4DF9E0-E3DE-11CE-BFCF-ABCD1DE" + random_number + "}";

                    // The loop draws again until the CLSID key does not exist yet, and the
                    // duplicate-name checks below run only after a free GUID is found.
                    if (!registryIO.registry_exist_check("CLSID\\" + random_guid))
                    {
                        //check if item added to MC is to be added with same name or not
                        if (addToMC)
                        {
                            // Each NameSpace subkey starting with "{" is looked up under CLSID,
                            // and its default value is compared with the new name by exact,
                            // case-sensitive equality. Subkeys with no CLSID entry or no default
                            // value are skipped.
                            string[] MC_keys_list = registryIOLM.get_subkeys("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\MyComputer\\NameSpace");
                            foreach (string MC_key_value in MC_keys_list)
                            {
                                if (MC_key_value.StartsWith("{"))
                                {
                                    object MC_itemValue =
                                        Registry.ClassesRoot.OpenSubKey("CLSID\\" + MC_key_value)?.GetValue(null);

                                    if (MC_itemValue != null)
                                    {
                                        if (name == MC_itemValue.ToString())
                                        {
                                            MessageBox.Show(
                                                "File or Folder shortcut with same name already exist in My Computer."
                                                ,
                                                "File shortcut already exist",
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning);

                                            // Leaves before any write, so a rejected name leaves
                                            // no partial key behind.
                                            return;
                                        }

                                    }
                                }
                            }
                        }
                        // Control Panel names are checked whether or not the item also goes to My
                        // Computer.
                        {
                            if (addToCP)
                            {
                                //check if item added to CP is to be added with same name or not
                                string[] CP_keys_list = registryIOLM.get_subkeys("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel\\NameSpace");
                                // Same lookup as for My Computer, against the Control Panel
                                // NameSpace entries.
                                foreach (string CP_key_value in CP_keys_list)
                                {
                                    if (CP_key_value.StartsWith("{"))
                                    {
                                        object CP_itemValue =
                                            Registry.ClassesRoot.OpenSubKey("CLSID\\" + CP_key_value)?.GetValue(null);

                                        if (CP_itemValue != null)
                                        {
                                            if (name == CP_itemValue.ToString())
                                            {
                                                MessageBox.Show(
                                                    "File or Folder shortcut with same name already exist in Control Panel."
                                                    ,
                                                    "File shortcut already exist",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);

                                                return;
                                            }

                                        }
                                    }
                                }
                            }
                        }




                        //****now we will write base registry values************

                        //write default value(item name)
                        registryIO.registry_value_writer("CLSID\\" + random_guid, name, null);


                        #region write default icon value

                        //if no icon specified we will extract our file/folders path
                        if (icon == "")
                        {
                            //but if its file then below steps are to be taken
                            if (type == "file")
                            {
                                //we need to check if it is exe file
                                string fileExt = extName_extractor(path);
                                // For a file with no icon given, the icon comes from the file
                                // type's DefaultIcon and falls back to the file's own path. An
                                // .exe always gets the fallback; the comparison is case-sensitive,
                                // so ".EXE" goes through the type lookup.
                                string defaultIconPath = "";

                                //if it is not exe file, use the default icon of its file type
                                if (fileExt != ".exe")
                                {
                                    // The extension is mapped to its class name, and that class's
                                    // DefaultIcon is then read. Convert.ToString turns a missing
                                    // default value into "", which also selects the fallback.
                                    string fileType = generate_fileExtName(fileExt);

                                    RegistryKey iconKey = Registry.ClassesRoot.OpenSubKey(fileType + "\\DefaultIcon");
                                    if (iconKey != null)
                                    {
                                        defaultIconPath = Convert.ToString(iconKey.GetValue(null));
                                    }

                                }

                                if (defaultIconPath != "")
                                {
                                    registryIO.registry_value_writer("CLSID\\" + random_guid + "\\DefaultIcon", defaultIconPath, null);
                                }
                                else
                                {
                                    registryIO.registry_value_writer("CLSID\\" + random_guid + "\\DefaultIcon", path, null);
                                }


                            }
                            else
                            {
                                // Folders with no icon given get icon index 4 of shell32.dll.
                                registryIO.registry_value_writer("CLSID\\" + random_guid + "\\DefaultIcon", "%SystemRoot%\\System32\\shell32.dll,4", null);
                            }

                        }
                        else
                        {
                            registryIO.registry_value_writer("CLSID\\" + random_guid + "\\DefaultIcon", icon, null);

                        }

                        #endregion

                        #region write other shell key values

                        // The open command depends on the OS major version. On 5, folders become
                        // "explorer /root,<path>" and files become the quoted path, a space and
                        // the arguments. On 6, non-empty arguments give the quoted form, and
                        // otherwise the explorer form is used, files included. Any other major
                        // version keeps the bare trimmed path. Example on 6: C:\Tools\app.exe with
                        // "-v" becomes "C:\Tools\app.exe" -v, with the path in quotes.
                        OperatingSystem os = Environment.OSVersion;
                        switch (os.Version.Major)
                        {
                            //for winxp
                            case 5:
                                if (type != "file")
                                    path = "explorer /root," + path;
                                else
                                    path = "\"" + path + "\" " + arguments;

                                break;
                            //for vista and later
                            case 6:
                                if (arguments != "")
                                    path = "\"" + path + "\" " + arguments;
                                else
                                    path = "explorer /root," + path;
                                break;
                        }

                        // Names shell32.dll as the in-process server and adds a ThreadingModel
                        // value of Apartment on the same key.
                        registryIO.registry_value_writer("CLSID\\" + random_guid + "\\InProcServer32", "shell32.dll", null);
                        registryIO.registry_value_writer("CLSID\\" + random_guid + "\\InProcServer32", "Apartment", "ThreadingModel");

                        registryIO.registry_value_writer("CLSID\\" + random_guid + "\\Shell\\Open\\Command", path, null);

                        // The Delete verb runs a helper executable under the common program files
                        // folder with the quoted GUID as its argument; the file's existence is not
                        // checked here.
                        string deletePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + "\\ZalroVia\\My Computer Manager\\MCDelete.exe";
                        registryIO.registry_value_writer("CLSID\\" + random_guid + "\\Shell\\Delete\\Command", "\"" + deletePath + "\" \"" + random_guid + "\"", null);

                        registryIO.registry_key_writer("CLSID\\" + random_guid + "\\ShellEx\\PropertySheetHandlers\\{FD4DF9E0-E3DE-11CE-BFCF-ABCD1DE12345}");

                        // CreateSubKey opens the key when it is present and creates it otherwise;
                        // the handle is closed as soon as the binary Attribute value is set.
                        RegistryKey shellFolderKey = Registry.ClassesRoot.CreateSubKey("CLSID\\" + random_guid + "\\ShellFolder");
                        shellFolderKey.SetValue("Attribute", new byte[] { 0x00, 0x00, 0x00, 0x00 });
                        shellFolderKey.Close();
                        #endregion


                        #region write item data to NamesSpace to add item in MC and CP

                        // Both flags can be true when add_item is called directly, which links one
                        // class key into both locations; the two forms always set exactly one.
                        if (addToMC)
                            registryIOLM.registry_key_writer("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\MyComputer\\NameSpace\\" + random_guid);
                        if (addToCP)
                            registryIOLM.registry_key_writer("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel\\NameSpace\\" + random_guid);


                        // Leaves the do/while once the item has been written.
                        break;

                    }
                        #endregion
                    
                    
                } while (true);
            }
            else
            {
                MessageBox.Show("You must browse for "+type+" you want to add and it is required to give a name to it.", "name or "+type+" location missing", MessageBoxButtons.OK,MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Refills the list with the default value of every CLSID key whose name contains the
        /// shared prefix, in enumeration order. Items are listed whether they are linked into My
        /// Computer, Control Panel or neither, and a repeated name appears once per key.
        /// </summary>
        public static void listbox_mc_generator(ListBox listBox_mc_items)
        {
            listBox_mc_items.Items.Clear();

            string[] keyList = Registry.ClassesRoot.OpenSubKey("CLSID").GetSubKeyNames();

            foreach (string subKeyName in keyList)
            {
                //various keys like CLSID that we contain all classid must not be listed in menu
                if (!subKeyName.Contains("{FD4DF9E0-E3DE-11CE-BFCF-ABCD1DE"))
                {
                    continue;
                }


                RegistryKey subKey =
                    Registry.ClassesRoot.OpenSubKey("CLSID\\" + subKeyName);


                string itemName = subKey.GetValue(null).ToString();

                listBox_mc_items.Items.Add(itemName);
            }
        }


        /// <summary>
        /// Every prefixed CLSID key whose default value equals name is removed, so several items
        /// sharing one name are all deleted in one call.
        /// </summary>
        public static void delete_item(string name)
        {
            string[] keyList = Registry.ClassesRoot.OpenSubKey("CLSID").GetSubKeyNames();

            foreach (string subKeyName in keyList)
            {
                //various keys like CLSID that we contain all classid must not be listed in menu
                if (!subKeyName.Contains("{FD4DF9E0-E3DE-11CE-BFCF-ABCD1DE"))
                {
                    continue;
                }

                RegistryKey subKey =
                    Registry.ClassesRoot.OpenSubKey("CLSID\\" + subKeyName);

                if (name == subKey.GetValue(null).ToString())
                {
                    Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\" + subKeyName);

                    // Enumerable.Contains matches the GUID exactly and case-sensitively against
                    // the NameSpace entries, and only links that exist are deleted.
                    if(registryIOLM.get_subkeys("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\MyComputer\\NameSpace").Contains(subKeyName))
                    {
                        registryIOLM.registry_key_delete("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\MyComputer\\NameSpace\\" + subKeyName);
                    }

                    if (registryIOLM.get_subkeys("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel\\NameSpace").Contains(subKeyName))
                    {
                        registryIOLM.registry_key_delete("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel\\NameSpace\\" + subKeyName);
                    }
                }
            }

        }

    }
}
