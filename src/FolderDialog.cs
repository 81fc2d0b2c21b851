/*
 * Folder version of the shortcut form. On load it takes the path from the first command-line
 * argument and derives a display name from it. On Add it requires an existing directory, runs the
 * same icon check as FileDialog, and passes the values to helpermethods.add_item. It always passes
 * an empty arguments string and the "folder" type, so when no icon is given the item gets the
 * shell32.dll folder icon.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CME_Part_5_Menu
{
    /// <summary>
    /// Folder counterpart of FileDialog. It has no arguments field, the path must be an existing
    /// directory, and Add and Cancel end the application.
    /// </summary>
    public class FolderDialog : Form
	{
		private Button buttonCancel;
		private Button buttonAddFolder;
		private Label labelPath;
		private Label labelName;
		private TextBox textBoxName;
		private TextBox textBoxPath;
		private Button buttonBrowseIcon;
		private TextBox textBoxIcon;
		private Label labelIconPath;
		private OpenFileDialog openFileDialogBrowseIcon;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Load reads element 1 without a length check, so the program must be started with the
		/// folder path as its first argument.
		/// </summary>
		private string[] args = Environment.GetCommandLineArgs();
		/// <summary>
		/// 0 adds the item to My Computer only, and any other value adds it to Control Panel only.
		/// </summary>
		private int index;


        public FolderDialog(int location_index)
		{
            this.index = location_index;
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderDialog));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAddFolder = new System.Windows.Forms.Button();
            this.labelPath = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.buttonBrowseIcon = new System.Windows.Forms.Button();
            this.textBoxIcon = new System.Windows.Forms.TextBox();
            this.labelIconPath = new System.Windows.Forms.Label();
            this.openFileDialogBrowseIcon = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
            this.buttonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonCancel.Location = new System.Drawing.Point(371, 104);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(114, 31);
            this.buttonCancel.TabIndex = 26;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAddFolder
            // 
            this.buttonAddFolder.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAddFolder.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddFolder.Image")));
            this.buttonAddFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAddFolder.Location = new System.Drawing.Point(251, 104);
            this.buttonAddFolder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonAddFolder.Name = "buttonAddFolder";
            this.buttonAddFolder.Size = new System.Drawing.Size(114, 31);
            this.buttonAddFolder.TabIndex = 25;
            this.buttonAddFolder.Text = "Add";
            this.buttonAddFolder.UseVisualStyleBackColor = true;
            this.buttonAddFolder.Click += new System.EventHandler(this.buttonAddFolder_Click);
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(14, 44);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(33, 16);
            this.labelPath.TabIndex = 23;
            this.labelPath.Text = "Path";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(14, 11);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(41, 16);
            this.labelName.TabIndex = 22;
            this.labelName.Text = "Name";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(89, 4);
            this.textBoxName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(396, 23);
            this.textBoxName.TabIndex = 20;
            // 
            // textBoxPath
            // 
            this.textBoxPath.Location = new System.Drawing.Point(89, 36);
            this.textBoxPath.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(396, 23);
            this.textBoxPath.TabIndex = 18;
            // 
            // buttonBrowseIcon
            // 
            this.buttonBrowseIcon.Image = ((System.Drawing.Image)(resources.GetObject("buttonBrowseIcon.Image")));
            this.buttonBrowseIcon.Location = new System.Drawing.Point(371, 65);
            this.buttonBrowseIcon.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonBrowseIcon.Name = "buttonBrowseIcon";
            this.buttonBrowseIcon.Size = new System.Drawing.Size(114, 31);
            this.buttonBrowseIcon.TabIndex = 29;
            this.buttonBrowseIcon.Text = "Browse Icon";
            this.buttonBrowseIcon.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonBrowseIcon.UseVisualStyleBackColor = true;
            this.buttonBrowseIcon.Click += new System.EventHandler(this.buttonBrowseIcon_Click);
            // 
            // textBoxIcon
            // 
            this.textBoxIcon.Location = new System.Drawing.Point(89, 69);
            this.textBoxIcon.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxIcon.Name = "textBoxIcon";
            this.textBoxIcon.Size = new System.Drawing.Size(275, 23);
            this.textBoxIcon.TabIndex = 28;
            // 
            // labelIconPath
            // 
            this.labelIconPath.AutoSize = true;
            this.labelIconPath.Location = new System.Drawing.Point(14, 75);
            this.labelIconPath.Name = "labelIconPath";
            this.labelIconPath.Size = new System.Drawing.Size(32, 16);
            this.labelIconPath.TabIndex = 27;
            this.labelIconPath.Text = "Icon";
            // 
            // openFileDialogBrowseIcon
            // 
            this.openFileDialogBrowseIcon.Filter = "Icon files(*.ico)|*.ico|All files|*.*";
            // 
            // FolderDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(497, 147);
            this.Controls.Add(this.buttonBrowseIcon);
            this.Controls.Add(this.textBoxIcon);
            this.Controls.Add(this.labelIconPath);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAddFolder);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.textBoxPath);
            this.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "FolderDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Folder Shortcut";
            this.Load += new System.EventHandler(this.FolderDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}


        private void buttonAddFolder_Click(object sender, EventArgs e)
		{
		    DialogResult dialogResult;
            //check if specified path exists or not
            if (!Directory.Exists(textBoxPath.Text.Trim()))
            {
                MessageBox.Show
                    ("Specified folder not found. Click the Browse button to select valid folder or type valid folder path.",
                    "Folder not found",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Returning keeps the dialog open so the path can be corrected.
                return;
            }
            
            //if icon is specified then check if exists or not
            if (!((textBoxIcon.Text.Trim() == "") || (textBoxIcon.Text.Trim().Contains("%SystemRoot%\\System32\\shell32.dll"))) && !File.Exists(textBoxIcon.Text.Trim()))
            {
                // Shown only when the icon text is non-empty, does not contain the shell32.dll
                // default path and does not name an existing file.
                dialogResult = MessageBox.Show
                    ("Specified icon not found. Click the Browse Icon button to select valid icon file or type valid icon file path. Do yo want to continue with specified icon?",
                    "Icon not found",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);
                if (dialogResult == DialogResult.No)
                {
                    // No returns to the form; Yes keeps the unverified icon text as typed.
                    return;
                }
            }

            //check if item is added to Control panel or My Computer and call add function accordingly 
            if (index == 0)
            {
                //valid entries validity is checked in this function so no need to repeat it here
                helpermethods.add_item(textBoxName.Text, textBoxPath.Text, textBoxIcon.Text, "", "folder", true, false);
            }
            else
            {
                // Every non-zero index lands here and adds the item to Control Panel only.
                helpermethods.add_item(textBoxName.Text, textBoxPath.Text, textBoxIcon.Text, "", "folder", false, true);
            }
            // Closes the program even when add_item returned early after a duplicate-name or
            // missing-value warning.
            Application.Exit();
		}

		private void buttonBrowseIcon_Click(object sender, EventArgs e)
		{
            if (openFileDialogBrowseIcon.ShowDialog() == DialogResult.OK)
            {
                textBoxIcon.Text = openFileDialogBrowseIcon.FileName;
            }

        }

		private void FolderDialog_Load(object sender, EventArgs e)
		{
            //captured directory location
            textBoxName.Text = helpermethods.name_extractor(args[1], "folder");
            // A drive root such as E:\ yields the name "E". Other folders keep their dots, so
            // C:\my.data stays "my.data".
            textBoxPath.Text = args[1];
        }

        private void buttonCancel_Click(object sender, EventArgs e)
		{
            Application.Exit();
		}

       
    }
}
