/*
 * Modal dialog that asks for a locus when none can be read from a file name. GetLocus sets the
 * message, shows the window, and returns the typed text on OK or an empty string otherwise;
 * IsChangeFilenameChecked is read after it returns.
 */
using System;
using System.Windows.Forms;

namespace ts_sectioner
{
    /// <summary>
    /// Asks for the locus of a file whose name is not a locus such as 2012Q001
    /// </summary>
    public class GetLocusForm : Form
    {
        private Label fileNameLabel;
        private Label locusLabel;
        private TextBox locusTextBox;
        private CheckBox changeFilenameCheckBox;
        private Button okButton;
        private Button cancelButton;

        public GetLocusForm()
        {
            InitializeComponent();
        }

        public bool IsChangeFilenameChecked
        {
            get { return changeFilenameCheckBox.Checked; }
        }

        /// <summary>
        /// Shows the file name and returns the locus entered, or "" on Cancel
        /// </summary>
        public string GetLocus(string FileName)
        {
            fileNameLabel.Text = "Cannot read the locus from the file name: " + FileName;
            // The buttons set DialogResult, Enter and Esc press them, and closing the window
            // counts as Cancel, which returns "".
            if (ShowDialog() == DialogResult.OK)
            {
                return locusTextBox.Text;
            }
            return "";
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.locusLabel = new System.Windows.Forms.Label();
            this.locusTextBox = new System.Windows.Forms.TextBox();
            this.changeFilenameCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // fileNameLabel
            // 
            this.fileNameLabel.AutoSize = true;
            this.fileNameLabel.Location = new System.Drawing.Point(12, 15);
            this.fileNameLabel.Name = "fileNameLabel";
            this.fileNameLabel.TabIndex = 0;
            // 
            // locusLabel
            // 
            this.locusLabel.AutoSize = true;
            this.locusLabel.Location = new System.Drawing.Point(12, 45);
            this.locusLabel.Name = "locusLabel";
            this.locusLabel.TabIndex = 1;
            this.locusLabel.Text = "Locus (e.g. 2012/Q/001)";
            // 
            // locusTextBox
            // 
            this.locusTextBox.Location = new System.Drawing.Point(160, 42);
            this.locusTextBox.Name = "locusTextBox";
            this.locusTextBox.Size = new System.Drawing.Size(150, 20);
            this.locusTextBox.TabIndex = 2;
            // 
            // changeFilenameCheckBox
            // 
            this.changeFilenameCheckBox.AutoSize = true;
            this.changeFilenameCheckBox.Location = new System.Drawing.Point(15, 75);
            this.changeFilenameCheckBox.Name = "changeFilenameCheckBox";
            this.changeFilenameCheckBox.TabIndex = 3;
            this.changeFilenameCheckBox.Text = "Change filename to locus";
            this.changeFilenameCheckBox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(154, 105);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(235, 105);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // GetLocusForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 140);
            this.Controls.Add(this.fileNameLabel);
            this.Controls.Add(this.locusLabel);
            this.Controls.Add(this.locusTextBox);
            this.Controls.Add(this.changeFilenameCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Name = "GetLocusForm";
            this.Text = "Enter the Locus";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
