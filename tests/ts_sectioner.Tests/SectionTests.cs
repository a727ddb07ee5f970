/*
 * Checks Sections, which projects points onto a vertical plane and shows them in a SectionForm
 * whose grid holds the projected columns. Points reads a CSV through FileFormatterTests.Read under
 * chosen settings. Section builds a Sections object and captures the grid's table from the first
 * window it opens. Wall's {0} and {1} slots set the codes of points 1 to 3. This lets the same
 * data hold three, two or no PLANE points, covering both the three-point plane and the best-fit
 * fallback. AssertFacesTheWall checks the projection against the input geometry rather than
 * against fixed numbers.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ts_sectioner.Tests
{
    public class SectionTests
    {
        // a vertical wall through (100.5, 200.2) running along (0.6, 0.8); point 6 stands 0.5 m in front of it
        private const string Wall =
            "1,100.5,200.2,10.3,{0}\n" +
            "2,103.5,204.2,10.3,{0}\n" +
            "3,100.5,200.2,12.3,{1}\n" +
            "4,102.0,202.2,11.3,BND\n" +
            "5,101.7,201.8,10.8,FLR\n";
        /// <summary>
        /// Used only with three PLANE points, where it must land on the wall face along with the
        /// others.
        /// </summary>
        private const string InFront = "6,101.1,200.6,11.0,PT\n";

        /// <summary>
        /// string_points is set back to "true" right after reading, while the returned table keeps
        /// the column types chosen at read time.
        /// </summary>
        private static DataTable Points(string content, string stringPoints = "true")
        {
            Helpers.Setting("any_locus_name", "true");
            Helpers.Setting("string_points", stringPoints);
            DataTable points = FileFormatterTests.Read(Helpers.WriteFile("wall.csv", content));
            Helpers.Setting("string_points", "true");
            return points;
        }

        private static DataTable Grid(Form sectionForm)
        {
            return (DataTable)Helpers.Get<DataGridView>(sectionForm, "dataGridView1").DataSource;
        }

        /// <summary>
        /// The single answer runs on the SectionForm, the first window Sections opens. The form is
        /// then closed, but the captured table stays usable.
        /// </summary>
        private static DataTable Section(DataTable points, bool mirror, bool findRef)
        {
            DataTable section = null;
            Helpers.Answering(() => new Sections(points, mirror, findRef), form => section = Grid(form));
            return section;
        }

        /// <summary>
        /// Converting every cell to double lets values of any numeric type be compared the same
        /// way.
        /// </summary>
        private static double Value(DataRow row, string column)
        {
            return Convert.ToDouble(row[column]);
        }

        // up stays up, X runs along the wall in cm, and the section is flat
        private static void AssertFacesTheWall(DataTable section, int points)
        {
            // Every check is relative to the first row: a change in Z_min must equal the change in
            // Y_proj, the horizontal distance in X_plane and Y_plane must equal the change in
            // X_proj, and Z_proj must stay constant.
            DataRow first = section.Rows[0];
            // Only the first points rows are checked, so any rows appended after the data, such as
            // REF, are left out.
            foreach (DataRow row in section.Rows.Cast<DataRow>().Take(points))
            {
                double along = Math.Sqrt(Math.Pow(Value(row, "X_plane") - Value(first, "X_plane"), 2) + Math.Pow(Value(row, "Y_plane") - Value(first, "Y_plane"), 2));
                Assert.Equal(Value(row, "Z_min") - Value(first, "Z_min"), Value(row, "Y_proj") - Value(first, "Y_proj"), 2);
                Assert.Equal(along, Math.Abs(Value(row, "X_proj") - Value(first, "X_proj")), 2);
                Assert.Equal(Value(first, "Z_proj"), Value(row, "Z_proj"), 6);
            }
        }

        [Fact]
        public void EditScreenCutsASectionThroughThreePlanePoints()
        {
            DataTable section = null;
            // Both slots are PLANE, so points 1 to 3 define the plane and point 6 lies off it.
            string path = Helpers.WriteFile("wall.csv", string.Format(Wall + InFront, "PLANE", "PLANE"));
            var windows = Helpers.Answering(() => new FileFormatter().editThenConvert(path),
                form => Helpers.Click(form, "sectionButton"),
                form => section = Grid(form));

            Assert.Equal(new[] { "EditScreen", "SectionForm" }, windows);
            AssertFacesTheWall(section, 6);     // the point in front of the wall is projected onto it
        }

        [Fact]
        public void SectionThroughTheBestFitPlane()
        {
            // With BND and WL as codes, no point is PLANE, so the plane is fitted to all five
            // points.
            DataTable section = Section(Points(string.Format(Wall, "BND", "WL")), false, false);
            AssertFacesTheWall(section, 5);
        }

        [Fact]
        public void FewerThanThreePlanePointsFallBackToTheBestFit()
        {
            // Only points 1 and 2 are PLANE, which is too few to fix a plane.
            DataTable section = Section(Points(string.Format(Wall, "PLANE", "WL")), false, false);
            AssertFacesTheWall(section, 5);
        }

        [Fact]
        public void MirrorFlipsXProj()
        {
            DataTable points = Points(string.Format(Wall, "BND", "WL"));
            DataTable plain = Section(points, false, false);
            DataTable mirrored = Section(points, true, false);

            for (int i = 0; i < plain.Rows.Count; i++)
            {
                // Mirroring changes only the sign of X_proj; Y_proj matches to six decimals.
                Assert.Equal(-Value(plain.Rows[i], "X_proj"), Value(mirrored.Rows[i], "X_proj"), 6);
                Assert.Equal(Value(plain.Rows[i], "Y_proj"), Value(mirrored.Rows[i], "Y_proj"), 6);
            }
        }

        // with string_points "false" the edit table's Point column is an int column; the REF row keeps its name
        [Theory]
        [InlineData("true")]
        [InlineData("false")]
        public void RefPointStandsAtTheFarthestPointAtTheMiddleElevation(string stringPoints)
        {
            DataTable section = Section(Points(string.Format(Wall, "BND", "WL"), stringPoints), false, true);

            // The REF row is appended as the last row of the table.
            DataRow reference = section.Rows[section.Rows.Count - 1];
            // Point 2 at (103.5, 204.2) lies farthest along the wall from point 1. 11.3 is midway
            // between the lowest elevation, 10.3, and the highest, 12.3, which gives Ref(11.3).
            Assert.Equal(new object[] { "REF", "REF POINT", "Ref(11.3)", 103.5, 204.2, 11.3 },
                new[] { reference["Code"], reference["Locus"], reference["Point"], reference["X (Easting)"], reference["Y (Northing)"], reference["Z (Elevation)"] });
            Assert.Equal(130, Value(reference, "Z_min"), 6);
        }

        [Fact]
        public void SectionDxfHoldsBothViewsAndGraphPaperOnlyWithARefPoint()
        {
            DataTable points = Points(string.Format(Wall, "BND", "WL"));
            string withRef = Helpers.WriteFile("section.dxf", "");
            string withoutRef = Helpers.WriteFile("section.dxf", "");
            DataTable section = null;
            // Builds an answer that turns graph paper on and calls DXFSectionFileSave itself with
            // the grid's table, writing to the given file.
            Action<Form> save(string file) => form =>
            {
                section = Grid(form);
                Helpers.Get<CheckBox>(form, "GraphPaperCheckbox").Checked = true;
                ((SectionForm)form).DXFSectionFileSave(file, section);
            };

            Helpers.Answering(() => new Sections(points, false, true), save(withRef));
            var records = Helpers.DxfRecords(withRef);
            // Group 70 of a LAYER record holds its flags, and DXF uses 1 for a frozen layer.
            Assert.Contains(records, r => r[0] == "LAYER" && r[2] == "$ORIG" && r[70] == "1");
            Assert.Contains(records, r => r[0] == "BLOCK" && r[2] == "GraphPaper");
            DataRow reference = section.Rows[section.Rows.Count - 1];
            var graphPaper = records.Single(r => r[0] == "INSERT" && r[8] == "GraphPaper");
            // The graph paper block is inserted at the REF point's X_proj.
            Assert.Equal(Value(reference, "X_proj"), double.Parse(graphPaper[10]), 6);
            // the paper covers the section, which lies to the left of the REF point here
            var paper = records.SkipWhile(r => r[0] != "BLOCK" || r[2] != "GraphPaper").TakeWhile(r => r[0] != "ENDBLK")
                .Where(r => r[0] == "LINE").SelectMany(r => new[] { double.Parse(r[10]), double.Parse(r[11]) }).ToList();
            // Block lines are relative to the insert point, so each row's X_proj is measured from
            // the REF point before being checked against the lines' X extremes (groups 10 and 11).
            Assert.All(section.Rows.Cast<DataRow>(), row => Assert.InRange(Value(row, "X_proj") - Value(reference, "X_proj"), paper.Min(), paper.Max()));
            var pointTexts = records.Where(r => r[0] == "TEXT" && r[8] == "$PROJ_Points").ToList();
            Assert.Equal(section.Rows.Count, pointTexts.Count);
            // The last point label sits 0.7 above the REF row's Y_proj.
            Assert.Equal(Value(reference, "Y_proj") + 0.7, double.Parse(pointTexts.Last()[20]), 4);

            // Without a REF point, the save shows one message box and writes no GraphPaper block,
            // yet the projected points still go to the $PROJ layer.
            var windows = Helpers.Answering(() => new Sections(points, false, false), save(withoutRef));
            Assert.Equal(new[] { "SectionForm", "MessageBoxForm" }, windows);
            Assert.DoesNotContain(Helpers.DxfRecords(withoutRef), r => r[0] == "BLOCK" && r[2] == "GraphPaper");
            Assert.Contains(Helpers.DxfRecords(withoutRef), r => r[0] == "INSERT" && r[8] == "$PROJ");
        }
    }
}
