/*
 * Shows four settings read from ConfigurationClass and writes each edit back at once through
 * SetCustomSectionString. The constructor fills the labels and check boxes from the stored
 * strings. Each event handler saves its own key and raises isChanged. A caller reads that flag
 * through Options_Have_Changed, which also clears it.
 */
using netDxf;
using System;
using System.Windows.Forms;

namespace ts_sectioner
{
    public partial class OptionsForm : Form
    {
        #region global variables
        /// <summary>
        /// Set by every handler and cleared by both the constructor and Options_Have_Changed, so it
        /// reflects only user actions since the last poll.
        /// </summary>
        private bool isChanged = false;    //use if tool needs to be relaunched
        #endregion

        #region initialization
        public OptionsForm()
        {
            InitializeComponent();

            //fill in form information
            working_directory_label.Text = ConfigurationClass.GetCustomSectionString("directory_name");
            filter_defaults_label.Text = ConfigurationClass.GetCustomSectionString("filter_defaults_file");
            // Only an exact, case-sensitive "true" ticks the box; "True" or any other value leaves
            // it unchecked. Ticking it here fires AcceptStringPoints_CheckedChanged, which writes
            // "true" back and raises isChanged.
            if (ConfigurationClass.GetCustomSectionString("string_points").Equals("true")) { AcceptStringPoints.Checked = true; }
            if (ConfigurationClass.GetCustomSectionString("any_locus_name").Equals("true")) { AcceptAnyLocusName.Checked = true; }
            // Clears the flag raised by the CheckedChanged handlers fired just above, so loading
            // the form alone does not count as a change.
            isChanged = false;
        }
        #endregion

        #region event handlers
        private void change_working_directory_Click(object sender, EventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog()
            {
                ShowNewFolderButton = true,
                SelectedPath = ConfigurationClass.GetCustomSectionString("directory_name"),
                Description = "Set Start Folder"
            };

            // The configuration and label are updated only on OK, but isChanged is raised below
            // even when the dialog is cancelled.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                String workingdirectory = folderBrowserDialog.SelectedPath;
                ConfigurationClass.SetCustomSectionString("directory_name", workingdirectory);
                working_directory_label.Text = workingdirectory;
            }
            isChanged = true;
        }
        private void change_filter_defaults_Button_Click(object sender, EventArgs e)
        {
            // Opens in the folder of the currently configured defaults file. Only the path is
            // stored, and the file is not read here.
            var openFileDialog = new OpenFileDialog()
            {
                Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*",
                FilterIndex = 0,
                RestoreDirectory = true,
                Multiselect = false,
                InitialDirectory = System.IO.Path.GetDirectoryName(ConfigurationClass.GetCustomSectionString("filter_defaults_file")),
                Title = "Select a filters default file"
            };

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                String defaultsFilename = openFileDialog.FileName;
                ConfigurationClass.SetCustomSectionString("filter_defaults_file", defaultsFilename);
                filter_defaults_label.Text = defaultsFilename;
            }
            isChanged = true;
        }
        private void exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        private void no_working_directory_Button_Click(object sender, EventArgs e)
        {
            // Stores the lowercase literal "none" rather than an empty string, and the label shows
            // the same text.
            ConfigurationClass.SetCustomSectionString("directory_name", "none");
            working_directory_label.Text = "none";
            isChanged = true;
        }
        private void AcceptStringPoints_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the lowercase strings "true" and "false", which the exact comparison in the
            // constructor reads back.
            if (AcceptStringPoints.Checked)
            {
                ConfigurationClass.SetCustomSectionString("string_points", "true");
            }
            else
            {
                ConfigurationClass.SetCustomSectionString("string_points", "false");
            }
            isChanged = true;
        }

        private void AcceptAnyLocusName_CheckedChanged(object sender, EventArgs e)
        {
            if (AcceptAnyLocusName.Checked)
            {
                ConfigurationClass.SetCustomSectionString("any_locus_name", "true");
            }
            else
            {
                ConfigurationClass.SetCustomSectionString("any_locus_name", "false");
            }
            isChanged = true;
        }
        /// <summary>
        /// Reads and resets the flag, so a second call returns false unless another change happens
        /// in between.
        /// </summary>
        public bool Options_Have_Changed()
        {
            bool returnValue = isChanged;
            isChanged = false;
            return returnValue;
        }
    }
}
