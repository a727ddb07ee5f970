/*
 * Shows a table of section points in a modal grid and writes them on request to a DXF drawing
 * using netDxf. ShowSectionGrid binds the table, hides the plane columns, keeps the table in
 * dtable and then blocks in ShowDialog. While the dialog is open, the save button passes dtable to
 * DXFSectionFileSave. For each row, that method draws a hidden marker with labels at the
 * X_min/Y_min/Z_min position and a visible marker with a label at the X_proj/Y_proj/Z_proj
 * position, using blocks built by Crossed_Box and Cross. The checkbox sets addgraphpaper; if it is
 * true at save time, DrawGraphPaper adds a grid block anchored at the REF row.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace ts_sectioner
{
    /// <devdoc>
    ///    <para>
    ///       Holds the form which displays the Section
    ///       XYZ data from a single data model 3d section.
    ///    </para>
    /// </devdoc>
    public class SectionForm : Form
    {
        // declarations needed for graphic section output
        private DataTable dtable;
        private DataGridView dataGridView1;
        private Button SaveDXFFileButton;
        private CheckBox GraphPaperCheckbox;
        /// <summary>
        /// Only the checkbox handler sets this, and the save reads it, so the checkbox state at the
        /// moment Save is clicked decides whether graph paper is drawn.
        /// </summary>
        private bool addgraphpaper = false;
        private System.ComponentModel.IContainer components = null;

        ///<summary>
        ///Form Class Constructor, which builds the
        ///form before it is shown
        ///</summary>
        public SectionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the table to the grid and blocks until the user closes the form. The table must
        /// have columns named X_plane, Y_plane, Z_plane, Point and Code for the column tweaks
        /// below.
        /// </summary>
        public void ShowSectionGrid(DataTable table)
        {
            dataGridView1.DataSource = table;   // load the data
            // Kept so that the save button handler, which runs while ShowDialog below is blocking,
            // has the table to export.
            dtable = table;

            // Every displayed cell goes through this handler once a table is bound.
            dataGridView1.CellFormatting +=
                    new DataGridViewCellFormattingEventHandler(
                        dataGridView1_CellFormatting);
            
            // remove projected coordinates from grid view
            dataGridView1.Columns["X_plane"].Visible = false;
            dataGridView1.Columns["Y_plane"].Visible = false;
            dataGridView1.Columns["Z_plane"].Visible = false;
                // Point is made 40 pixels narrower than its generated width. Code then fills the
                // remaining width and is shown as the rightmost column; DisplayIndex changes only
                // the on-screen order, not the table's column order.
                dataGridView1.Columns["Point"].Width -= 40;
                  dataGridView1.Columns["Code"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                  dataGridView1.Columns["Code"].DisplayIndex = dataGridView1.Columns.Count - 1;
            // Modal call, so control comes back here only after the form closes; the DXF export
            // must therefore happen from the button inside the dialog.
            ShowDialog();
            FindMaxMinCenterValues(dtable);
        }

        /// <summary>
        /// FindMaxMinCenterValues
        /// Currently does nothing; not used by the current dxf writer.
        /// </summary>
        public void FindMaxMinCenterValues(DataTable table)
        {
        }

        // method for formatting the displayed data
        // to three decimal places in data grid
        private void dataGridView1_CellFormatting(
            object sender,
            DataGridViewCellFormattingEventArgs e)
        {
            // F3 rounds numeric cell values to three decimals, so 12.34567 displays as 12.346.
            // String cells such as Point or Code are not affected by a numeric format.
            e.CellStyle.Format = "F3";
        }

        /// <summary>
        /// DXFSectionFileSave, recievesfilename and data from form, and saves section
        /// </summary>
        public void DXFSectionFileSave(string dxfFileName, DataTable table)
        {
            // A fresh document is built on each save, so nothing carries over from a previous
            // export.
            netDxf.DxfDocument dxf = new netDxf.DxfDocument();
            netDxf.Entities.Text tname;
            netDxf.Tables.TextStyle style = new netDxf.Tables.TextStyle("Standard", "Standard");
            netDxf.Entities.Insert insert1;

            // Each row gives two positions: the *_min columns as the original point and the *_proj
            // columns as the projected point, which is the one drawn visibly.
            foreach (DataRow dataRow in table.Rows)
            {
                double xmin, ymin, zmin;
                // The TryParse result is ignored, so a blank or non-numeric cell gives 0 for that
                // coordinate instead of throwing. Parsing goes through ToString and the current
                // culture.
                double.TryParse(dataRow["X_min"].ToString(), out xmin);
                double.TryParse(dataRow["Y_min"].ToString(), out ymin);
                double.TryParse(dataRow["Z_min"].ToString(), out zmin);

                netDxf.Vector3d norigin = new netDxf.Vector3d(xmin, ymin, zmin);

                double xproj, yproj, zproj;
                double.TryParse(dataRow["X_proj"].ToString(), out xproj);
                double.TryParse(dataRow["Y_proj"].ToString(), out yproj);
                double.TryParse(dataRow["Z_proj"].ToString(), out zproj);

                netDxf.Vector3d npoint = new netDxf.Vector3d(xproj, yproj, zproj);

                // The half-side is 0.01 × 90 = 0.9, so the box spans 1.8 drawing units, in colour
                // index 1.
                netDxf.Blocks.Block blk = Crossed_Box(90, 1);

                insert1 = new netDxf.Entities.Insert(blk, norigin);
                // The original-point marker is placed on layer $ORIG, which is frozen and
                // invisible, so it is in the file but hidden until the layer is turned on.
                insert1.Layer = new netDxf.Tables.Layer("$ORIG");
                insert1.Layer.Color.Index = 1;
                insert1.Layer.IsFrozen = true;
                insert1.Layer.IsVisible = false;
                dxf.AddEntity(insert1);
                // Print Z value in Text
                string txtparam = dataRow["Z (Elevation)"].ToString();
                // The elevation text (height 3) sits 0.7 below the original point with top-centre
                // alignment, so it hangs under the marker; the name label that follows sits 0.7
                // above with bottom-centre alignment.
                tname = new netDxf.Entities.Text(txtparam, new netDxf.Vector3d(xmin, ymin - 0.7f, zmin), 3, style);
                tname.Layer = new netDxf.Tables.Layer("$ORIG_Elevations");
                tname.Layer.Color.Index = 1;
                tname.Layer.IsVisible = false;
                tname.Alignment = netDxf.TextAlignment.TopCenter;
                dxf.AddEntity(tname);
                // Print Point Name in Text
                txtparam = dataRow["Point"].ToString();
                tname = new netDxf.Entities.Text(txtparam, new netDxf.Vector3d(xmin, ymin + 0.7f, zmin), 3, style);
                tname.Layer = new netDxf.Tables.Layer("$ORIG_Points");
                tname.Layer.Color.Index = 104;
                tname.Layer.IsVisible = false;
                tname.Alignment = netDxf.TextAlignment.BottomCenter;
                dxf.AddEntity(tname);

                // The comparison is exact and case-sensitive. REF rows get a box with half-side
                // 0.8 (80 × 0.01) in colour 1; all other rows get an X with half-side 1.2 (120 ×
                // 0.01) in colour 7.
                if (dataRow["Code"].ToString() == "REF")
                {
                    // reference points get a box instead of a 'X' - makes them 
                    // more prominent on the plot
                    insert1 = new netDxf.Entities.Insert(Crossed_Box(80, 1), npoint);
                }
                else
                {
                    insert1 = new netDxf.Entities.Insert(Cross(120, 7), npoint);
                }
                // Projected markers and their name labels go on layers left visible, so they form
                // the section the user sees.
                insert1.Layer = new netDxf.Tables.Layer("$PROJ");
                insert1.Layer.Color.Index = 7;
                dxf.AddEntity(insert1);
                // Print Point Name in Text above projected cross
                txtparam = dataRow["Point"].ToString();
                tname = new netDxf.Entities.Text(txtparam, new netDxf.Vector3d(xproj, yproj + 0.7f, zproj), 3, style);
                tname.Layer = new netDxf.Tables.Layer("$PROJ_Points");
                tname.Layer.Color.Index = 7;
                tname.Layer.IsVisible = true;
                tname.Alignment = netDxf.TextAlignment.BottomCenter;
                dxf.AddEntity(tname);
            }
            // Graph paper is added after all point entities, and only when the checkbox was
            // ticked.
            if (addgraphpaper)
            {
                DrawGraphPaper(table, dxf);
            }
            // Written as AutoCAD 2007 DXF. Any exception from building or saving reaches the
            // caller; the button handler shows it in a message box.
            dxf.Save(dxfFileName, netDxf.Header.DxfVersion.AutoCad2007);
        }

        /// <summary>
        /// DrawGraphPaper
        /// use the input table and dxf document to draw 
        /// a graphpaper on the section
        /// </summary>
        public void DrawGraphPaper(DataTable table, netDxf.DxfDocument dxf)
        {
            // All grid lines go into one block, drawn relative to 0,0, and the block is inserted
            // at the REF point at the end.
            netDxf.Blocks.Block graphpaper = new netDxf.Blocks.Block("GraphPaper");
            // MinValue marks "no REF found" for ref_Y and is checked after the loop; an empty
            // table leaves it unchanged as well.
            double ref_Y = double.MinValue, ref_X = double.MinValue;
            double Max_Y = double.MinValue, Max_X = double.MinValue, Min_Y = double.MaxValue, Min_X = double.MaxValue;
            double sec_z = 0;
            short redsmall = 104;   // colours available in AutoCAD
            short redbold = 250;    // we set these colours for each graphpaper 
            // here we find the reference point and leave running width and depth of section
            foreach (DataRow dataRow in table.Rows)
            {
                // If several rows are coded REF, the last one becomes the grid origin.
                if (dataRow["Code"].ToString() == "REF")
                {
                    ref_Y = Convert.ToDouble(dataRow["Y_proj"]);
                    ref_X = Convert.ToDouble(dataRow["X_proj"]);
                }
                double tmpx, tmpy;

                tmpx = Convert.ToDouble(dataRow["X_proj"]);
                tmpy = Convert.ToDouble(dataRow["Y_proj"]);
                if (tmpx < Min_X) Min_X = tmpx;
                if (tmpx > Max_X) Max_X = tmpx;
                if (tmpy < Min_Y) Min_Y = tmpy;
                if (tmpy > Max_Y) Max_Y = tmpy;
                // Overwritten on every row, so the grid lies at the projected Z of the last row.
                sec_z = Convert.ToDouble(dataRow["Z_proj"]);
            }

            if (ref_Y == double.MinValue) //no ref set at all
            {
                // Only a message is shown; the save still goes ahead without graph paper.
                MessageBox.Show("Cannot draw graph paper with no REF point");
            }

            else
            {
                double Height = Max_Y - Min_Y;
                double Width = Max_X - Min_X;
                // By default the horizontal span runs from -Width/2 to 1.5 × Width relative to
                // REF; for Width 40 that is -20 to 60.
                double start = -Width / 2;
                double end = Width + Width / 2;

                int Left_or_Right = 1;  ///determines if graph paper goes up free panel 
                Height = 2 * Height;   // seems to be a needed factor!!??
                // Left
                if ((ref_X - Min_X) > 0.0001f) //work out at runtime if take off to left or right side
                {
                    Left_or_Right = -1;
                    start = -(Width + Width / 2);
                    end = +Width / 2;
                }
                //Horizontal
                for (int count = 0; count < Height; count = count + 2)
                {
                    // Lines are drawn every 2 units from 0 up to, but not including, the doubled
                    // Height. Each step draws one line at +count and one at -count, and at count 0
                    // both lines coincide.
                    netDxf.Entities.Line graphline = new netDxf.Entities.Line(
                        new netDxf.Vector3d(start, count, sec_z), new netDxf.Vector3d(end, count, sec_z));

                    netDxf.Entities.Line graphline2 = new netDxf.Entities.Line(
                        new netDxf.Vector3d(start, -(count), sec_z), new netDxf.Vector3d(end, -(count), sec_z));

                    // Multiples of 20 get weight 13 and multiples of 10 get weight 9, both in
                    // colour 250; all other lines get weight 5 in colour 104. So count 20 gives
                    // 13, count 10 gives 9 and count 4 gives 5.
                    if ((count % 10) == 0)
                    {
                        if ((count % 20) == 0)
                        {
                            graphline.LineWeight = 13;
                            graphline2.LineWeight = 13;
                        }
                        else
                        {
                            graphline.LineWeight = 9;
                            graphline2.LineWeight = 9;
                        }
                        graphline.Color.Index = redbold;
                        graphline2.Color.Index = redbold;
                    }
                    else
                    {
                        graphline.LineWeight = 5;
                        graphline2.LineWeight = 5;
                        graphline.Color.Index = redsmall;
                        graphline2.Color.Index = redsmall;
                    }
                    graphpaper.Entities.Add(graphline);
                    graphpaper.Entities.Add(graphline2);
                }

                // Vertical
                for (int count = 0; count < (Width + Width / 2); count = count + 2)
                {
                    // Vertical lines on the side where the section lies run from 0 to 1.5 × Width
                    // in steps of 2. Left_or_Right sets their direction, and each line spans
                    // -Height to +Height.
                    netDxf.Entities.Line graphline = new netDxf.Entities.Line(
                                    new netDxf.Vector3d((Left_or_Right * count), -(Height), sec_z),
                                    new netDxf.Vector3d((Left_or_Right * count), Height, sec_z));

                    if ((count % 10) == 0)
                    {
                        if ((count % 20) == 0) graphline.LineWeight = 13;
                        else graphline.LineWeight = 9;
                        graphline.Color.Index = redbold;

                    }
                    else
                    {
                        graphline.Color.Index = redsmall;
                        graphline.LineWeight = 5;
                    }
                    graphpaper.Entities.Add(graphline);
                }
                // The opposite side covers 2 up to Width/2; it starts at 2 because the line at 0
                // is already drawn by the previous loop.
                for (int count = 2; count < (Width / 2); count = count + 2)
                {
                    netDxf.Entities.Line graphline = new netDxf.Entities.Line(new netDxf.Vector3d(-(Left_or_Right * count), -(Height), sec_z),
                                                                              new netDxf.Vector3d(-(Left_or_Right * count), Height, sec_z));

                    if ((count % 10) == 0)
                    {
                        if ((count % 20) == 0) graphline.LineWeight = 13;
                        else graphline.LineWeight = 9;
                        graphline.Color.Index = redbold;

                    }
                    else
                    {
                        graphline.Color.Index = redsmall;
                        graphline.LineWeight = 5;
                    }
                    graphpaper.Entities.Add(graphline);
                }
                // Block coordinates are relative, so inserting the block at REF's projected X/Y
                // makes REF the grid origin.
                netDxf.Vector3d norigin = new netDxf.Vector3d(ref_X, ref_Y, sec_z);
                netDxf.Entities.Insert insert2 = new netDxf.Entities.Insert(graphpaper, norigin);
                insert2.Layer = new netDxf.Tables.Layer("GraphPaper");
                dxf.AddEntity(insert2);
            }
        }
        
        // create a crossed box result to be used as a block later on
        // size 100 is r 1 meter sides, color an index for AutoCad colours.
        private netDxf.Blocks.Block Crossed_Box(int size, short color)
        {
            // The block name encodes size and colour, e.g. Crossed_Box_90_1. The half-side is 0.01
            // × size, so size 90 puts the corners at ±0.9.
            netDxf.Blocks.Block blk = new netDxf.Blocks.Block("Crossed_Box_" + size.ToString() + "_" + color.ToString());
            float depth = 0;
            float mSize = 0.01f;
            mSize = mSize * size; //size is drawingscale/2
            // The two diagonals come first, then the four sides are traced clockwise: left, top,
            // right, bottom.
            netDxf.Entities.Line line = new netDxf.Entities.Line(new netDxf.Vector3d(-mSize, -mSize, depth), new netDxf.Vector3d(mSize, mSize, depth));
            line.Color.Index = color;
            blk.Entities.Add(line);
            line = new netDxf.Entities.Line(new netDxf.Vector3d(mSize, -mSize, depth), new netDxf.Vector3d(-mSize, mSize, depth));
            line.Color.Index = color;
            blk.Entities.Add(line);
            line = new netDxf.Entities.Line(new netDxf.Vector3d(-mSize, -mSize, depth), new netDxf.Vector3d(-mSize, mSize, depth));
            line.Color.Index = color;
            blk.Entities.Add(line);
            line = new netDxf.Entities.Line(new netDxf.Vector3d(-mSize, mSize, depth), new netDxf.Vector3d(mSize, mSize, depth));
            line.Color.Index = color;
            blk.Entities.Add(line);
            line = new netDxf.Entities.Line(new netDxf.Vector3d(mSize, mSize, depth), new netDxf.Vector3d(mSize, -mSize, depth));
            line.Color.Index = color;
            blk.Entities.Add(line);
            line = new netDxf.Entities.Line(new netDxf.Vector3d(mSize, -mSize, depth), new netDxf.Vector3d(-mSize, -mSize, depth));
            line.Color.Index = color;
            blk.Entities.Add(line);
            return blk;
        }
        private netDxf.Blocks.Block Cross(int size, short color)
        {
            // Uses the same naming and half-side as Crossed_Box but draws only the two diagonals,
            // giving an X; Cross(120, 7) spans ±1.2.
            netDxf.Blocks.Block blk = new netDxf.Blocks.Block("Cross_" + size.ToString() + "_" + color.ToString());
            float depth = 0;
            float mSize = 0.01f;
            mSize = mSize * size; //size is drawingscale/2
            netDxf.Entities.Line line = new netDxf.Entities.Line(new netDxf.Vector3d(-mSize, -mSize, depth), new netDxf.Vector3d(mSize, mSize, depth));
            line.Color.Index = color;
            blk.Entities.Add(line);
            line = new netDxf.Entities.Line(new netDxf.Vector3d(mSize, -mSize, depth), new netDxf.Vector3d(-mSize, mSize, depth));
            line.Color.Index = color;
            blk.Entities.Add(line);
            return blk;
        }
        /// <summary>
        /// SaveDXFFileButton_Click
        /// brings up save dialog and saves graphic section to DXF.
        /// </summary>
        private void SaveDXFFileButton_Click(object sender, EventArgs e)
        {
            // An empty string means no file was chosen, so cancelling the dialog skips the export.
            string dxfFile = "";
            SaveFileDialog mySaveFileDialog = new SaveFileDialog();
            // Filter only file types available to OpenTS3d.
            mySaveFileDialog.Filter = "dxf files (*.dxf)|*.dxf|All files (*.*)|*.*";
            mySaveFileDialog.FilterIndex = 1;
            mySaveFileDialog.Title = "Save a .dxf file";
            if (mySaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    dxfFile = mySaveFileDialog.FileName;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Could Not Save DXF file: " + ex.Message);
                }
            }
            if (dxfFile != "")
            {
                try
                {
                    // Exports dtable, the table last passed to ShowSectionGrid. Any exception from
                    // writing, including failed number conversions in the graph paper, is shown in
                    // a message box instead of being passed on.
                    DXFSectionFileSave(dxfFile, dtable);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Could Not Save DXF file: " + ex.Message);
                }
            }
        }
        // toggle for graphpaper output
        private void GraphPaperCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the checkbox state into addgraphpaper, which is read only at save time.
            if (GraphPaperCheckbox.Checked)
            {
                addgraphpaper = true;
            }
            else addgraphpaper = false;
        }

        /// <devdoc>
        ///    <para>
        ///       Clean up any resources being used.
        ///    </para>
        /// </devdoc>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <devdoc>
        ///    <para>
        ///       Initializes the designer inserted user controls for the form.
        ///    </para>
        /// </devdoc>
        private void InitializeComponent()
        {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.SaveDXFFileButton = new System.Windows.Forms.Button();
            this.GraphPaperCheckbox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(0, 51);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(867, 573);
            this.dataGridView1.TabIndex = 0;
            // 
            // SaveDXFFileButton
            // 
            this.SaveDXFFileButton.Location = new System.Drawing.Point(12, 12);
            this.SaveDXFFileButton.Name = "SaveDXFFileButton";
            this.SaveDXFFileButton.Size = new System.Drawing.Size(124, 23);
            this.SaveDXFFileButton.TabIndex = 1;
            this.SaveDXFFileButton.Text = "Save Section to DXF";
            this.SaveDXFFileButton.UseVisualStyleBackColor = true;
            this.SaveDXFFileButton.Click += new System.EventHandler(this.SaveDXFFileButton_Click);
            // 
            // GraphPaperCheckbox
            // 
            this.GraphPaperCheckbox.AutoSize = true;
            this.GraphPaperCheckbox.Location = new System.Drawing.Point(196, 16);
            this.GraphPaperCheckbox.Name = "GraphPaperCheckbox";
            this.GraphPaperCheckbox.Size = new System.Drawing.Size(231, 17);
            this.GraphPaperCheckbox.TabIndex = 2;
            this.GraphPaperCheckbox.Text = "Add Graphpaper (must have REF assigned)";
            this.GraphPaperCheckbox.UseVisualStyleBackColor = true;
            this.GraphPaperCheckbox.CheckedChanged += new System.EventHandler(this.GraphPaperCheckbox_CheckedChanged);
            // 
            // SectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(867, 624);
            this.Controls.Add(this.GraphPaperCheckbox);
            this.Controls.Add(this.SaveDXFFileButton);
            this.Controls.Add(this.dataGridView1);
            this.Name = "SectionForm";
            this.Text = "SectionForm";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
