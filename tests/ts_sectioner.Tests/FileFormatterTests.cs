/*
 * xUnit tests that read CSV, LandXML and JobXML text through FileFormatter into a DataTable. They
 * check the column values, the points left out, the locus taken from the file name or asked for,
 * and the messages shown for bad input. Configuration values are global, so tests that change
 * any_locus_name or string_points set them back. As the assertions show, Helpers.Answering runs an
 * action and yields the type names of the windows it opened, optionally filling one in through a
 * callback.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ts_sectioner.Tests
{
    public class FileFormatterTests
    {
        /// <summary>
        /// Columns are point, easting, northing, elevation, code and details; the third row has
        /// empty details.
        /// </summary>
        public const string Csv =
            "1,1000.125,2000.250,50.100,BND12,north wall\n" +
            "2,1001.500,2000.250,50.300,FLR,floor\n" +
            "3,1002.000,2001.000,49.900,PT3,\n" +
            "4,1000.500,2001.500,50.800,XYZ,odd code\n";

        /// <summary>
        /// Each CgPoint gives northing before easting, so 2000.500 is expected as Y.
        /// </summary>
        private const string LandXml =
            "<?xml version=\"1.0\"?>\n<LandXML>\n" +
            " <Application name=\"LandXML Export\" manufacturer=\"Leica Geosystems AG\">\n </Application>\n" +
            " <CgPoints>\n" +
            "  <CgPoint name=\"101\" oID=\"101\" role=\"measured\" timeStamp=\"2012-06-01T10:15:00\" code=\"BND\">2000.500 1000.250 50.125</CgPoint>\n" +
            "  <Feature code=\"pointCode\">\n   <Property label=\"Attribute1\" value=\"stone\"/>\n   <Property label=\"Attribute2\" value=\"wall\"/>\n  </Feature>\n" +
            "  <CgPoint name=\"C1\" oID=\"C1\" role=\"control\">2000.000 1000.000 50.000</CgPoint>\n" +
            " </CgPoints>\n</LandXML>\n";

        /// <summary>
        /// Point records hold the time stamps and are expected to match points by ID, since point
        /// 201 gets the 09:30 stamp of record 01.
        /// </summary>
        private const string JobXml =
            "<?xml version=\"1.0\"?>\n<JOBFile product=\"Trimble Digital Fieldbook\">\n" +
            "  <PointRecord ID=\"01\" TimeStamp=\"2012-07-02T09:30:00\">\n  </PointRecord>\n" +
            "  <PointRecord ID=\"02\" TimeStamp=\"2012-07-02T09:31:00\">\n  </PointRecord>\n" +
            "  <Point>\n    <ID>01</ID>\n    <Name>201</Name>\n    <Code>BND,north edge</Code>\n    <SurveyMethod>Direction</SurveyMethod>\n" +
            "    <Grid>\n      <North>2000.1234</North>\n      <East>1000.5678</East>\n      <Elevation>50.25</Elevation>\n    </Grid>\n  </Point>\n" +
            "  <Point>\n    <ID>02</ID>\n    <Name>202</Name>\n    <Code>FLR</Code>\n    <SurveyMethod>KeyedIn</SurveyMethod>\n" +
            "    <Grid>\n      <North>1</North>\n      <East>1</East>\n      <Elevation>1</Elevation>\n    </Grid>\n  </Point>\n" +
            "</JOBFile>\n";

        public static DataTable Read(string path)
        {
            var table = new DataTable();
            new FileFormatter().InputFileintoDataTable(path, table, true);
            return table;
        }

        private static string Stamp(string timeStamp)
        {
            // Formats with the machine's short date and time patterns, the same way the Date
            // column is expected to hold it, so the expected value follows the current culture.
            DateTime date = DateTime.Parse(timeStamp);
            return date.ToShortDateString() + " " + date.ToShortTimeString();
        }

        private static void AssertRow(DataRow row, string locus, string point, double x, double y, double z, string code, string details)
        {
            // Compared as object arrays, so types count: the coordinates must be doubles and, with
            // string_points on, the point must be a string.
            Assert.Equal(new object[] { locus, point, x, y, z, code, details },
                new[] { row["Locus"], row["Point"], row["X (Easting)"], row["Y (Northing)"], row["Z (Elevation)"], row["Code"], row["Details"] });
        }

        [Fact]
        public void CsvLandXmlAndJobXmlFilesAreReadIntoTheTable()
        {
            // With any_locus_name on, the file name without its extension is the locus, so
            // trench.csv gives "trench".
            Helpers.Setting("any_locus_name", "true");
            Helpers.Setting("string_points", "true");

            DataTable csv = Read(Helpers.WriteFile("trench.csv", Csv));
            Assert.Equal(4, csv.Rows.Count);
            AssertRow(csv.Rows[0], "trench", "1", 1000.125, 2000.25, 50.1, "BND12", "north wall");

            // control points are left out; the feature's attributes are the details
            DataTable xml = Read(Helpers.WriteFile("leica.xml", LandXml));
            Assert.Equal(1, xml.Rows.Count);
            // Each attribute value is followed by a space, hence the trailing space in "stone wall
            // ".
            AssertRow(xml.Rows[0], "leica", "101", 1000.25, 2000.5, 50.125, "BND", "stone wall ");
            Assert.Equal(Stamp("2012-06-01T10:15:00"), xml.Rows[0]["Date"]);

            // keyed-in points are left out; a second code is the details
            DataTable jxl = Read(Helpers.WriteFile("trimble.jxl", JobXml));
            Assert.Equal(1, jxl.Rows.Count);
            // Coordinates come back rounded to three decimals: 2000.1234 becomes 2000.123 and
            // 1000.5678 becomes 1000.568.
            AssertRow(jxl.Rows[0], "trimble", "201", 1000.568, 2000.123, 50.25, "BND", "north edge");
            Assert.Equal(Stamp("2012-07-02T09:30:00"), jxl.Rows[0]["Date"]);
        }

        // a LandXML point with no Z, time stamp, code or description
        [Fact]
        public void FieldsMissingFromALandXmlPointAreLeftEmpty()
        {
            Helpers.Setting("any_locus_name", "true");
            Helpers.Setting("string_points", "true");

            DataTable xml = Read(Helpers.WriteFile("leica.xml", LandXml.Substring(0, LandXml.IndexOf("  <CgPoint")) +
                "  <CgPoint name=\"102\" oID=\"102\" role=\"measured\">2001.000 1001.000</CgPoint>\n </CgPoints>\n</LandXML>\n"));
            DataRow point = xml.Rows[0];
            // Missing values are DBNull rather than zero or an empty string.
            Assert.Equal(new object[] { "102", 1001.0, 2001.0, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value },
                new[] { point["Point"], point["X (Easting)"], point["Y (Northing)"], point["Z (Elevation)"], point["Date"], point["Code"], point["Details"] });
        }

        [Fact]
        public void UnknownFileTypesAndMalformedLinesAreReported()
        {
            Helpers.Setting("string_points", "true");
            // An unknown extension shows one message box and then throws.
            var windows = Helpers.Answering(() =>
                Assert.Throws<InvalidOperationException>(() => Read(Helpers.WriteFile("points.dat", Csv))));
            Assert.Equal(new[] { "MessageBoxForm" }, windows);

            DataTable table = null;
            // A line with too few fields gives one message, but the four good lines are still
            // read.
            windows = Helpers.Answering(() => table = Read(Helpers.WriteFile("short.csv", "1,2,3\n" + Csv)));
            Assert.Equal(new[] { "MessageBoxForm" }, windows);
            Assert.Equal(4, table.Rows.Count);
        }

        [Fact]
        public void PointNamesThatAreNotNumbersAreLeftOutUnlessStringPointsIsTrue()
        {
            Helpers.Setting("string_points", "false");
            DataTable table = Read(Helpers.WriteFile("trench.csv", "A1,1,2,3,BND\n7,4,5,6,FLR\n"));
            // This is put back before the assertions, so a failing assert does not leave
            // string_points off for other tests.
            Helpers.Setting("string_points", "true");

            Assert.Equal(1, table.Rows.Count);
            Assert.Equal(7, table.Rows[0]["Point"]);
        }

        [Fact]
        public void LocusComesFromTheFileNameOrIsAskedFor()
        {
            Helpers.Setting("any_locus_name", "false");
            try
            {
                // A two-digit year gains the 20 prefix, and a leading M_ does not stop the match:
                // M_2013HWL002 gives 2013/H/WL002.
                Assert.Equal("2012/Q/001", Read(Helpers.WriteFile("12Q001.csv", Csv)).Rows[0]["Locus"]);
                Assert.Equal("2013/H/WL002", Read(Helpers.WriteFile("M_2013HWL002.csv", Csv)).Rows[0]["Locus"]);

                // a file not named after a locus: the locus is asked for, and the file may be renamed after it
                string path = Helpers.WriteFile("trench.csv", Csv);
                string renamed = null;
                // The callback types a locus and ticks the rename box before OK; the call returns
                // the new path, named after the locus without slashes, so 2012/Q/005 gives
                // 2012Q005.csv.
                var windows = Helpers.Answering(() => renamed = new FileFormatter().InputFileintoDataTable(path, new DataTable(), true),
                    form =>
                    {
                        Helpers.Get<TextBox>(form, "locusTextBox").Text = "2012/Q/005";
                        Helpers.Get<CheckBox>(form, "changeFilenameCheckBox").Checked = true;
                        Helpers.Click(form, "okButton");
                    });
                Assert.Equal(new[] { "GetLocusForm" }, windows);
                Assert.Equal(Path.Combine(Path.GetDirectoryName(path), "2012Q005.csv"), renamed);

                // cancelled: no locus, no table
                Helpers.Answering(() => Assert.Throws<InvalidOperationException>(() => Read(path)));
            }
            finally
            {
                // Restored even on failure, because other tests here read files not named after a
                // locus without setting it.
                Helpers.Setting("any_locus_name", "true");
            }
        }

        [Fact]
        public void LocusNamesTakeFourOrTwoDigitYearsAndTheWLPrefix()
        {
            string locus = "";
            // 12S014 gives 2012/S/014 and WL stays with the number, while the letter X or a
            // non-digit in the number is refused.
            Assert.True(FileFormatter.CheckLocusFileName("2012Q001", ref locus));
            Assert.Equal("2012/Q/001", locus);
            Assert.True(FileFormatter.CheckLocusFileName("12S014", ref locus));
            Assert.Equal("2012/S/014", locus);
            Assert.True(FileFormatter.CheckLocusFileName("2012KWL3", ref locus));
            Assert.Equal("2012/K/WL3", locus);
            Assert.False(FileFormatter.CheckLocusFileName("2012X001", ref locus));
            Assert.False(FileFormatter.CheckLocusFileName("2012Q00A", ref locus));
        }
    }
}
