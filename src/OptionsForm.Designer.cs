using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ts_sectioner
{
    partial class OptionsForm : Form
    {
        #region instance variable declarations
        private Label label1;
        private Label working_directory_label;
        private Button change_working_directory_Button;
        private Button exit;
        private Label label2;
        private Button change_filter_defaults_Button;
        private Label filter_defaults_label;
        private Button no_working_directory_Button;
        private CheckBox AcceptStringPoints;
        private CheckBox AcceptAnyLocusName;
        #endregion
        private IContainer components = null;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.label1 = new System.Windows.Forms.Label();
            this.working_directory_label = new System.Windows.Forms.Label();
            this.change_working_directory_Button = new System.Windows.Forms.Button();
            this.exit = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.change_filter_defaults_Button = new System.Windows.Forms.Button();
            this.filter_defaults_label = new System.Windows.Forms.Label();
            this.no_working_directory_Button = new System.Windows.Forms.Button();
            this.AcceptStringPoints = new System.Windows.Forms.CheckBox();
            this.AcceptAnyLocusName = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(302, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Default Working Directory (\"None\" will remember last directory)";
            // 
            // working_directory_label
            // 
            this.working_directory_label.AutoSize = true;
            this.working_directory_label.Location = new System.Drawing.Point(166, 47);
            this.working_directory_label.Name = "working_directory_label";
            this.working_directory_label.Size = new System.Drawing.Size(87, 13);
            this.working_directory_label.TabIndex = 1;
            this.working_directory_label.Text = "working directory";
            // 
            // change_working_directory_Button
            // 
            this.change_working_directory_Button.Location = new System.Drawing.Point(103, 39);
            this.change_working_directory_Button.Name = "change_working_directory_Button";
            this.change_working_directory_Button.Size = new System.Drawing.Size(57, 29);
            this.change_working_directory_Button.TabIndex = 4;
            this.change_working_directory_Button.Text = "Change";
            this.change_working_directory_Button.UseVisualStyleBackColor = true;
            this.change_working_directory_Button.Click += new System.EventHandler(this.change_working_directory_Click);
            // 
            // exit
            // 
            this.exit.Location = new System.Drawing.Point(580, 180);
            this.exit.Name = "exit";
            this.exit.Size = new System.Drawing.Size(101, 44);
            this.exit.TabIndex = 6;
            this.exit.Text = "Exit";
            this.exit.UseVisualStyleBackColor = true;
            this.exit.Click += new System.EventHandler(this.exit_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(257, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Filter Defaults File (File containing default filter strings)";
            // 
            // change_filter_defaults_Button
            // 
            this.change_filter_defaults_Button.Location = new System.Drawing.Point(25, 116);
            this.change_filter_defaults_Button.Name = "change_filter_defaults_Button";
            this.change_filter_defaults_Button.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.change_filter_defaults_Button.Size = new System.Drawing.Size(57, 29);
            this.change_filter_defaults_Button.TabIndex = 8;
            this.change_filter_defaults_Button.Text = "Change";
            this.change_filter_defaults_Button.UseVisualStyleBackColor = true;
            this.change_filter_defaults_Button.Click += new System.EventHandler(this.change_filter_defaults_Button_Click);
            // 
            // filter_defaults_label
            // 
            this.filter_defaults_label.AutoSize = true;
            this.filter_defaults_label.Location = new System.Drawing.Point(94, 124);
            this.filter_defaults_label.Name = "filter_defaults_label";
            this.filter_defaults_label.Size = new System.Drawing.Size(82, 13);
            this.filter_defaults_label.TabIndex = 9;
            this.filter_defaults_label.Text = "filter defaults file";
            // 
            // no_working_directory_Button
            // 
            this.no_working_directory_Button.Location = new System.Drawing.Point(20, 39);
            this.no_working_directory_Button.Name = "no_working_directory_Button";
            this.no_working_directory_Button.Size = new System.Drawing.Size(57, 29);
            this.no_working_directory_Button.TabIndex = 10;
            this.no_working_directory_Button.Text = "None";
            this.no_working_directory_Button.UseVisualStyleBackColor = true;
            this.no_working_directory_Button.Click += new System.EventHandler(this.no_working_directory_Button_Click);
            // 
            // AcceptStringPoints
            // 
            this.AcceptStringPoints.AutoSize = true;
            this.AcceptStringPoints.Location = new System.Drawing.Point(26, 160);
            this.AcceptStringPoints.Name = "AcceptStringPoints";
            this.AcceptStringPoints.Size = new System.Drawing.Size(266, 17);
            this.AcceptStringPoints.TabIndex = 12;
            this.AcceptStringPoints.Text = "Accept String Based Point Values (Default is False)";
            this.AcceptStringPoints.UseVisualStyleBackColor = true;
            this.AcceptStringPoints.CheckedChanged += new System.EventHandler(this.AcceptStringPoints_CheckedChanged);
            // 
            // AcceptAnyLocusName
            // 
            this.AcceptAnyLocusName.AutoSize = true;
            this.AcceptAnyLocusName.Location = new System.Drawing.Point(26, 195);
            this.AcceptAnyLocusName.Name = "AcceptAnyLocusName";
            this.AcceptAnyLocusName.Size = new System.Drawing.Size(443, 17);
            this.AcceptAnyLocusName.TabIndex = 13;
            this.AcceptAnyLocusName.Text = "Accept Any Locus Name (default is False: Only accepts legitimate names e.g 2012Q00" +
    "1)";
            this.AcceptAnyLocusName.UseVisualStyleBackColor = true;
            this.AcceptAnyLocusName.CheckedChanged += new System.EventHandler(this.AcceptAnyLocusName_CheckedChanged);
            // 
            // OptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(693, 248);
            this.Controls.Add(this.AcceptAnyLocusName);
            this.Controls.Add(this.AcceptStringPoints);
            this.Controls.Add(this.no_working_directory_Button);
            this.Controls.Add(this.filter_defaults_label);
            this.Controls.Add(this.change_filter_defaults_Button);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.exit);
            this.Controls.Add(this.change_working_directory_Button);
            this.Controls.Add(this.working_directory_label);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OptionsForm";
            this.Text = "ts_sectioner options";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
