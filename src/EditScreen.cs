/*
 * Shows survey points in an editable grid as a modal window and narrows them with a DataView row
 * filter, typed or picked from presets. Only the rows the filter lets through, with pending cell
 * edits committed, go to the CSV and DXF writers or to Sections. SetData supplies the table and
 * path, then blocks in ShowDialog until the window closes.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace ts_sectioner
{
    /// <summary>
    /// Shows the points of a file for editing, saves the rows shown as CSV or plan DXF,
    /// and cuts a section through them
    /// </summary>
    public class EditScreen : Form
    {
        private DataTable dtable;
        private string dpath;
        private DataGridView dataGridView1;
        private ComboBox filterComboBox;
        private Button filterButton;
        private Button saveCSVButton;
        private Button saveDXFButton;
        private Button sectionButton;
        private CheckBox mirrorCheckBox;
        private CheckBox refPointCheckBox;

        public EditScreen()
        {
            InitializeComponent();
        }

        public void SetData(DataTable table, string path)
        {
            dtable = table;
            dpath = path;
            Text = path;
            dataGridView1.DataSource = table;

            // Presets are read one filter expression per line from the file named in the
            // configuration; when that file is missing the list stays empty, but any expression
            // can still be typed.
            string filterDefaults = ConfigurationClass.GetCustomSectionString("filter_defaults_file");
            if (File.Exists(filterDefaults))
            {
                filterComboBox.Items.AddRange(File.ReadAllLines(filterDefaults));
            }
            ShowDialog();
        }

        // the rows that the filter shows, with the edits in the grid
        private DataTable ShownRows()
        {
            // Both commits are needed so that a value still being typed in a cell reaches the
            // DataRow before the copy; ToTable then copies only the rows passing RowFilter, in
            // view order.
            dataGridView1.EndEdit();
            BindingContext[dtable].EndCurrentEdit();
            return dtable.DefaultView.ToTable();
        }

        private void filterButton_Click(object sender, EventArgs e)
        {
            // Picking a preset also runs this; an invalid expression throws, so the previous
            // filter is put back and the grid keeps its rows.
            string filter = dtable.DefaultView.RowFilter;
            try
            {
                dtable.DefaultView.RowFilter = filterComboBox.Text;
            }
            catch (InvalidExpressionException ex)
            {
                dtable.DefaultView.RowFilter = filter;
                MessageBox.Show("Filter error: " + ex.Message);
            }
        }

        private void saveCSVButton_Click(object sender, EventArgs e)
        {
            // The file goes beside the source with only the extension changed, so trench.txt gives
            // trench.csv, and a source that is already .csv is overwritten.
            string csvFile = Path.ChangeExtension(dpath, ".csv");
            new SaveFileTypes().csvFileSave(csvFile, ShownRows());
            MessageBox.Show("Saved " + csvFile);
        }

        private void saveDXFButton_Click(object sender, EventArgs e)
        {
            string dxfFile = Path.ChangeExtension(dpath, ".dxf");
            new SaveFileTypes().DXFFileSave(dxfFile, ShownRows());
            MessageBox.Show("Saved " + dxfFile);
        }

        private void sectionButton_Click(object sender, EventArgs e)
        {
            new Sections(ShownRows(), mirrorCheckBox.Checked, refPointCheckBox.Checked);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.filterComboBox = new System.Windows.Forms.ComboBox();
            this.filterButton = new System.Windows.Forms.Button();
            this.saveCSVButton = new System.Windows.Forms.Button();
            this.saveDXFButton = new System.Windows.Forms.Button();
            this.sectionButton = new System.Windows.Forms.Button();
            this.mirrorCheckBox = new System.Windows.Forms.CheckBox();
            this.refPointCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(0, 80);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(867, 544);
            this.dataGridView1.TabIndex = 0;
            // 
            // filterComboBox
            // 
            this.filterComboBox.Location = new System.Drawing.Point(12, 14);
            this.filterComboBox.Name = "filterComboBox";
            this.filterComboBox.Size = new System.Drawing.Size(300, 21);
            this.filterComboBox.TabIndex = 1;
            this.filterComboBox.SelectedIndexChanged += new System.EventHandler(this.filterButton_Click);
            // 
            // filterButton
            // 
            this.filterButton.Location = new System.Drawing.Point(318, 12);
            this.filterButton.Name = "filterButton";
            this.filterButton.Size = new System.Drawing.Size(90, 23);
            this.filterButton.TabIndex = 2;
            this.filterButton.Text = "Apply Filter";
            this.filterButton.UseVisualStyleBackColor = true;
            this.filterButton.Click += new System.EventHandler(this.filterButton_Click);
            // 
            // saveCSVButton
            // 
            this.saveCSVButton.Location = new System.Drawing.Point(12, 46);
            this.saveCSVButton.Name = "saveCSVButton";
            this.saveCSVButton.Size = new System.Drawing.Size(90, 23);
            this.saveCSVButton.TabIndex = 3;
            this.saveCSVButton.Text = "Save CSV";
            this.saveCSVButton.UseVisualStyleBackColor = true;
            this.saveCSVButton.Click += new System.EventHandler(this.saveCSVButton_Click);
            // 
            // saveDXFButton
            // 
            this.saveDXFButton.Location = new System.Drawing.Point(108, 46);
            this.saveDXFButton.Name = "saveDXFButton";
            this.saveDXFButton.Size = new System.Drawing.Size(90, 23);
            this.saveDXFButton.TabIndex = 4;
            this.saveDXFButton.Text = "Save DXF";
            this.saveDXFButton.UseVisualStyleBackColor = true;
            this.saveDXFButton.Click += new System.EventHandler(this.saveDXFButton_Click);
            // 
            // sectionButton
            // 
            this.sectionButton.Location = new System.Drawing.Point(260, 46);
            this.sectionButton.Name = "sectionButton";
            this.sectionButton.Size = new System.Drawing.Size(90, 23);
            this.sectionButton.TabIndex = 5;
            this.sectionButton.Text = "Section";
            this.sectionButton.UseVisualStyleBackColor = true;
            this.sectionButton.Click += new System.EventHandler(this.sectionButton_Click);
            // 
            // mirrorCheckBox
            // 
            this.mirrorCheckBox.AutoSize = true;
            this.mirrorCheckBox.Location = new System.Drawing.Point(360, 50);
            this.mirrorCheckBox.Name = "mirrorCheckBox";
            this.mirrorCheckBox.TabIndex = 6;
            this.mirrorCheckBox.Text = "Mirror section";
            this.mirrorCheckBox.UseVisualStyleBackColor = true;
            // 
            // refPointCheckBox
            // 
            this.refPointCheckBox.AutoSize = true;
            this.refPointCheckBox.Location = new System.Drawing.Point(480, 50);
            this.refPointCheckBox.Name = "refPointCheckBox";
            this.refPointCheckBox.TabIndex = 7;
            this.refPointCheckBox.Text = "Add REF point";
            this.refPointCheckBox.UseVisualStyleBackColor = true;
            // 
            // EditScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(867, 624);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.filterComboBox);
            this.Controls.Add(this.filterButton);
            this.Controls.Add(this.saveCSVButton);
            this.Controls.Add(this.saveDXFButton);
            this.Controls.Add(this.sectionButton);
            this.Controls.Add(this.mirrorCheckBox);
            this.Controls.Add(this.refPointCheckBox);
            this.Name = "EditScreen";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
