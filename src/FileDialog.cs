/*
 * Collects a file shortcut's name, target path, arguments and icon, with path and name filled in
 * from the program's first command-line argument when the form loads. Nothing is read back from
 * the text boxes until Add is clicked, so any edits the user makes before then are what gets
 * stored. On Add, the path must exist as a file and the icon is checked on disk before the values
 * go to helpermethods.add_item, which trims them. The index from the constructor decides which
 * location the item joins. Browse Icon only fills the icon box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


namespace CME_Part_5_Menu
{
    /// <summary>
    /// Form that collects the name, path, arguments and icon for a file shortcut and passes them to
    /// helpermethods.add_item. Add and Cancel end the whole application, not just this form.
    /// </summary>
    public class FileDialog : Form
    {

        /// <summary>
        /// Location chosen by the caller: 0 adds the item to My Computer only, and any other value
        /// adds it to Control Panel only.
        /// </summary>
        private int index;
        private TextBox textBoxPath;
        private TextBox textBoxName;
        private TextBox textBoxArguments;
        private Label labelName;
        private Label labelPath;
        private Label labelArguments;
        private Button buttonAddFile;
        private Button buttonCancel;
        private OpenFileDialog openFileDialogBrowseIcon;
        private Label labelIconPath;
        private Button buttonBrowseIcon;
        private TextBox textBoxIcon;
        /// <summary>
        /// Element 0 is the program path, and Load reads element 1 without a length check, so the
        /// program must be started with the target path as its first argument.
        /// </summary>
        private string[] args = Environment.GetCommandLineArgs();
        private System.ComponentModel.IContainer components = null;


        public FileDialog(int location_index)
        {
            this.index = location_index;
            InitializeComponent();
        }

        private void FileDialog_Load(object sender, EventArgs e)
        {

            //captured directory location
            textBoxPath.Text = args[1];
            // Example: C:\Tools\setup.exe yields the name "setup", because the "file" type drops
            // the last extension.
            textBoxName.Text = helpermethods.name_extractor(args[1], "file");
        }

        private void buttonAddFile_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult;

            //check if specified file exists or not
            if (!File.Exists(textBoxPath.Text.Trim()))
            {
                MessageBox.Show
                    ("Specified file not found. Click the Browse button to select valid file or type valid file path.", 
                    "File not found", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                // Returning here keeps the form open so the path can be corrected.
                return;
            }

            //if icon is specified then check if exists or not
            if (!((textBoxIcon.Text.Trim() == "") || (textBoxIcon.Text.Trim().Contains("%SystemRoot%\\System32\\shell32.dll"))) && !File.Exists(textBoxIcon.Text.Trim()))
            {
                // Reached only for icon text that is non-empty, does not contain the shell32.dll
                // default path and is not an existing file; text with an index suffix such as
                // "C:\x.dll,3" also arrives here, because File.Exists receives the suffix as part
                // of the path.
                dialogResult = MessageBox.Show
                    ("Specified icon not found. Click the Browse Icon button to select valid icon file or type valid icon file path. Do yo want to continue with specified icon?",
                    "Icon not found", 
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Warning);
                if (dialogResult == DialogResult.No)
                {
                    // No leaves the form open for editing; Yes falls through and stores the icon
                    // text exactly as typed.
                    return;
                }
            }

            //check if item is added to Control panel or My Computer and call add function accordingly 
            if (index == 0)
            {
                //valid entries validity is checked in this function so no need to repeat it here
                helpermethods.add_item(textBoxName.Text, textBoxPath.Text, textBoxIcon.Text, textBoxArguments.Text, "file", true, false);
            }
            else
            {
                // Every non-zero index takes this branch, so the item goes to Control Panel and
                // not to My Computer.
                helpermethods.add_item(textBoxName.Text, textBoxPath.Text, textBoxIcon.Text, textBoxArguments.Text, "file", false, true);
            }

            // Runs whether or not add_item wrote anything, so a duplicate-name or missing-value
            // warning from add_item is followed by the program closing.
            Application.Exit();
        }

        private void buttonBrowseIcon_Click(object sender, EventArgs e)
        {
            // A cancelled picker leaves the current icon text unchanged.
            if (openFileDialogBrowseIcon.ShowDialog() == DialogResult.OK)
            {
                textBoxIcon.Text = openFileDialogBrowseIcon.FileName;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // buttonCancel is also the form's CancelButton, so pressing Esc reaches this handler
            // as well.
            Application.Exit();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileDialog));
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxArguments = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.labelPath = new System.Windows.Forms.Label();
            this.labelArguments = new System.Windows.Forms.Label();
            this.buttonAddFile = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.openFileDialogBrowseIcon = new System.Windows.Forms.OpenFileDialog();
            this.labelIconPath = new System.Windows.Forms.Label();
            this.buttonBrowseIcon = new System.Windows.Forms.Button();
            this.textBoxIcon = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBoxPath
            // 
            this.textBoxPath.Location = new System.Drawing.Point(90, 47);
            this.textBoxPath.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(394, 23);
            this.textBoxPath.TabIndex = 0;
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(90, 15);
            this.textBoxName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(394, 23);
            this.textBoxName.TabIndex = 2;
            // 
            // textBoxArguments
            // 
            this.textBoxArguments.Location = new System.Drawing.Point(90, 80);
            this.textBoxArguments.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxArguments.Name = "textBoxArguments";
            this.textBoxArguments.Size = new System.Drawing.Size(394, 23);
            this.textBoxArguments.TabIndex = 3;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(15, 21);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(41, 16);
            this.labelName.TabIndex = 4;
            this.labelName.Text = "Name";
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(15, 55);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(33, 16);
            this.labelPath.TabIndex = 5;
            this.labelPath.Text = "Path";
            // 
            // labelArguments
            // 
            this.labelArguments.AutoSize = true;
            this.labelArguments.Location = new System.Drawing.Point(15, 87);
            this.labelArguments.Name = "labelArguments";
            this.labelArguments.Size = new System.Drawing.Size(70, 16);
            this.labelArguments.TabIndex = 6;
            this.labelArguments.Text = "Arguments";
            // 
            // buttonAddFile
            // 
            this.buttonAddFile.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddFile.Image")));
            this.buttonAddFile.Location = new System.Drawing.Point(251, 149);
            this.buttonAddFile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonAddFile.Name = "buttonAddFile";
            this.buttonAddFile.Size = new System.Drawing.Size(114, 31);
            this.buttonAddFile.TabIndex = 7;
            this.buttonAddFile.Text = "Add";
            this.buttonAddFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonAddFile.UseVisualStyleBackColor = true;
            this.buttonAddFile.Click += new System.EventHandler(this.buttonAddFile_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
            this.buttonCancel.Location = new System.Drawing.Point(371, 149);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(113, 31);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // openFileDialogBrowseIcon
            // 
            this.openFileDialogBrowseIcon.Filter = "Icon files(*.ico)|*.ico|All files|*.*";
            // 
            // labelIconPath
            // 
            this.labelIconPath.AutoSize = true;
            this.labelIconPath.Location = new System.Drawing.Point(15, 117);
            this.labelIconPath.Name = "labelIconPath";
            this.labelIconPath.Size = new System.Drawing.Size(32, 16);
            this.labelIconPath.TabIndex = 9;
            this.labelIconPath.Text = "Icon";
            // 
            // buttonBrowseIcon
            // 
            this.buttonBrowseIcon.Image = ((System.Drawing.Image)(resources.GetObject("buttonBrowseIcon.Image")));
            this.buttonBrowseIcon.Location = new System.Drawing.Point(371, 111);
            this.buttonBrowseIcon.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonBrowseIcon.Name = "buttonBrowseIcon";
            this.buttonBrowseIcon.Size = new System.Drawing.Size(114, 31);
            this.buttonBrowseIcon.TabIndex = 11;
            this.buttonBrowseIcon.Text = "Browse Icon";
            this.buttonBrowseIcon.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonBrowseIcon.UseVisualStyleBackColor = true;
            this.buttonBrowseIcon.Click += new System.EventHandler(this.buttonBrowseIcon_Click);
            // 
            // textBoxIcon
            // 
            this.textBoxIcon.Location = new System.Drawing.Point(90, 115);
            this.textBoxIcon.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxIcon.Name = "textBoxIcon";
            this.textBoxIcon.Size = new System.Drawing.Size(275, 23);
            this.textBoxIcon.TabIndex = 10;
            // 
            // FileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(499, 193);
            this.Controls.Add(this.buttonBrowseIcon);
            this.Controls.Add(this.textBoxIcon);
            this.Controls.Add(this.labelIconPath);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAddFile);
            this.Controls.Add(this.labelArguments);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxArguments);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxPath);
            this.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "FileDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add File Shortcut";
            this.Load += new System.EventHandler(this.FileDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
