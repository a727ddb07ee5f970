/*
 * Builds a section view of surveyed points in its constructor. It copies the table, shifts every
 * point so the truncated minimum becomes the origin, and scales the result to centimetres. It can
 * add a reference row, then finds a plane and projects each point onto it. Finally it turns the
 * projected points by rotations derived from the plane's normal and shows them in a SectionForm.
 * The plane comes from the first three rows coded PLANE, or from the native best-fit routine when
 * there are fewer.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace ts_sectioner
{
    class Sections
    {
        /// <summary>
        /// Native routine that takes the point count, the packed coordinates with their byte
        /// stride, optional weights with their stride, and a four-element array for the plane
        /// coefficients.
        /// </summary>
        [DllImport("bestfit-clr.dll", EntryPoint = "getBestFitPlane")]
        public static extern bool getBestFitPlane(uint vcount, double[] points, uint vstride, double[] weights, uint wstride, double[] plane);

        public Sections(DataTable table, bool mirror_section, bool find_ref)
        {
            // Clone copies only the schema, so the Point column's type can still be changed before
            // any rows are imported.
            DataTable dtable = table.Clone();
            dtable.Columns["Point"].DataType = typeof(string);   // the REF row's name "Ref(...)" must fit
            foreach (DataRow r in table.Rows) dtable.ImportRow(r);

            // Date and Details are dropped. The new columns hold the shifted and scaled originals,
            // each point's projection onto the plane, and its final section coordinates.
            dtable.Columns.Remove("Date");
            dtable.Columns.Remove("Details");
            dtable.Columns.Add("X_plane", typeof(double));
            dtable.Columns.Add("Y_plane", typeof(double));
            dtable.Columns.Add("Z_plane", typeof(double));
            dtable.Columns.Add("X_proj", typeof(double));
            dtable.Columns.Add("Y_proj", typeof(double));
            dtable.Columns.Add("Z_proj", typeof(double));
            dtable.Columns.Add("X_min", typeof(double));
            dtable.Columns.Add("Y_min", typeof(double));
            dtable.Columns.Add("Z_min", typeof(double));

            //
            //  Get the minimum values to subtract from all data.
            //
            double min_x, min_y, min_z;

            min_x = double.MaxValue;
            min_y = double.MaxValue;
            min_z = double.MaxValue;

            foreach (DataRow r in dtable.Rows)
            {
                if ( (Convert.ToDouble(r["X (Easting)"])) < min_x)
                {
                    min_x = Convert.ToDouble(r["X (Easting)"]);
                }
                
                if ((Convert.ToDouble(r["Y (Northing)"])) < min_y)
                {
                    min_y = Convert.ToDouble(r["Y (Northing)"]);
                }

                if ((Convert.ToDouble(r["Z (Elevation)"])) < min_z)
                {
                    min_z = Convert.ToDouble(r["Z (Elevation)"]);
                }
            }

            // Truncating keeps the offsets whole metres: a minimum easting of 1234.567 becomes
            // 1234, so that point's X_min is 0.567 * 100 = 56.7.
            min_x = Math.Truncate(min_x);
            min_y = Math.Truncate(min_y);
            min_z = Math.Truncate(min_z);

            foreach (DataRow r in dtable.Rows)
            {
                //
                //  Convert X and Y to use as screen x, y and scale them so that each centimeter is an integer.
                //
                r["X_min"] = (Convert.ToDouble(r["X (Easting)"]) - min_x) * 100;
                r["Y_min"] = (Convert.ToDouble(r["Y (Northing)"]) - min_y) * 100;
                r["Z_min"] = (Convert.ToDouble(r ["Z (Elevation)"]) - min_z) * 100;
            }

            // The reference row is added before the plane is found, so it is among the points
            // passed to BestFitPlane, though its "REF" code keeps it out of CalculatePlane.
            if (find_ref)
            {
                addRefPointRow(dtable, min_z);
            }

            //
            //  Find the plane
            //

            double u, v, w;      // point coordinates
            double a, b, c, d;   // plane coefficients
            double ac, ab;
            double pplane_zero;   // for projection along perpendicular to plane

            Point3 ptplane;

            // A null result means fewer than three PLANE rows were found.
            double[] pplane = CalculatePlane(dtable);

            if (pplane == null)
            {
                pplane = BestFitPlane(dtable);
            }

            a = pplane[0];
            b = pplane[1];
            c = pplane[2];
            d = pplane[3];

            ac = Math.Sqrt(Math.Pow(a, 2) + Math.Pow(b, 2) + Math.Pow(c, 2));
            ab = Math.Sqrt(Math.Pow(a, 2) + Math.Pow(b, 2));

            // The normal needs a horizontal component: for a level plane a and b are zero, ab is
            // zero and a / ab below is undefined.
            Debug.Assert(ac > 0 && ab > 0);
            Matrix3 translation = new Matrix3();

            // Moves along the normal by |d| / ac, the plane's distance from the origin. For x - 2
            // = 0 (a 1, b 0, c 0, d -2) the distance factor is -2, giving a translation of (-2, 0,
            // 0).
            if(d != 0) {
                double translate_distance = -Math.Abs(d) / ac / ac;
                translation = Matrix3.Translate3(a * translate_distance, b * translate_distance, c * translate_distance);
            }

            // alpha is the negated angle between the normal and the Z axis, and beta the negated
            // angle of the normal's horizontal part from the X axis. For the normal (1, 0, 0) this
            // gives alpha -π/2 and beta 0.
            double alpha = -Math.Acos(c / ac);
            double beta = -Math.Acos(a / ab);

            // Acos only returns 0 to π, so a normal pointing toward negative Y takes its angle
            // from the other half of the circle.
            if (b < 0)
            {
                beta = 2 * Math.PI - beta;
            }

            Matrix3 rotation1 = Matrix3.Rotate3Y(alpha);

            Matrix3 rotation2 = Matrix3.Rotate3Z(beta);
            Matrix3 mirroring = Matrix3.Scale3(-1, 1, 1);
            Matrix3 rotation3 = Matrix3.Rotate3Z(Math.PI * 1.5);

            foreach (DataRow r in dtable.Rows)
            {

                u = Convert.ToDouble(r["X_min"]);
                v = Convert.ToDouble(r["Y_min"]);
                w = Convert.ToDouble(r["Z_min"]);

                // With t from tee_zero, each point moves by -t times the normal. For the plane z -
                // 1 = 0 and the point (2, 3, 5), t is 4, giving (2, 3, 1).
                pplane_zero = -tee_zero(pplane, u, v, w);   // t times the square of the length of the vector
                r["X_plane"] = u + a * pplane_zero;   // projection of point (u,v,w) onto the plane
                r["Y_plane"] = v + b * pplane_zero;
                r["Z_plane"] = w + c * pplane_zero;

                ptplane = new Point3();

                ptplane.X = Convert.ToDouble(r["X_plane"]);
                ptplane.Y = Convert.ToDouble(r["Y_plane"]);
                ptplane.Z = Convert.ToDouble(r["Z_plane"]); 

                // The translation and both rotations are combined into one matrix before the point
                // is multiplied, followed by a fixed 1.5π turn.
                ptplane.Transform(rotation1 * rotation2 * translation);

                ptplane.Transform(rotation3);

                // Mirroring scales the first axis by -1, so the section can be viewed from the
                // opposite side.
                if (mirror_section)
                {
                    ptplane.Transform(mirroring);
                }

                r["X_proj"] = ptplane.X;
                r["Y_proj"] = ptplane.Y;
                r["Z_proj"] = ptplane.Z;
            }

            SectionForm newform = new SectionForm();
            newform.ShowSectionGrid(dtable);
        }

        /// <summary>
        /// Lists every cell of the table, row by row and separated by spaces, in a single message
        /// box.
        /// </summary>
        private void showTable(DataTable dtable)
        {
            string msg = "";
        	foreach(DataRow r in dtable.Rows) {
        		foreach (DataColumn c in dtable.Columns) {
        			msg += r[c.ColumnName].ToString() + " ";
        		}
                msg += Environment.NewLine;
        	}
        	MessageBox.Show(msg);
        }

        /// <summary>
        /// Returns (a u + b v + c w + d) / (a² + b² + c²), the signed multiple of the normal that
        /// separates the point from the plane.
        /// </summary>
        public double tee_zero(double[] pplane, double u, double v, double w)
        {
            return (pplane[0] * u + pplane[1] * v + pplane[2] * w + pplane[3]) / (Math.Pow(pplane[0], 2) + Math.Pow(pplane[1], 2) + Math.Pow(pplane[2], 2));
        }

        public double[] BestFitPlane(DataTable table)
        {
            double[] pplane = new double[4];

            int n;

            n = table.Rows.Count;

            double[] points = new double[n*3];
            int i = 0;

            // The coordinates are packed three doubles per point, so consecutive points start 24
            // bytes apart, which is the stride passed below; no weights are given.
            foreach (DataRow r in table.Rows)
            {
                points[i] = Convert.ToDouble(r["X_min"]);
                points[i + 1] = Convert.ToDouble(r["Y_min"]);
                points[i + 2] = Convert.ToDouble(r["Z_min"]);
                i = i + 3;
            }
            //dllimport call
            getBestFitPlane(Convert.ToUInt32(n), points, 24, null , 0, pplane);

            return pplane;
        }

        /// <summary>
        /// Uses the first three rows coded "PLANE". Each coefficient is a determinant expansion of
        /// their coordinates: for (0,0,1), (1,0,1) and (0,1,1) this gives a 0, b 0, c 1, d -1,
        /// which is the plane z = 1.
        /// </summary>
        public double[] CalculatePlane(DataTable table)
        {
            double[] pplane = new double[4];

            double[] pl_points = new double[9];

            int i = 0;

            foreach (DataRow r in table.Rows)
            {
                if (r["Code"].ToString() == "PLANE" && i < 9)
                {
                    pl_points[i] = Convert.ToDouble(r["X_min"]);
                    pl_points[i + 1] = Convert.ToDouble(r["Y_min"]);
                    pl_points[i + 2] = Convert.ToDouble(r["Z_min"]);
                    i = i + 3;
                }
            }

            // i only takes the values 0, 3, 6 or 9, so this is true unless three PLANE rows were
            // found.
            if (i < 8)
            {
                return null;
            }

            double x1,x2,x3,y1,y2,y3,z1,z2,z3;

            x1 = pl_points[0];
            y1 = pl_points[1];
            z1 = pl_points[2];
            x2 = pl_points[3];
            y2 = pl_points[4];
            z2 = pl_points[5];
            x3 = pl_points[6];
            y3 = pl_points[7];
            z3 = pl_points[8];

            pplane[0] = y1 * (z2 - z3) + y2 * (z3 - z1) + y3 * (z1 - z2);
            pplane[1] = z1 * (x2 - x3) + z2 * (x3 - x1) + z3 * (x1 - x2);
            pplane[2] = x1 * (y2 - y3) + x2 * (y3 - y1) + x3 * (y1 - y2);
            pplane[3] = -(x1 * (y2 * z3 - y3 * z2) + x2 * (y3 * z1 - y1 * z3) + x3 * (y1 * z2 - y2 * z1));

            return pplane;
        }

        /// <summary>
        /// Copies the row farthest from the shifted origin in X_min and Y_min, then gives it the
        /// elevation halfway through the Z_min range, rounded to a tenth. For sub_zmin 100 and
        /// Z_min from 20 to 80, that is 100 + 50 / 100 = 100.5, with Z_min 50 and the name
        /// "Ref(100.5)".
        /// </summary>
        public void addRefPointRow(DataTable table, double sub_zmin)
        {
            DataRow newrow = table.NewRow();
            
            // Find point with greatest radius, calculate radius each time.
            double max_r2 = double.MinValue;
            double max_zmin = double.MinValue;
            double min_zmin = double.MaxValue;

            double x, y, r2, z;

            foreach(DataRow r in table.Rows) {
                x = Convert.ToDouble(r["X_min"]);
                y = Convert.ToDouble(r["Y_min"]);

                r2 = Math.Pow(x, 2) + Math.Pow(y, 2);

                if (r2 > max_r2) {
                    max_r2 = r2;
                    // The copy takes every column, including the shifted coordinates, so only the
                    // elevation, code, locus and name are overwritten afterwards.
                    newrow.ItemArray = r.ItemArray;
                }

                z = Convert.ToDouble(r["Z_min"]);
                if (z > max_zmin){
                    max_zmin = z;
                }
                if (z < min_zmin){
                    min_zmin = z;
                }
            }

            // Find elevation of midpoint beneath this point.

            double half_range = (max_zmin - min_zmin) / 2;
            double ref_zmin = min_zmin + half_range;

            newrow["Z (Elevation)"] = Math.Round(sub_zmin + (ref_zmin / 100), 1);
            // Z_min is recomputed from the rounded elevation so that both stay consistent.
            newrow["Z_min"] = (Convert.ToDouble(newrow ["Z (Elevation)"]) - sub_zmin) * 100; 
            newrow["Code"] = "REF";
            newrow["Locus"] = "REF POINT";
            newrow["Point"] = "Ref(" + Math.Round(sub_zmin + (ref_zmin / 100), 1).ToString() + ")";
            table.Rows.Add(newrow);
        }

    }
}
