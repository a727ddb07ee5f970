/*
 * Loads survey point files into a DataTable with fixed columns and passes it on for editing or for
 * saving as an .xls file beside the source. Each parser turns its format into string arrays laid
 * out as [0] point name, [1] easting, [2] northing, [3] elevation, [4] code, [5] details and, for
 * XML and JXL, [6] a date. InputFileintoDataTable picks a parser by extension, names the locus
 * from the file name or by asking the user, and fills the rows. The "string_points" and
 * "any_locus_name" settings set the Point column's type, which lines count as points and how
 * strictly the file name is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using System.Xml;
using System.Xml.XPath;

namespace ts_sectioner
{
    class FileFormatter
    {
        enum FileType { csv, xml, jxl, txt };

        /// <summary>
        /// Loads the file into a new table and passes it, with the path that may now carry a
        /// locus-based name, to an edit screen. An InvalidOperationException from the load, such as
        /// an empty parse or an empty answer at the locus prompt, is reported and nothing opens.
        /// </summary>
        public void editThenConvert(string path)
        {
            System.Data.DataTable newTable = new DataTable();
            
            try
            {
                path = InputFileintoDataTable(path, newTable, true);
            }
            catch (System.InvalidOperationException ex)
            {
                MessageBox.Show("Error: " + ex.Message);
                return;
            }

            EditScreen editForm = new EditScreen();

            editForm.SetData(newTable, path);
        }

        /// <summary>
        /// Writes the loaded table as an .xls file in the source folder, named after the returned
        /// path: a.csv becomes a.xls, or the locus name is used when the user chose to rename.
        /// </summary>
        public void convertToXLS(string path)
        {
            System.Data.DataTable newTable = new DataTable();
            string msg = "";

            SaveFileTypes st= new SaveFileTypes();

            try
            {
                path = InputFileintoDataTable(path, newTable, true);
            }
            catch (System.InvalidOperationException ex)
            {
                MessageBox.Show("Error: " + ex.Message);
                return;
            }

            string filename = Path.GetFileNameWithoutExtension(path);
            string path_only = Path.GetDirectoryName(path);
            string pathXLS = Path.Combine(path_only, filename + ".xls");

            st.excelFileSave(pathXLS, newTable);

            msg = "Created .xls file " + pathXLS + Environment.NewLine;
        }

        /// <summary>
        /// Returns the path the data should be saved under: the input path, or the same folder and
        /// extension with the locus as file name when the user asked for that. Columns are added
        /// only when New is set, so a later call with false can append another file's rows to a
        /// table that already has them.
        /// </summary>
        public string InputFileintoDataTable(string path, DataTable newTable, bool New)
        {
            //Reads the input file into the DataTable, adding the columns first when New is set

            string msg = "";


            List<string[]> parsedData = null;

            FileType filetype;

            // Extensions match only in all-lower or all-upper case, so ".Csv" falls to the default
            // branch; .txt files are read with the comma parser as well.
            switch (Path.GetExtension(path))
            {
                case ".csv":
                case ".CSV":
                    parsedData = parseCSV(path);
                    filetype = FileType.csv;
                    break;
                case ".txt":
                case ".TXT":
                    parsedData = parseCSV(path);
                    filetype = FileType.txt;
                    break;
                case ".xml":
                case ".XML":
                    parsedData = parseXML(path);
                    filetype = FileType.xml;
                    break;
                case ".jxl":
                case ".JXL":
                    parsedData = parseJXL(path);
                    filetype = FileType.jxl;
                    break;
                default:
                    MessageBox.Show("Unknown File Type, not csv, xml or jxl");
                    throw new InvalidOperationException(msg);
            }

            // A parser that failed has already shown its own message and returns whatever it read;
            // a file with no rows at all stops the load here.
            if (parsedData.Count == 0)
            {
                    msg = "Error reading " + path + Environment.NewLine;
                    
                    throw new InvalidOperationException(msg);
            }

            //
            //  Add columns to table
            //
            if (New)
            {
                newTable.Columns.Add("Locus");
                newTable.Columns.Add("Date");
                // With string_points "true", the Point column keeps names such as "P12" as text.
                // Otherwise it is typed int, and rows with non-numeric names are filtered out
                // below.
                if (ConfigurationClass.GetCustomSectionString("string_points").Equals("true"))
                {
                    newTable.Columns.Add("Point");
                }
                else
                {
                    newTable.Columns.Add("Point", typeof(int));
                }
                // The coordinate columns are typed double, so the parsers' strings are converted
                // when they are assigned to the row.
                newTable.Columns.Add("X (Easting)", typeof(double));
                newTable.Columns.Add("Y (Northing)", typeof(double));
                newTable.Columns.Add("Z (Elevation)", typeof(double));
                newTable.Columns.Add("Code");
                newTable.Columns.Add("Details");
            }

            //
            //  Get Date from File, Get Locus from File Name(Name might need to change)
            //
            bool change_filename = false;
            // The flag starts false and is set to true only when the user asks for a rename at the
            // locus prompt.
            string locus = GetLocusFromFileName(Path.GetFileName(path), ref change_filename);
            //  get create time and date
            DateTime date = File.GetCreationTime(path);

            int line_num = 0;

            //
            //  Enter contents into new columns
            //
            DataRow newRow;
            foreach (string[] row in parsedData)
            {
                line_num++;
                // This setting is read from the configuration file again for every row. When it is
                // not "true", rows whose first field is not numeric, such as a CSV header, are
                // skipped without a message.
                if (ConfigurationClass.GetCustomSectionString("string_points").Equals("true") || IsNumeric(row[0]))
                {
                    newRow = newTable.NewRow();
                    // XML and JXL rows are always seven-element arrays, so only CSV or TXT lines
                    // with fewer than four fields are reported. Such a line is shown and skipped,
                    // and the rest of the file still loads.
                    if (row.Count() < 4 || (row.Count() < 5 && (filetype == FileType.jxl || filetype == FileType.xml)))
                    {
                         MessageBox.Show("Malformed TS Record at line: " + line_num + " In file: " + Path.GetFileName(path));
                    }
                    else
                    {
                        newRow["Point"] = row[0];                                                                   //echo point number, could be either string or int
                        newRow["Locus"] = locus;                                                                    //echo locus
                        // xml and jxl dates are stored in the array
                        if (filetype == FileType.xml || filetype == FileType.jxl)
                        {
                            newRow["Date"] = row[6];     // xml, jxl date from array
                        }
                        else
                        {
                            newRow["Date"] = date.ToShortDateString() + " " + date.ToShortTimeString();            // otherwise date from file
                        }
                        newRow["X (Easting)"] = row[1];                                                             //echo east, north, and heights
                        newRow["Y (Northing)"] = row[2];
                        // An XML point without a third coordinate leaves row[3] null, and it is
                        // stored as DBNull so the elevation stays empty.
                        newRow["Z (Elevation)"] = (object)row[3] ?? DBNull.Value;
                        if (row.Count() > 4)
                        {
                            newRow["Code"] = row[4];                                                //Echo Code and Details if necessary
                            if (row.Count() > 5)
                            {
                                newRow["Details"] = row[5];
                            }
                        }
                        newTable.Rows.Add(newRow);  
                    }

                }
            }

            // Only the returned path changes; the file on disk keeps its name.
            if (change_filename)
            {
                string name = locus + Path.GetExtension(path);
                return Path.Combine(Path.GetDirectoryName(path), name);
            }
            else
            {
                return path;
            }

        }

        /// <summary>
        /// Reads a Leica LandXML export with a forward-only reader. Each CgPoint whose role is
        /// measured and whose name equals its oID becomes a row, and a following Feature supplies
        /// that row's details. validfeature ties a Feature to the point just added and is cleared
        /// after one Feature or after any rejected point. Without the matching Application element
        /// an exception is raised at the end; it is caught below, so the caller still gets the rows
        /// after the message.
        /// </summary>
        public List<string[]> parseXML(string path)
        {
            List<string[]> tsdata = new List<string[]>();

            bool leica = false;
            bool validfeature = false;

            try
            {
                XmlTextReader r = new XmlTextReader(path);
                // With no resolver, external resources referenced by the document are not fetched
                // while it is read.
                r.XmlResolver = null;

                while (r.Read())
                {
                    if (r.IsStartElement())
                    {
                    
                        if (r.Name.Equals("Application"))
                        {
                            if (r.GetAttribute("name") == "LandXML Export" && r.GetAttribute("manufacturer") == "Leica Geosystems AG")
                            {
                                leica = true;
                            }
                        }

                        // TL series point element
                        if (r.Name.Equals("CgPoint"))
                        {
                            string[] row = new string[7];

                            if (r.HasAttributes)		                                              //  get the role attribute ignore unless measured
                            {
                                if (r.GetAttribute("role") != "measured")                         // not Measured
                                {
                                    //this is a control point ID, skip
                                    validfeature = false;
                                    // continue bypasses tsdata.Add, so these points produce no
                                    // row.
                                    continue;
                                }

                                if (r.GetAttribute("name") != r.GetAttribute("oID"))        // not for this point
                                {
                                    validfeature = false;
                                    continue;
                                }

                                while (r.MoveToNextAttribute())
                                {
                                    switch (r.Name)
                                    {
                                        case "name":
                                            row[0] = r.Value;
                                            break;
                                        case "timeStamp":
                                            DateTime ndt = DateTime.Parse(r.Value);
                                            row[6] = ndt.ToShortDateString() + " " + ndt.ToShortTimeString();   
                                            break;
                                        case "code":
                                            row[4] = r.Value;
                                            break;
                                        case "desc":
                                            row[5] = r.Value;
                                            break;
                                    }
                                }


                                r.MoveToElement();             // back to Point

                                // The element text is split on single spaces with northing first:
                                // "5000.1234 2000.5 100" gives row[1] "2000.500", row[2]
                                // "5000.123" and row[3] "100.000".
                                string[] coords = r.ReadElementString().Split(' ');                  //  coordinates with spaces to array values

                                double d;
                                d = Convert.ToDouble(coords[1]);
                                row[1] = d.ToString("0.000");

                                d = Convert.ToDouble(coords[0]);
                                row[2] = d.ToString("0.000");

                                if (coords.Count() > 2)
                                {
                                    d = Convert.ToDouble(coords[2]);                                // Z not always there
                                    row[3] = d.ToString("0.000");
                                }
                                validfeature = true;
                            }
                            else
                            {
                                validfeature = false;                                             // it is a control point slated for different processing
                                continue;
                            }
          
                            tsdata.Add(row);
                        }

                        if (r.Name.Equals("Feature") && validfeature )
                        {
                            string fvalue = "";

                            if (r.HasAttributes)
                            {

                                // For a pointCode feature, the reader walks the Property children
                                // in order and leaves the loop at the first element that is not a
                                // Property.
                                if (r.GetAttribute("code").Equals("pointCode"))
                                {
                                    r.ReadToDescendant("Property");            // move to property element below pointCode

                                    while (r.Name.Equals("Property"))                   //default: Attribute, Attribute1, Attribute2 ...
                                    {
                                        string plabel = r.GetAttribute("label");

                                        // TL point measured point, with one attribute
                                        if (plabel.Length > 9 && plabel.Substring(0, 9).Equals("Attribute"))
                                        {
                                            fvalue = fvalue + r.GetAttribute("value") + " ";               
                                        }

                                        r.ReadToNextSibling("Property");
                                    }
                                }
                            }

                            // Overwrites the details of the row added last, replacing any desc
                            // value; a Feature of any other code sets them to an empty string.
                            tsdata[tsdata.Count - 1][5] = fvalue;

                            validfeature = false;                                     //we've read this feature.  default back to invalid

                        }
                                      
                    }
                }

                if (leica == false)
                {
                    throw new Exception("XML file is not in Leica LandXML format");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return tsdata;

        }

        /// <summary>
        /// Splits every line on commas with no quote handling, so a quoted field that contains a
        /// comma becomes two fields and a blank line becomes a one-element array. On a read error
        /// the message is shown and the lines read so far are returned.
        /// </summary>
        public List<string[]> parseCSV(string path)
        {
                //open file into list<string> array
                List<string[]> temporary = new List<string[]>();

                try
                {
                    using (StreamReader reader = new StreamReader(path))
                    {

                        string item;

                        while ((item = reader.ReadLine()) != null)
                        {
                            String[] entry = item.Split(',');

                            temporary.Add(entry);
                        }
                    }
                }
                catch (Exception error)
                {
                    MessageBox.Show(error.Message);
                }
                return temporary;
        }

        /// <summary>
        /// With any_locus_name "true", the bare file name is the locus and change_filename is left
        /// as it was. Otherwise a leading "M_" is dropped and the name is parsed. When parsing
        /// fails the user is asked for the locus, and an empty answer throws
        /// InvalidOperationException, which the loading methods catch.
        /// </summary>
        private static string GetLocusFromFileName(string FileName, ref bool change_filename)
        {
            string locus = "2012/Q/001";
            bool locuscopy = true;

            string noextension = Path.GetFileNameWithoutExtension(FileName);

            if (ConfigurationClass.GetCustomSectionString("any_locus_name").Equals("true"))
            {
                return noextension;
            }

            if (noextension.Substring(0,2) == "M_")
            {
                noextension = noextension.Remove(0, 2);
            }

            // If the filename is properly formatted to the locus, return formatted filename.
            // If not, prompt the user for a locus and return that locus value.

            locuscopy = CheckLocusFileName(noextension, ref locus);

            // if check failed, use Locus extract GUI to get the locus
            if (locuscopy == false)
            {
                GetLocusForm locusForm = new GetLocusForm();

                locus = locusForm.GetLocus(FileName);

                if (locus == "")
                { 
                    string msg = "Unable to get locus from Filename " + FileName + Environment.NewLine;
                    throw new System.InvalidOperationException(msg);
                }

                // Only when the user ticks the option is the locus turned into a file name and the
                // rename flagged.
                if (locusForm.IsChangeFilenameChecked)
                {
                    locus = MakeFileNameFromLocus(locus);
                    change_filename = true;
                }
                else
                {
                    change_filename = false;
                }
            }

            return locus;
        }

        /// <summary>
        /// A null separator joins with nothing between the parts, so "1234/Q/56" becomes "1234Q56".
        /// </summary>
        private static string MakeFileNameFromLocus(string locus)
        {
            // regular locus from form XXXX/Q/YYY, locus from filename XXXXQYYY
            string[] splitName = locus.Split('/');

            return String.Join(null, splitName);
        }

        /// <summary>
        /// Parses names such as "1234Q56" into "1234/Q/56". The name must be a four-digit prefix,
        /// or two digits that get "20" in front, then one of Q, H, J, K, R, S, then an optional
        /// "WL", then an integer. Any failure, including a Substring past the end or an int.Parse
        /// error, is caught and returns false, leaving locus partly built.
        /// </summary>
        public static bool CheckLocusFileName(string fname , ref string locus)
        {
            bool b = true;

            int position = 0;

            try
            {
                locus = fname.Substring(position, 4);

                int year;

                // When the first four characters are not an integer, the first two must be digits,
                // or int.Parse throws.
                bool tryParse = int.TryParse(locus, out year);

                if(!tryParse) {
                    locus = fname.Substring(position, 2);
                    int.Parse(locus);
                    locus = "20" + locus;                     
                    position += 2; 
                }
                else {
                    position += 4;
                }
            
                locus = locus + "/";

                char letter = fname[position];

                char[] lseries = {'Q', 'H', 'J', 'K', 'R', 'S' };

                if (lseries.Contains(letter))
                {
                    locus = locus + letter + "/";
                    position++;
                }
                else
                {
                    b = false;
                }

                // cross section datafiles are prefixed with "WL"
                if (b && (String.Compare(fname.Substring(position,2), "WL") == 0))
                {
                    locus = locus + "WL";
                    position += 2;
                 }

                if (b)
                {
                    // The rest must parse as an int, so "1234Q5a" fails, but the digits keep their
                    // leading zeros in the locus.
                    string LNumber = fname.Substring(position);
                    int.Parse(LNumber);
                    locus = locus + LNumber;
                }
            }
            catch
            {
                //  locus name not well formed, we really don't need a specific locus format for working files
                b = false;
            }

            return b;
        }

        public static bool CheckLocusName(string lname)
        {
            return true;
        }

        private static string ConverStringArrayToStringJoin(string[] array)
        {
            return string.Join(":", array);
        }

        /// <summary>
        /// Numeric value types and Boolean count as numeric, and null or DateTime do not. Anything
        /// else is numeric only if its text parses as a double in the current culture: "12.5"
        /// passes and "Pt" does not.
        /// </summary>
        public static bool IsNumeric(object Expression)
        {

            if (Expression == null || Expression is DateTime)
                return false;

            if (Expression is Int16 || Expression is Int32 || Expression is Int64 || Expression is Decimal || Expression is Single || Expression is Boolean || Expression is Double)
                return true;

            try
            {
                if (Expression is string)
                    Double.Parse(Expression as string);
                else
                    Double.Parse(Expression.ToString());
                return true;
            }
            catch { } // just dismiss errors but return false
            return false;
        }

        /// <summary>
        /// Reads a Trimble JXL job in one forward pass. PointRecord elements fill pRecord, mapping
        /// each ID to its timestamp, and each Point looks up its own ID there, so a record must
        /// come before its point in the file. A missing or duplicate ID throws, and the catch below
        /// ends parsing with the rows read so far.
        /// </summary>
        public List<string[]> parseJXL(string path)
        {
            List<string[]> tsdata = new List<string[]>();
            Dictionary<string, string> pRecord = new Dictionary<string, string>();


            bool goodFile = false;

            try
            {
                XmlTextReader r = new XmlTextReader(path);
                r.XmlResolver = null;

                while (r.Read())
                {
                    if (r.IsStartElement())
                    {
                        if (r.Name.Equals("JOBFile"))
                        {
                            if (r.GetAttribute("product") == "Trimble Digital Fieldbook")
                            {
                                goodFile = true;
                            }
                        }

                        if (r.Name.Equals("PointRecord"))
                        {
                            pRecord.Add(r.GetAttribute("ID"), r.GetAttribute("TimeStamp"));
                        }

                        // TSJ series point element
                        if (r.Name.Equals("Point"))
                        {
                           // ID Value
                           // sure there's an XPath to get these all together, but just parsing in order
                           
                            string[] row = new string[7];
                            
                            // The child elements are read in the fixed order ID, Name, Code,
                            // SurveyMethod, Grid, because each ReadToNextSibling only moves
                            // forward.
                            r.ReadToDescendant("ID");

                            string edID = r.ReadElementString();                     //PointRecord with PointID result from IDvalue read

                            DateTime ndt = DateTime.Parse(pRecord[edID]);

                            row[6] = ndt.ToShortDateString() + " " + ndt.ToShortTimeString();   

                            r.ReadToNextSibling("Name");
                            row[0] = r.ReadElementString();

                            r.ReadToNextSibling("Code");

                            // could be multiple codes, first is code, extras separated by commas

                            string xstring = r.ReadElementString();
                            // Only the first two comma-separated parts are kept: "TREE,OAK,LARGE"
                            // gives code "TREE" and details "OAK".
                            string[] parts = xstring.Split(',');

                            row[4] = parts[0];

                            if (parts.Count() > 1)
                            {
                                row[5] = parts[1];
                            }

                            r.ReadToNextSibling("SurveyMethod");
                            string surveymethod = r.ReadElementString();
                           
                            //one problem just have to suffer removing keyedIn

                            if (surveymethod.Equals("KeyedIn")) 
                            {
                                // Keyed-in points are dropped before their coordinates are read,
                                // and the next Read goes on from inside this Point.
                                continue; 
                            }

                            r.ReadToNextSibling("Grid");

                            r.ReadToDescendant("North");

                            double d;

                            d = Convert.ToDouble(r.ReadElementString());
                            // The format keeps up to three decimals and drops trailing zeros, so
                            // 12.500 becomes "12.5".
                            row[2] = d.ToString("0.###");

                            r.ReadToNextSibling("East");

                            d = Convert.ToDouble(r.ReadElementString());
                            row[1] = d.ToString("0.###");

                            r.ReadToNextSibling("Elevation");

                            d = Convert.ToDouble(r.ReadElementString());
                            row[3] = d.ToString("0.###");

                            tsdata.Add(row);
                        }
                    }
                }

                if (goodFile == false)
                {
                    throw new Exception("JXL file is not in Trimble JXL format");
                }
            
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return tsdata;

        }

    }
}
