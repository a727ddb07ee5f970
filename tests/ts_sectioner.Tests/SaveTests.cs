/*
 * Exercises the three ways FileFormatter writes out the points of FileFormatterTests.Csv: the edit
 * screen's CSV save, its DXF save, and convertToXLS. The edit-screen tests go through Edit, which
 * sets the locus and point settings and hands the answers to Helpers.Answering, so the first
 * answer acts on the EditScreen window. Each output file is found next to its input by changing
 * the extension. DXF output is read with Helpers.DxfRecords, which keeps only the first value of
 * each group code in a record.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using Xunit;

namespace ts_sectioner.Tests
{
    public class SaveTests
    {
        // opens the file in the edit screen as the main window does, and answers the edit screen
        private static List<string> Edit(string path, params System.Action<Form>[] answers)
        {
            Helpers.Setting("any_locus_name", "true");
            Helpers.Setting("string_points", "true");
            return Helpers.Answering(() => new FileFormatter().editThenConvert(path), answers);
        }

        [Fact]
        public void EditScreenSavesTheEditedRowsThatTheFilterShowsAsCsv()
        {
            // One filter expression per line, so the combo box should list two entries and index 0
            // is "Code <> 'XYZ'".
            string filters = Helpers.WriteFile("filters.txt", "Code <> 'XYZ'\nCode = 'PT'\n");
            Helpers.Setting("filter_defaults_file", filters);
            string path = Helpers.WriteFile("trench.txt", FileFormatterTests.Csv);

            var windows = Edit(path, form =>
            {
                var table = (DataTable)Helpers.Get<DataGridView>(form, "dataGridView1").DataSource;
                // Rows[1] is point 2, so its Details should come out as "edited" in the saved CSV.
                table.Rows[1]["Details"] = "edited";
                var filter = Helpers.Get<ComboBox>(form, "filterComboBox");
                Assert.Equal(2, filter.Items.Count);
                // A malformed expression: the click should bring up a message box and leave all
                // four rows visible.
                filter.Text = "Code = = 'PT'";
                Helpers.Click(form, "filterButton");      // reported, the rows stay as they were
                Assert.Equal(4, table.DefaultView.Count);
                // Index 0 hides point 4, whose code is XYZ, so only three rows reach the CSV.
                filter.SelectedIndex = 0;
                Helpers.Click(form, "saveCSVButton");
            });
            // Resets the setting so later tests do not pick up this temporary filter file.
            Helpers.Setting("filter_defaults_file", "user");

            Assert.Equal(new[] { "EditScreen", "MessageBoxForm", "MessageBoxForm" }, windows);
            Assert.Equal(new[]
            {
                "1,1000.125,2000.25,50.1,BND12,north wall",
                "2,1001.5,2000.25,50.3,FLR,edited",
                "3,1002,2001,49.9,PT3,",
            }, File.ReadAllLines(Path.ChangeExtension(path, ".csv")));
        }

        [Fact]
        public void EditScreenSavesAPlanDxfWithASymbolAndLayerPerCode()
        {
            string path = Helpers.WriteFile("trench.csv", FileFormatterTests.Csv);
            Edit(path, form => Helpers.Click(form, "saveDXFButton"));

            var records = Helpers.DxfRecords(Path.ChangeExtension(path, ".dxf"));
            // In DXF, group code 8 is the layer and group code 2 is the block name, so each entry
            // reads "layer block" for one inserted symbol, in file order.
            var inserts = records.Where(r => r[0] == "INSERT").Select(r => r[8] + " " + r[2]);
            Assert.Equal(new[]
            {
                "$BND Crossed_Diamond_10_1",        // BND12 takes the BND symbol
                "$FLR Crossed_Box_10_3",
                "$PT Crossed_Triangle_10_4",
                "$UNKNOWN CODE Circled_Point_10_7",
            }, inserts);
            // Empty TEXT records are skipped and the rest are grouped by layer, keeping file order
            // within each layer.
            var texts = records.Where(r => r[0] == "TEXT" && r[1] != "").ToLookup(r => r[8], r => r[1]);
            Assert.Equal(new[] { "BND12", "FLR", "PT3", "XYZ" }, texts["CODES"]);
            Assert.Equal(new[] { "1", "2", "3", "4" }, texts["Point Numbers"]);
            Assert.Equal("(1000.125, 2000.25, 50.1)", texts["Text Coords"].First());
            Assert.Equal("trench", texts["Locus"].First());
            // The symbol's block definition must be written too, not only the inserts that use it.
            Assert.Contains(records, r => r[0] == "BLOCK" && r[2] == "Crossed_Diamond_10_1");

            // grid coordinates keep their centimetres
            string grid = Helpers.WriteFile("grid.csv", "1,654321.37,1234567.89,50.1,BND\n");
            // A large easting and northing check that two-decimal precision survives. Groups 10
            // and 20 are the POINT's X and Y.
            Edit(grid, form => Helpers.Click(form, "saveDXFButton"));
            var point = Helpers.DxfRecords(Path.ChangeExtension(grid, ".dxf")).Single(r => r[0] == "POINT");
            Assert.Equal(654321.37, double.Parse(point[10]), 3);
            Assert.Equal(1234567.89, double.Parse(point[20]), 3);
        }

        [Fact]
        public void ConvertToXlsWritesASheetOfThePoints()
        {
            Helpers.Setting("any_locus_name", "true");
            Helpers.Setting("string_points", "true");
            string path = Helpers.WriteFile("trench.csv", FileFormatterTests.Csv);

            // Called directly, without the edit screen, which is why the settings are set by hand
            // above.
            new FileFormatter().convertToXLS(path);

            using (var stream = File.OpenRead(Path.ChangeExtension(path, ".xls")))
            {
                var sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                Assert.Equal(new[] { "Locus", "Date", "Point", "X (Easting)", "Y (Northing)", "Z (Elevation)", "Code", "Details" },
                    sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
                // LastRowNum is zero-based, so 4 means one header row plus the four points.
                Assert.Equal(4, sheet.LastRowNum);
                var row = sheet.GetRow(1);
                Assert.Equal("trench", row.GetCell(0).StringCellValue);
                // Coordinates are stored as numeric cells, not text.
                Assert.Equal(1000.125, row.GetCell(3).NumericCellValue);
                Assert.Equal(50.1, row.GetCell(5).NumericCellValue);
                Assert.Equal("BND12", row.GetCell(6).StringCellValue);
                Assert.Equal("north wall", row.GetCell(7).StringCellValue);
            }
        }
    }
}
