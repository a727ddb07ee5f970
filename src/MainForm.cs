/*
 * Main window that lets the user pick one total station file to edit or several to convert, and
 * passes each path to a new FileFormatter. One OpenFileDialog serves both buttons. Its starting
 * folder comes from the configured working directory and is read again after the options dialog
 * reports a change.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ts_sectioner
{
    /// <summary>
    /// The main window: opens total station files for editing or for conversion to .xls, and the options
    /// </summary>
    public class MainForm : Form
    {
        private Button editFileButton;
        private Button convertButton;
        private Button optionsButton;
        /// <summary>
        /// Both buttons share this dialog, so each click sets Multiselect before showing it; the
        /// filter offers the four accepted extensions first, with All files as a fallback.
        /// </summary>
        private OpenFileDialog openFileDialog = new OpenFileDialog()
        {
            Filter = "Total station files (*.csv;*.txt;*.xml;*.jxl)|*.csv;*.txt;*.xml;*.jxl|All files (*.*)|*.*",
            Title = "Select a total station file"
        };

        public MainForm()
        {
            InitializeComponent();
            TakeUpSettings();
        }

        // the dialogs start in the working directory when it exists; otherwise ("none") they remember the last folder
        private void TakeUpSettings()
        {
            string directory = ConfigurationClass.GetCustomSectionString("directory_name");
            openFileDialog.InitialDirectory = Directory.Exists(directory) ? directory : "";
        }

        private void editFileButton_Click(object sender, EventArgs e)
        {
            openFileDialog.Multiselect = false;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                new FileFormatter().editThenConvert(openFileDialog.FileName);
            }
        }

        private void convertButton_Click(object sender, EventArgs e)
        {
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Files are converted one after another, each with its own FileFormatter, in the
                // order FileNames returns them.
                foreach (string path in openFileDialog.FileNames)
                {
                    new FileFormatter().convertToXLS(path);
                }
            }
        }

        private void optionsButton_Click(object sender, EventArgs e)
        {
            OptionsForm optionsForm = new OptionsForm();
            optionsForm.ShowDialog();
            // Reading the settings again on a change lets a new working directory take effect
            // without a restart.
            if (optionsForm.Options_Have_Changed())
            {
                TakeUpSettings();
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.editFileButton = new System.Windows.Forms.Button();
            this.convertButton = new System.Windows.Forms.Button();
            this.optionsButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // editFileButton
            // 
            this.editFileButton.Location = new System.Drawing.Point(12, 12);
            this.editFileButton.Name = "editFileButton";
            this.editFileButton.Size = new System.Drawing.Size(120, 30);
            this.editFileButton.TabIndex = 0;
            this.editFileButton.Text = "Edit File...";
            this.editFileButton.UseVisualStyleBackColor = true;
            this.editFileButton.Click += new System.EventHandler(this.editFileButton_Click);
            // 
            // convertButton
            // 
            this.convertButton.Location = new System.Drawing.Point(138, 12);
            this.convertButton.Name = "convertButton";
            this.convertButton.Size = new System.Drawing.Size(120, 30);
            this.convertButton.TabIndex = 1;
            this.convertButton.Text = "Convert to XLS...";
            this.convertButton.UseVisualStyleBackColor = true;
            this.convertButton.Click += new System.EventHandler(this.convertButton_Click);
            // 
            // optionsButton
            // 
            this.optionsButton.Location = new System.Drawing.Point(264, 12);
            this.optionsButton.Name = "optionsButton";
            this.optionsButton.Size = new System.Drawing.Size(120, 30);
            this.optionsButton.TabIndex = 2;
            this.optionsButton.Text = "Options...";
            this.optionsButton.UseVisualStyleBackColor = true;
            this.optionsButton.Click += new System.EventHandler(this.optionsButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 54);
            this.Controls.Add(this.editFileButton);
            this.Controls.Add(this.convertButton);
            this.Controls.Add(this.optionsButton);
            this.Name = "MainForm";
            this.Text = "ts_sectioner";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
