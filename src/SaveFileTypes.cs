/*
 * Writes a table of surveyed points to a comma-separated text file, an Excel .xls workbook or a
 * DXF drawing. Each public save method takes a DataTable and a target path and works on its own;
 * the only shared state is the read-only static code map. The DXF export reads each row's
 * coordinates, code, point number and locus, and strips trailing digits from the code. The
 * stripped code picks a symbol block from the private builder methods, plus a layer and a colour
 * for that symbol. Several text labels are then placed around the point, each on its own layer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using netDxf;
using netDxf.Entities;
using netDxf.Blocks;
using netDxf.Tables;

namespace ts_sectioner
{
    /// <summary>
    /// Holds no instance state, so one instance can be reused for any number of saves.
    /// </summary>
    class SaveFileTypes
    {
        /// <summary>
        /// Maps a point code, after trailing digits are stripped, to the colour index used for its
        /// symbol block and its code label. Several codes share a value: FLR, WL and WBOT are all
        /// 3, and PTTOP and MSC are both 140. Keys are matched case-sensitively, so a lower-case
        /// "bnd" is not found. A switch case whose key were missing here would throw
        /// KeyNotFoundException at the lookup.
        /// </summary>
        private static readonly Dictionary<string, short> code_dict = new Dictionary<string, short>()
        {
            {"BND", 1},
            {"BOT", 20},
            {"TOP", 30},
            {"PT", 4},
            {"PTBOT", 130},
            {"PTTOP", 140},
            {"FLR", 3},
            {"AR", 2},
            {"FL", 40},
            {"LB", 51},
            {"VS", 61},
            {"WL", 3},
            {"WBOT", 3},
            {"WTOP", 60},
            {"SCT", 241},
            {"MSC", 140}
        };
        /// <summary>
        /// Writes one line per DataRow, starting at column index 2, so the first two columns and
        /// the column names are never written. A null (DBNull) cell leaves an empty field between
        /// its commas. With five columns, for example, each line holds columns 2, 3 and 4 joined as
        /// "a,b,c". An existing file is overwritten because the append flag is false.
        /// </summary>
        public void csvFileSave(string csvFileName, System.Data.DataTable table)
        {
            var writer = new StreamWriter(csvFileName, false);
            int iColCount = table.Columns.Count;

            foreach (DataRow dr in table.Rows)
            {
                // The comma is written after every column except the last, so a line has no
                // trailing separator.
                for (int i = 2; i < iColCount; i++)
                {
                    if (!Convert.IsDBNull(dr[i]))
                    {
                        writer.Write(dr[i].ToString());
                    }
                    if (i < iColCount - 1)
                    {
                        writer.Write(",");
                    }
                }
                // Every row ends with the writer's NewLine, including the last row.
                writer.Write(writer.NewLine);
            }
            writer.Close();
        }

        /// <summary>
        /// Builds an .xls (HSSF) workbook with one sheet. Row 0 holds the column names, and table
        /// row r goes to sheet row r + 1. Unlike the CSV export, every column is written, including
        /// the first two.
        /// </summary>
        public void excelFileSave(string xlsFileName, System.Data.DataTable table)
        {
            var workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
            var sheet = workbook.CreateSheet();
            var header = sheet.CreateRow(0);

            for (int i = 0; i < table.Columns.Count; i++)
            {
                header.CreateCell(i).SetCellValue(table.Columns[i].ColumnName);
            }

            for (int r = 0; r < table.Rows.Count; r++)
            {
                var sheetRow = sheet.CreateRow(r + 1);
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    object value = table.Rows[r][i];
                    // Only boxed double and int become numeric cells. Any other non-null type,
                    // such as float, decimal or string, is stored as its ToString text. A DBNull
                    // value creates no cell at all, so that sheet cell stays blank.
                    if (value is double || value is int)
                    {
                        sheetRow.CreateCell(i).SetCellValue(Convert.ToDouble(value));
                    }
                    else if (!Convert.IsDBNull(value))
                    {
                        sheetRow.CreateCell(i).SetCellValue(value.ToString());
                    }
                }
            }

            // FileMode.Create replaces an existing file of the same name. The stream is disposed
            // after the workbook writes to it.
            using (var stream = new FileStream(xlsFileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }

        /// <summary>
        /// Releases a COM object's runtime-callable wrapper and forces a garbage collection in
        /// every case. A failure during release is shown to the user in a message box instead of
        /// being rethrown.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                MessageBox.Show("Exception Occured while releasing object " + ex.ToString());
            }
            finally
            {
                GC.Collect();
            }
        }
        /// <summary>
        /// Joins the items with a colon, so {"A", "B", "C"} becomes "A:B:C".
        /// </summary>
        private static string ConverStringArrayToStringJoin(string[] array)
        {
            return string.Join(":", array);
        }

        /// <summary>
        /// Turns every row into a point entity, a symbol insert and up to five text labels, then
        /// saves the drawing in AutoCAD R12 DXF format. The table must have the columns "X
        /// (Easting)", "Y (Northing)", "Z (Elevation)", "code", "Point" and "Locus". Otherwise the
        /// indexer throws for the first row that reads a missing column.
        /// </summary>
        public void DXFFileSave(string dxfFileName, DataTable table)
        {
            DxfDocument doc = new DxfDocument();
            Text txt;
            // One text style is shared by every label in the drawing.
            TextStyle textStyle = new TextStyle("Standard", "Standard");

            Insert insert;

            foreach (DataRow row in table.Rows)
            {
                double x;
                double y;
                double z;

                // TryParse uses the current culture. If a value does not parse, the out value is
                // 0, so that coordinate is placed at 0 and no error is raised.
                double.TryParse( row["X (Easting)"].ToString(), out x);
                double.TryParse( row["Y (Northing)"].ToString(), out y);
                double.TryParse( row["Z (Elevation)"].ToString(), out z);


                var center = new Vector3d(x, y, z);

                    // A bare point marks the exact survey position on a layer that starts hidden.
                    var point = new netDxf.Entities.Point(center);
                    point.Layer = new Layer("TS Points");
                    point.Layer.IsVisible = false;
                    point.Layer.Color.Index = 104;
                    doc.AddEntity(point);


                string code = row["code"].ToString(); //DO NOT MAKE THESE CASE INSENSITIVE.
                char[] delimit = "0123456789".ToCharArray();
                // Strips only trailing digits, so "BND12" becomes "BND" and "PT3" becomes "PT". A
                // code made only of digits, such as "12", becomes the empty string and falls to
                // the default case. The full code, with its number, is still used later for the
                // code label.
                string code_trim = code.TrimEnd(delimit);
                // The elevation label uses the raw cell text, not the parsed value, so it keeps
                // the original formatting.
                string label = row["Z (Elevation)"].ToString();
                switch (code_trim)
                {
                    case "BND":
                    case "BOT":
                    case "TOP":
                        // Every case passes size 10, so symbols span 0.1 units on each side of the
                        // point. The colour comes from code_dict, which also goes into the block
                        // name: BND, BOT and TOP get three differently coloured diamond blocks.
                        insert = new Insert(Crossed_Diamond(10, code_dict[code_trim]), center);
                        insert.Layer = new Layer("$BND");
                        insert.Layer.Color.Index = 1;
                        // Elevation labels sit 0.2 below the point, top-centred and 0.1 high, on a
                        // per-group layer that starts hidden.
                        txt = new Text(label, new Vector3d(x, y - 0.2f, z), 0.1f, textStyle);
                        txt.Layer = new Layer("_BND_Elevations");
                        txt.Layer.Color.Index = 1;
                        txt.Layer.IsVisible = false;
                        txt.Alignment = TextAlignment.TopCenter;
                        doc.AddEntity(txt);
                        break;

                    case "FLR":
                        // FLR uses the same block as WL and WBOT, because all three have colour 3
                        // and so build the same block name.
                        insert = new Insert(Crossed_Box(10, code_dict[code_trim]), center);
                        insert.Layer = new Layer("$FLR");
                        insert.Layer.Color.Index = 3;
                         txt = new Text(label, new Vector3d(x, y - 0.2f, z), 0.1f, textStyle);
                        txt.Layer = new Layer("_FLR_Elevations");
                        txt.Layer.Color.Index = 3;
                        txt.Layer.IsVisible = false;
                        txt.Alignment = TextAlignment.TopCenter;
                        doc.AddEntity(txt);
                        break;

                    case "PT":
                    case "PTBOT":
                    case "PTTOP":
                        // PT, PTBOT and PTTOP all share the crossed-triangle symbol and the $PT
                        // layer.
                        insert = new Insert(Crossed_Triangle(10, code_dict[code_trim]), center);
                        insert.Layer = new Layer("$PT");
                        insert.Layer.Color.Index = 6;
                        txt = new Text(label, new Vector3d(x, y - 0.2f, z), 0.1f, textStyle);
                        txt.Layer = new Layer("_PT_Elevations");
                        txt.Layer.Color.Index = 6;
                        txt.Layer.IsVisible = false;
                        txt.Alignment = TextAlignment.TopCenter;
                        doc.AddEntity(txt);
                        break;

                    case "AR":
                    case "FL":
                    case "LB":
                    case "VS":
                        // AR, FL, LB and VS share one layer, but each has its own colour, so each
                        // gets its own cross block.
                        insert = new Insert(Cross(10, code_dict[code_trim]), center);
                        insert.Layer = new Layer("$AR_VS_LB_FL");
                        insert.Layer.Color.Index = 2;
                        txt = new Text(label, new Vector3d(x, y - 0.2f, z), 0.1f, textStyle);
                        txt.Layer = new Layer("_AR_VS_Elevations");
                        txt.Layer.Color.Index = 2;
                        txt.Layer.IsVisible = false;
                        txt.Alignment = TextAlignment.TopCenter;
                        doc.AddEntity(txt);
                        break;

                    case "WL":
                    case "WBOT":
                    case "WTOP":
                        // Wall codes reuse the crossed-box symbol on the $WALL layer. WTOP has
                        // colour 60, so it gets its own block and a label colour that differs from
                        // its layer colour 3.
                        insert = new Insert(Crossed_Box(10, code_dict[code_trim]), center);
                        insert.Layer = new Layer("$WALL");
                        insert.Layer.Color.Index = 3;
                        txt = new Text(label, new Vector3d(x, y - 0.2f, z), 0.1f, textStyle);
                        txt.Layer = new Layer("_WALL_Elevations");
                        txt.Layer.Color.Index = 3;
                        txt.Layer.IsVisible = false;
                        txt.Alignment = TextAlignment.TopCenter;
                        doc.AddEntity(txt);
                        break;

                    case "SCT":
                        // SCT alone uses the three-plane box symbol.
                        insert = new Insert(Crossed_Box_with_Z(10, code_dict[code_trim]), center);
                        insert.Layer = new Layer("$SCT");
                        insert.Layer.Color.Index = 241;
                        txt = new Text(label, new Vector3d(x, y - 0.2f, z), 0.1f, textStyle);
                        txt.Layer = new Layer("_SCT_Elevations");
                        txt.Layer.Color.Index = 241;
                        txt.Layer.IsVisible = false;
                        txt.Alignment = TextAlignment.TopCenter;
                        doc.AddEntity(txt);
                        break;
                    case "MSC":
                        insert = new Insert(Diagonal_Cross(10, code_dict[code_trim]), center);
                        insert.Layer = new Layer("$MSC");
                        insert.Layer.Color.Index = 140;
                        txt = new Text(label, new Vector3d(x, y - 0.2f, z), 0.1f, textStyle);
                        txt.Layer = new Layer("_MSC_Elevations");
                        txt.Layer.Color.Index = 140;
                        txt.Layer.IsVisible = false;
                        txt.Alignment = TextAlignment.TopCenter;
                        doc.AddEntity(txt);
                        break;

                    default:
                        // An unrecognised code gets a circled point in colour 7, on a layer named
                        // for unknown codes. Its symbol is not looked up in code_dict, so no
                        // lookup can throw here.
                        insert = new Insert(Circled_Point(10, 7), center);
                        insert.Layer = new Layer("$UNKNOWN CODE");
                        insert.Layer.Color.Index = 7;
                        txt = new Text(label, new Vector3d(x, y - 0.2f, z), 0.1f, textStyle);
                        txt.Layer = new Layer("_UNK_Elevations");
                        txt.Layer.Color.Index = 7;
                        txt.Layer.IsVisible = false;
                        txt.Alignment = TextAlignment.TopCenter;
                        doc.AddEntity(txt);
                        break;
                }
                // Every switch branch assigns insert, so the symbol layer is always visible
                // whatever the code was.
                insert.Layer.IsVisible = true;
                doc.AddEntity(insert);

                //####################################################
                //#CODES TEXT
                //###################################################
                txt = new Text(code, new Vector3d(x + 0.3f, y, z), 0.1f, textStyle);
                txt.Layer = new Layer("CODES");
                // A known code gives its label the colour from code_dict, which can differ from
                // the layer colour: WTOP text is 60 while $WALL is 3. An unknown code takes the
                // symbol layer colour, which is 7.
                if( code_dict.ContainsKey(code_trim)){ txt.Color.Index = code_dict[code_trim]; }
                            else{ txt.Color.Index = insert.Layer.Color.Index ; }
                txt.Layer.IsVisible = true;
                txt.Alignment = TextAlignment.MiddleLeft;
                doc.AddEntity(txt);

                //####################################################
                //#Point numbers TEXT
                //###################################################
                string label_pt_number = row["Point"].ToString();
                // The point number sits 0.2 above the point, bottom-centred, so it does not
                // overlap the elevation label below.
                txt = new Text(label_pt_number, new Vector3d(x, y + 0.2f, z), 0.1f, textStyle);
                txt.Layer = new Layer("Point Numbers");
                txt.Layer.Color.Index = 104;
                txt.Layer.IsVisible = true;
                txt.Alignment = TextAlignment.BottomCenter;
                doc.AddEntity(txt);


                //####################################################
                //#X.Y.Z TEXT
                //###################################################
                string label_txt = "(" + row["X (Easting)"].ToString() + ", " + row["Y (Northing)"].ToString() + ", " + row["Z (Elevation)"].ToString() + ")";
                // Shares the elevation label's position and alignment. Both layers start hidden,
                // so they only overlap if a user turns both on.
                txt = new Text(label_txt, new Vector3d(x, y - 0.2f, z), 0.1f, textStyle);
                txt.Layer = new Layer("Text Coords");
                txt.Layer.Color.Index = 104;
                txt.Layer.IsVisible = false;
                txt.Alignment = TextAlignment.TopCenter;
                doc.AddEntity(txt);

                //####################################################
                //#Locus TEXT
                //###################################################
                string label_locus = row["Locus"].ToString();
                // The locus label is right-aligned 0.3 to the left of the point, mirroring the
                // code label on the right.
                txt = new Text(label_locus, new Vector3d(x - 0.3f, y , z), 0.1f, textStyle);
                txt.Layer = new Layer("Locus");
                txt.Layer.Color.Index = 7;
                txt.Layer.IsVisible = false;
                txt.Alignment = TextAlignment.MiddleRight;
                doc.AddEntity(txt);


            }

            // The file is written only after all rows are processed, so an exception on any row
            // leaves no file written by this call.
            doc.Save(dxfFileName, netDxf.Header.DxfVersion.AutoCad12);
        }

        /// <summary>
        /// Builds a plus sign of two lines through the origin. Size 10 gives arms that reach 0.1 in
        /// each direction. The block name encodes size and colour, for example "Cross_10_2".
        /// </summary>
        private Block Cross(int size, short color)
        {
            var block = new Block("Cross_" + size.ToString() + "_" + color.ToString());

            float center = 0;
            float depth = 0;
            float mSize = 0.01f;


            mSize *= size;


            Line line = new Line(new Vector3d(center, mSize, depth), new Vector3d(center, -mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(-mSize, center, depth), new Vector3d(mSize, center, depth));
            line.Color.Index = color;
            block.Entities.Add(line);


            return block;
        }

        /// <summary>
        /// Draws the same plus sign, then a diamond through its four tips at (0, m), (m, 0), (0,
        /// -m) and (-m, 0), where m = 0.01 × size. All six lines have the given colour.
        /// </summary>
        private Block Crossed_Diamond(int size, short color)
        {

            var block = new Block("Crossed_Diamond_" + size.ToString() + "_" + color.ToString());

            float center = 0;
            float depth = 0;
            float mSize = 0.01f;
            mSize *= size;


            Line line = new Line(new Vector3d(center, mSize, depth), new Vector3d(center, -mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(-mSize, center, depth), new Vector3d(mSize, center, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(center, mSize, depth), new Vector3d(mSize, center, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, center, depth), new Vector3d(center, -mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(center, -mSize, depth), new Vector3d(-mSize, center, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(-mSize, center, depth), new Vector3d(center, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            return block;
        }

        /// <summary>
        /// Draws an X from corner to corner of the square from -m to m. With size 10, the lines run
        /// from (-0.1, -0.1) to (0.1, 0.1) and from (0.1, -0.1) to (-0.1, 0.1).
        /// </summary>
        private Block Diagonal_Cross(int size, short color)
        {

            var block = new Block("Diagonal_Cross_" + size.ToString() + "_" + color.ToString());

            float depth = 0;
            float mSize = 0.01f;

            mSize *= size;


            Line line = new Line(new Vector3d(-mSize, -mSize, depth), new Vector3d(mSize, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, -mSize, depth), new Vector3d(-mSize, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);


            return block;
        }

        /// <summary>
        /// Draws the diagonal X of Diagonal_Cross and then the four sides of the same square, so it
        /// looks like a box crossed corner to corner.
        /// </summary>
        private Block Crossed_Box(int size, short color)
        {

            var block = new Block("Crossed_Box_" + size.ToString() + "_" + color.ToString());

            float depth = 0;
            float mSize = 0.01f;

            mSize *= size;


            Line line = new Line(new Vector3d(-mSize, -mSize, depth), new Vector3d(mSize, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, -mSize, depth), new Vector3d(-mSize, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(-mSize, -mSize, depth), new Vector3d(-mSize, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(-mSize, mSize, depth), new Vector3d(mSize, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, mSize, depth), new Vector3d(mSize, -mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, -mSize, depth), new Vector3d(-mSize, -mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);







            return block;
        }

        /// <summary>
        /// Draws a circle of radius 0.01 × size, which is 0.1 for size 10, around a point entity at
        /// the origin, both in the given colour.
        /// </summary>
        private Block Circled_Point(int size, short color)
        {

            var block = new Block("Circled_Point_" + size.ToString() + "_" + color.ToString());

            float radius = 0.01f;

            float center = 0;
            radius *= size;


            Circle circle = new Circle(new Vector3d(center, center, center), radius);
            circle.Color.Index = color;
            block.Entities.Add(circle);



            Point point = new Point(new Vector3d(center, center, center));
            point.Color.Index = color;
            block.Entities.Add(point);


            return block;
        }

        /// <summary>
        /// sin_theta is computed from 0.01 before the scaling, so both values scale by size. For
        /// size 10, mSize is 0.1 and sin_theta is about 0.0707. This gives vertices at (0, 0.1),
        /// (0.0707, -0.0707) and (-0.0707, -0.0707), all 0.1 from the origin. The first three lines
        /// are spokes from the origin to each vertex, and the last three are the triangle's sides.
        /// </summary>
        private Block Crossed_Triangle(int size, short color)
        {

            var block = new Block("Crossed_Triangle_" + size.ToString() + "_" + color.ToString());

            float mSize = 0.01f;

            float sin_theta = mSize / (float)Math.Sqrt(2);
            float center = 0;
            float depth = 0;

            mSize *= size;
            sin_theta *= size;
            
            Line line = new Line(new Vector3d(center, center, depth), new Vector3d(center, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(center, center, depth), new Vector3d(sin_theta, -sin_theta, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(center, center, depth), new Vector3d(-sin_theta, -sin_theta, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(center, mSize, depth), new Vector3d(sin_theta, -sin_theta, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(sin_theta, -sin_theta, depth), new Vector3d(-sin_theta, -sin_theta, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(-sin_theta, -sin_theta, depth), new Vector3d(center, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            

            return block;
        }
        /// <summary>
        /// Draws a crossed box in each of the three coordinate planes, all centred on the origin.
        /// The XY square uses the given colour, the XZ square uses colour 3 and the YZ square uses
        /// colour 5. Here depth (0) is used as whichever coordinate is fixed for the plane being
        /// drawn.
        /// </summary>
        private Block Crossed_Box_with_Z(int size, short color)
        {

            var block = new Block("Crossed_Box_with_Z_" + size.ToString() + "_" + color.ToString());

            float depth = 0;
            float mSize = 0.01f;

            mSize *= size;


            Line line = new Line(new Vector3d(-mSize, -mSize, depth), new Vector3d(mSize, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, -mSize, depth), new Vector3d(-mSize, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            // In this line and the next, the zero goes in the Y position, so these diagonals lie
            // in the XZ plane.
            line = new Line(new Vector3d(-mSize, depth, -mSize), new Vector3d(mSize, depth, mSize));
            line.Color.Index = 3;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, depth, -mSize), new Vector3d(-mSize, depth, mSize));
            line.Color.Index = 3;
            block.Entities.Add(line);


            // The zero now goes in the X position, so these diagonals lie in the YZ plane.
            line = new Line(new Vector3d(depth, -mSize, -mSize), new Vector3d(depth, mSize, mSize));
            line.Color.Index = 5;
            block.Entities.Add(line);

            line = new Line(new Vector3d(depth, mSize, -mSize), new Vector3d(depth, -mSize, mSize));
            line.Color.Index = 5;
            block.Entities.Add(line);




            // This and the following groups add the square outlines in the same order: XY, then
            // XZ, then YZ.
            line = new Line(new Vector3d(-mSize, -mSize, depth), new Vector3d(-mSize, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(-mSize, mSize, depth), new Vector3d(mSize, mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, mSize, depth), new Vector3d(mSize, -mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, -mSize, depth), new Vector3d(-mSize, -mSize, depth));
            line.Color.Index = color;
            block.Entities.Add(line);


            line = new Line(new Vector3d(-mSize, depth, -mSize), new Vector3d(-mSize, depth, mSize));
            line.Color.Index = 3;
            block.Entities.Add(line);

            line = new Line(new Vector3d(-mSize, depth, mSize), new Vector3d(mSize, depth, mSize));
            line.Color.Index = 3;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, depth, mSize), new Vector3d(mSize, depth, -mSize));
            line.Color.Index = 3;
            block.Entities.Add(line);

            line = new Line(new Vector3d(mSize, depth, -mSize), new Vector3d(-mSize, depth, -mSize));
            line.Color.Index = 3;
            block.Entities.Add(line);


            line = new Line(new Vector3d(depth, -mSize, -mSize), new Vector3d(depth, -mSize, mSize));
            line.Color.Index = 5;
            block.Entities.Add(line);

            line = new Line(new Vector3d(depth, -mSize, mSize), new Vector3d(depth, mSize, mSize));
            line.Color.Index = 5;
            block.Entities.Add(line);

            line = new Line(new Vector3d(depth, mSize, mSize), new Vector3d(depth, mSize, -mSize));
            line.Color.Index = 5;
            block.Entities.Add(line);

            line = new Line(new Vector3d(depth, mSize, -mSize), new Vector3d(depth, -mSize, -mSize));
            line.Color.Index = 5;
            block.Entities.Add(line);






            return block;
        }
        }
}
