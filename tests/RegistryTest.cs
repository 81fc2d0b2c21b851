using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The tests share one registry folder through REGISTRY_DIR, so none of them run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CME_Part_5_Menu.Tests
{
    /// <summary>
    /// Gives each test a registry of its own in a temporary folder, with the keys that every
    /// Windows machine has, and drives the program's dialogs as a user would.
    /// </summary>
    public abstract class RegistryTest : IDisposable
    {
        protected const string MyComputer = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace";
        protected const string ControlPanel = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\ControlPanel\NameSpace";
        protected readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected RegistryTest()
        {
            Environment.SetEnvironmentVariable("REGISTRY_DIR", Path.Combine(folder, "registry"));
            registryIO.registry_key_writer("CLSID");
            registryIOLM.registry_key_writer(MyComputer);
            registryIOLM.registry_key_writer(ControlPanel);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Creates the dialog as Program.Main does for the arguments "&lt;path&gt; &lt;file|folder&gt; &lt;0|other&gt;".
        /// </summary>
        protected static Form Dialog(string type, string command)
        {
            int index = (int)(command == "0" ? FileFolderCommandEnum.Add : FileFolderCommandEnum.Delete);
            return type == "file" ? (Form)new FileDialog(index) : new FolderDialog(index);
        }

        protected static void Fill(Form dialog, string name, string path, string icon = "")
        {
            dialog.Controls["textBoxName"].Text = name;
            dialog.Controls["textBoxPath"].Text = path;
            dialog.Controls["textBoxIcon"].Text = icon;
        }

        /// <summary>
        /// Clicks a button of the dialog by its name, also when the dialog is not shown.
        /// </summary>
        protected static void Click(Form dialog, string button)
        {
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(dialog.Controls[button], new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Clicks Add and answers any message box it shows; returns the box's title, null when none
        /// shows. Where the handler ends with Application.Exit, which with no loop running leaves a
        /// quit on this thread's queue, DoEvents takes it, so the next modal loop does not end at once.
        /// </summary>
        protected static string Add(Form dialog, string answer = "OK")
        {
            string shown = null;
            WhileOpen(() => Click(dialog, dialog is FileDialog ? "buttonAddFile" : "buttonAddFolder"), box =>
            {
                shown = box.Text;
                Press(box, answer);
            });
            Application.DoEvents();
            return shown;
        }

        /// <summary>
        /// Runs action; while it waits in a modal loop (a message box, a file dialog), answer gets
        /// each form that is open.
        /// </summary>
        protected static void WhileOpen(Action action, Action<Form> answer)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    answer(form);
            };
            timer.Start();
            action();
            timer.Stop();
        }

        /// <summary>
        /// Presses the form's button with that text; a form without one is closed, so no test waits.
        /// </summary>
        protected static void Press(Form form, string text)
        {
            Button button = AllControls(form).OfType<Button>().FirstOrDefault(b => b.Text == text);
            if (button != null)
                button.PerformClick();
            else
                form.Close();
        }

        protected static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in AllControls(control))
                    yield return child;
            }
        }

        protected static string[] Items()
        {
            return registryIO.get_subkeys("CLSID");
        }

        protected static object Value(string key, string name = "")
        {
            return registryIO.read_registry_value(key, name);
        }

        protected string NewFile(string name)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "");
            return path;
        }
    }
}
