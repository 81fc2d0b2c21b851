/*
 * Checks each refusal Add makes before it writes: a missing path, a missing icon, a blank name,
 * and a name already used in the chosen location. It also checks the icon add_item picks for files
 * and the registryIO and registryIOLM wrappers for the two hives. Every test starts from
 * RegistryTest's empty CLSID and NameSpace keys, so the count from Items() tells whether anything
 * was written. The title that Add returns tells which check fired.
 */
using System.Windows.Forms;
using Xunit;

namespace CME_Part_5_Menu.Tests
{
    /// <summary>
    /// The checks that Add makes before it writes, and the registry rules the jobs rest on.
    /// </summary>
    public class RuleTests : RegistryTest
    {
        [Theory]
        [InlineData("file", "File not found")]
        [InlineData("folder", "Folder not found")]
        public void MissingPath_WarnsAndWritesNothing(string type, string title)
        {
            Form dialog = Dialog(type, "0");
            // folder/missing is never created, so the existence check fails.
            Fill(dialog, "notes", folder + "/missing");

            // Add returns the warning's title, and nothing reaches CLSID.
            Assert.Equal(title, Add(dialog));
            Assert.Empty(Items());
        }

        [Fact]
        public void MissingIcon_NoWritesNothing_YesWritesTheIconAsGiven()
        {
            string path = NewFile("notes.txt");
            Form dialog = Dialog("file", "0");
            // The path exists but the icon does not, so only the icon check can fire.
            Fill(dialog, "notes", path, folder + "/missing.ico");
            // Answering No stops the add.
            Assert.Equal("Icon not found", Add(dialog, "No"));
            Assert.Empty(Items());

            // The same dialog is used again; answering Yes goes on and writes the missing icon
            // path unchanged.
            Assert.Equal("Icon not found", Add(dialog, "Yes"));
            Assert.Equal(folder + "/missing.ico", Value(@"CLSID\" + Assert.Single(Items()) + @"\DefaultIcon"));
        }

        [Fact]
        public void EmptyName_WarnsAndWritesNothing()
        {
            Form dialog = Dialog("folder", "0");
            // A name of only spaces is refused like an empty one.
            Fill(dialog, "  ", folder);

            Assert.Equal("name or folder location missing", Add(dialog));
            Assert.Empty(Items());
        }

        [Fact]
        public void NameUsedInTheSameLocation_WarnsAndWritesNothing_TheOtherLocationTakesIt()
        {
            // Entries whose CLSID is not under HKCR are passed over.
            registryIOLM.registry_key_writer(MyComputer + @"\{20D04FE0-3AEA-1069-A2D8-08002B30309D}");
            // The same entry goes under Control Panel, so both duplicate checks below run over a
            // NameSpace key that holds a foreign entry.
            registryIOLM.registry_key_writer(ControlPanel + @"\{20D04FE0-3AEA-1069-A2D8-08002B30309D}");
            Form dialog = Dialog("folder", "0");
            Fill(dialog, "data", folder);
            // The first add of data under My Computer succeeds.
            Assert.Null(Add(dialog));

            // The same name in the same location is refused, and CLSID still holds one item.
            Assert.Equal("File shortcut already exist", Add(dialog));
            Assert.Single(Items());

            // The same name under Control Panel counts as new, because the check looks only at the
            // chosen location.
            Form controlPanel = Dialog("folder", "1");
            Fill(controlPanel, "data", folder);
            Assert.Null(Add(controlPanel));
            // Two entries: the foreign one written above and the new item.
            Assert.Equal(2, registryIOLM.get_subkeys(ControlPanel).Length);
            Assert.Equal("File shortcut already exist", Add(controlPanel));
            // Two CLSID items: data under My Computer and data under Control Panel.
            Assert.Equal(2, Items().Length);
        }

        [Fact]
        public void FileWithoutIcon_TakesTheIconOfItsFileType_ButOtherwiseItsOwnPath()
        {
            // Each extension's default value names a class whose DefaultIcon may give the icon:
            // .txt has a real one, .exe has "%1" and .log's key has no value.
            registryIO.registry_value_writer(".txt", "txtfile", null);
            registryIO.registry_value_writer(@"txtfile\DefaultIcon", "notepad.exe,1", null);
            registryIO.registry_value_writer(".exe", "exefile", null);
            registryIO.registry_value_writer(@"exefile\DefaultIcon", "%1", null);
            registryIO.registry_value_writer(".log", "logfile", null);
            registryIO.registry_key_writer(@"logfile\DefaultIcon");

            // The name of each item is its file's name.
            foreach (string name in new[] { "notes.txt", "app.exe", "events.log", "Makefile" })
                helpermethods.add_item(name, NewFile(name), "", "", "file", true, false);

            // Four files give four items, each named after its file.
            Assert.Equal(4, Items().Length);
            foreach (string item in Items())
            {
                string name = (string)Value(@"CLSID\" + item);
                // Only notes.txt takes its class icon notepad.exe,1. The "%1" of app.exe, the
                // empty key of events.log and the missing extension of Makefile all fall back to
                // the file's own path.
                Assert.Equal(name == "notes.txt" ? "notepad.exe,1" : folder + "/" + name, Value(@"CLSID\" + item + @"\DefaultIcon"));
            }
        }

        [Fact]
        public void GenerateFileExtName_GivesTheClassNameWhereOneIsSet()
        {
            // Only .txt has a class name set.
            registryIO.registry_value_writer(".txt", "txtfile", null);

            Assert.Equal("txtfile", helpermethods.generate_fileExtName(".txt"));
            // An extension with no key, or a string without a leading dot, comes back unchanged.
            Assert.Equal(".unknown", helpermethods.generate_fileExtName(".unknown"));
            Assert.Equal("txt", helpermethods.generate_fileExtName("txt"));
        }

        /// <summary>
        /// Names match whatever their case at every level, and a missing key anywhere on the path
        /// gives false rather than an exception.
        /// </summary>
        [Theory]
        [InlineData("CLSID", true)]
        [InlineData("clsid", true)]
        [InlineData("Missing", false)]
        [InlineData(@"CLSID\{A}", true)]
        [InlineData(@"CLSID\{B}", false)]
        [InlineData(@"Missing\{A}", false)]
        [InlineData(@"CLSID\{A}\DefaultIcon", true)]
        [InlineData(@"clsid\{a}\defaulticon", true)]
        [InlineData(@"CLSID\{B}\DefaultIcon", false)]
        [InlineData(@"Missing\{A}\DefaultIcon", false)]
        public void RegistryExistCheck(string path, bool exists)
        {
            // Writing the deepest key creates CLSID\{A} on the way.
            registryIO.registry_key_writer(@"CLSID\{A}\DefaultIcon");

            Assert.Equal(exists, registryIO.registry_exist_check(path));
        }

        [Fact]
        public void MissingKey_HasNullSubkeysButEmptyValues()
        {
            // get_subkeys gives null for a missing key while get_values gives an empty array, so
            // callers of get_subkeys need a null check.
            Assert.Null(registryIO.get_subkeys(@"CLSID\Missing"));
            Assert.Empty(registryIO.get_values(@"CLSID\Missing"));
            Assert.Null(registryIOLM.get_subkeys(@"SOFTWARE\Missing"));
            // The same holds when the first key of the path is missing.
            Assert.Null(registryIOLM.get_subkeys(@"Missing\Key"));
            Assert.Empty(registryIOLM.get_values(@"SOFTWARE\Missing"));
        }

        [Fact]
        public void RegistryIO_WritesReadsListsCountsAndDeletes_InClassesRoot()
        {
            // A null name writes the default value, which get_values then lists as an empty
            // string.
            registryIO.registry_value_writer(@"Test\Key", "default", null);
            registryIO.registry_value_writer(@"Test\Key", "value", "Name");
            registryIO.registry_key_writer(@"Test\Key\Sub");

            Assert.Equal("default", registryIO.read_registry_value(@"Test\Key"));
            Assert.Equal("value", registryIO.read_registry_value(@"Test\Key", "Name"));
            // A value name that was never set reads as null.
            Assert.Null(registryIO.read_registry_value(@"Test\Key", "Other"));
            Assert.Equal(new[] { "", "Name" }, registryIO.get_values(@"Test\Key"));
            Assert.True(registryIO.registry_value_exist(@"Test\Key", "Name"));
            Assert.Equal(new[] { "Sub" }, registryIO.get_subkeys(@"Test\Key"));
            Assert.Equal(1, registryIO.subkey_count(@"Test\Key"));
            // The delete takes the subkeys with it; deleting the same key again returns false
            // rather than throwing.
            Assert.True(registryIO.registry_key_delete(@"Test\Key"));
            Assert.False(registryIO.registry_exist_check(@"Test\Key\Sub"));
            Assert.False(registryIO.registry_key_delete(@"Test\Key"));
        }

        [Fact]
        public void RegistryIOLM_WritesReadsListsCountsAndDeletes_InLocalMachine()
        {
            registryIOLM.registry_value_writer(@"SOFTWARE\Test", "value", "Name");
            registryIOLM.registry_key_writer(@"SOFTWARE\Test\Sub");

            // registryIOLM writes only to HKEY_LOCAL_MACHINE, so the same path under
            // HKEY_CLASSES_ROOT does not exist.
            Assert.False(registryIO.registry_exist_check(@"SOFTWARE\Test"));
            Assert.Equal("value", registryIOLM.read_registry_value(@"SOFTWARE\Test", "Name"));
            Assert.Equal(new[] { "Name" }, registryIOLM.get_values(@"SOFTWARE\Test"));
            Assert.True(registryIOLM.registry_value_exist(@"SOFTWARE\Test", "Name"));
            Assert.Equal(new[] { "Sub" }, registryIOLM.get_subkeys(@"SOFTWARE\Test"));
            Assert.Equal(1, registryIOLM.subkey_count(@"SOFTWARE\Test"));
            // Lower-case paths find the keys created in mixed case.
            Assert.True(registryIOLM.registry_exist_check(@"software\test\sub"));
            Assert.True(registryIOLM.registry_key_delete(@"SOFTWARE\Test"));
            Assert.False(registryIOLM.registry_exist_check(@"SOFTWARE\Test"));
            // A missing key counts 0 subkeys rather than throwing.
            Assert.Equal(0, registryIOLM.subkey_count(@"SOFTWARE\Test"));
        }
    }
}
