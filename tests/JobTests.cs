/*
 * Runs the program's jobs end to end against the registry folder that RegistryTest gives each
 * test, then reads back what was written under CLSID and under the two NameSpace keys. Dialog
 * builds a form from the type and command arguments, and Fill, Click and Add act for the user.
 * Items, Value and the registryIOLM listings read the result. Modal boxes are answered from a
 * WinForms timer, which ticks on this thread only while a message loop runs.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CME_Part_5_Menu.Tests
{
    /// <summary>
    /// The program's jobs, through its dialogs and helpers as Program.Main joins them.
    /// </summary>
    public class JobTests : RegistryTest
    {
        // The test host's own command line can't reach the Load handler, so the dialog gets the
        // arguments Program.Main would have read.
        [Theory]
        [InlineData(@"C:\Docs\report.final.txt", "file", "report.final")]
        [InlineData(@"C:\Data\Music", "folder", "Music")]
        public void Start_FillsNameAndPath_AndCancelEndsWithoutWriting(string path, string type, string name)
        {
            Form dialog = Dialog(type, "0");
            // The field is set before Application.Run shows the form, so the Load handler reads
            // these four arguments in Program.Main's order: executable, path, type and command.
            dialog.GetType().GetField("args", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(dialog, new[] { "CME_Part_5_Menu.exe", path, type, "0" });
            // Captures the two text boxes at the first tick, after Load has filled them, so they
            // can be checked once the loop has ended.
            string[] filled = null;
            int ticks = 0;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // A second tick means Cancel left the dialog running; closing it ends the test.
                if (++ticks > 1)
                {
                    dialog.Close();
                    return;
                }
                filled = new[] { dialog.Controls["textBoxName"].Text, dialog.Controls["textBoxPath"].Text };
                Press(dialog, "Cancel");
            };
            timer.Start();

            // Blocks until the dialog closes, either through Cancel or through the second tick's
            // Close.
            Application.Run(dialog);
            timer.Stop();

            // One tick means Cancel alone ended the loop; two would mean the fallback Close did.
            Assert.Equal(1, ticks);
            // For report.final.txt only the last extension is dropped, giving report.final; for
            // the folder Music the name is the last path segment.
            Assert.Equal(new[] { name, path }, filled);
            Assert.Empty(Items());
        }

        [Theory]
        [InlineData("0", MyComputer, ControlPanel)]
        [InlineData("1", ControlPanel, MyComputer)]
        public void AddFile_WritesTheItemUnderItsLocationOnly(string command, string location, string otherLocation)
        {
            // NewFile creates an empty file, so the existence check in Add passes.
            string path = NewFile("notes.txt");
            Form dialog = Dialog("file", command);
            // The padded name " notes " is expected back trimmed, as "notes", in the item's
            // default value.
            Fill(dialog, " notes ", path);
            dialog.Controls["textBoxArguments"].Text = "-v";

            // A null title means Add showed no message box.
            Assert.Null(Add(dialog));

            // Assert.Single checks that CLSID has exactly one subkey and returns its name for the
            // key paths below.
            string item = Assert.Single(Items());
            // Only this prefix is fixed; the rest of the generated key name is not checked.
            Assert.StartsWith("{FD4DF9E0-E3DE-11CE-BFCF-ABCD1DE", item);
            string key = @"CLSID\" + item;
            Assert.Equal("notes", Value(key));
            Assert.Equal(path, Value(key + @"\DefaultIcon"));
            Assert.Equal("shell32.dll", Value(key + @"\InProcServer32"));
            Assert.Equal("Apartment", Value(key + @"\InProcServer32", "ThreadingModel"));
            // The target path is quoted and the arguments follow after a space, e.g. "…\notes.txt"
            // -v.
            Assert.Equal("\"" + path + "\" -v", Value(key + @"\Shell\Open\Command"));
            // The delete command ends with the item's own key name, quoted.
            Assert.EndsWith(" \"" + item + "\"", (string)Value(key + @"\Shell\Delete\Command"));
            Assert.True(registryIO.registry_exist_check(key + @"\ShellEx\PropertySheetHandlers\{FD4DF9E0-E3DE-11CE-BFCF-ABCD1DE12345}"));
            // Four zero bytes, kept as a binary value rather than a string.
            Assert.Equal(new byte[4], Value(key + @"\ShellFolder", "Attribute"));
            // The command picks the NameSpace key: "0" puts the item under My Computer and "1"
            // under Control Panel, and the other key stays empty.
            Assert.Equal(new[] { item }, registryIOLM.get_subkeys(location));
            Assert.Empty(registryIOLM.get_subkeys(otherLocation));
        }

        [Theory]
        [InlineData("0", MyComputer, ControlPanel)]
        [InlineData("1", ControlPanel, MyComputer)]
        public void AddFolder_WritesTheItemUnderItsLocationOnly(string command, string location, string otherLocation)
        {
            // The temporary folder exists because the registry folders were created inside it, so
            // the folder check passes.
            Form dialog = Dialog("folder", command);
            Fill(dialog, "data", folder);

            Assert.Null(Add(dialog));

            string item = Assert.Single(Items());
            Assert.Equal("data", Value(@"CLSID\" + item));
            // Folders get a fixed shell32 icon rather than their own path, and they open through
            // explorer with /root and the folder.
            Assert.Equal(@"%SystemRoot%\System32\shell32.dll,4", Value(@"CLSID\" + item + @"\DefaultIcon"));
            Assert.Equal("explorer /root," + folder, Value(@"CLSID\" + item + @"\Shell\Open\Command"));
            Assert.Equal(new[] { item }, registryIOLM.get_subkeys(location));
            Assert.Empty(registryIOLM.get_subkeys(otherLocation));
        }

        [Fact]
        public void BrowseIcon_FillsTheIconField_AndAddWritesItAsDefaultIcon()
        {
            // The icon file exists, so Add shows no "Icon not found" box.
            string icon = NewFile("app.ico");
            Form dialog = Dialog("folder", "0");
            Fill(dialog, "data", folder);

            // Browse opens a modal open-file dialog; a tick types the path into its editable combo
            // box and presses Open.
            WhileOpen(() => Click(dialog, "buttonBrowseIcon"), open =>
            {
                AllControls(open).OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = icon;
                Press(open, "Open");
            });
            Assert.Null(Add(dialog));

            // The chosen path reached the Icon field and, through Add, the DefaultIcon value.
            Assert.Equal(icon, dialog.Controls["textBoxIcon"].Text);
            Assert.Equal(icon, Value(@"CLSID\" + Assert.Single(Items()) + @"\DefaultIcon"));
        }

        [Fact]
        public void Listing_ShowsTheNamesOfAllAddedItemsOnly()
        {
            // The last two flags pick the locations, so this puts one item under My Computer and
            // one under Control Panel, and the listing must cover both.
            helpermethods.add_item("notes", folder, "", "", "folder", true, false);
            helpermethods.add_item("music", folder, "", "", "folder", false, true);
            // A CLSID entry that add_item did not write must not appear in the list.
            registryIO.registry_value_writer(@"CLSID\{00000000-0000-0000-0000-000000000001}", "another program's class", null);
            ListBox list = new ListBox();

            helpermethods.listbox_mc_generator(list);

            // The names are sorted before comparing, so the order in which the list gets them does
            // not matter.
            Assert.Equal(new[] { "music", "notes" }, list.Items.Cast<string>().OrderBy(name => name));
        }

        [Fact]
        public void Delete_RemovesEveryItemOfThatName_WithItsNameSpaceEntries()
        {
            // Two items share the name notes, one in each location, so delete_item must remove
            // both.
            helpermethods.add_item("notes", folder, "", "", "folder", true, false);
            helpermethods.add_item("notes", folder, "", "", "folder", false, true);
            helpermethods.add_item("music", folder, "", "", "folder", true, false);

            helpermethods.delete_item("notes");

            // Only music is left, and its My Computer entry is the only NameSpace entry that
            // remains.
            string item = Assert.Single(Items());
            Assert.Equal("music", Value(@"CLSID\" + item));
            Assert.Equal(new[] { item }, registryIOLM.get_subkeys(MyComputer));
            Assert.Empty(registryIOLM.get_subkeys(ControlPanel));
        }
    }
}
