/*
 * Holds a point in homogeneous coordinates, with W defaulting to 1, together with an Order number,
 * and moves it through Matrix3 transforms. Both transform methods pack X, Y, Z and W into a
 * four-element vector, multiply it by the matrix and write the result back in place.
 */
namespace ts_sectioner
{
    public class Point3
    {
        public double X;
        public double Y;
        public double Z;
        /// <summary>
        /// This is the homogeneous weight; the constructors that do not take it keep the value 1.
        /// </summary>
        public double W = 1;

        public int Order;

        public Point3()
        {
        }

        public Point3(double x, double y, double z, double w)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.W = w;
        }

        /// <summary>
        /// A call whose fourth argument is an int binds to this overload and sets Order rather than
        /// W, so W stays 1.
        /// </summary>
        public Point3(double x, double y, double z, int o)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            Order = o;
        }


        public void Transform(Matrix3 m)
        {
            double[] new_point;                     // return vector for matrix multiplication
            double[] point = new double[4];           // array for original point coordintates

            point[0] = this.X;
            point[1] = this.Y;
            point[2] = this.Z;
            point[3] = this.W;

            new_point = m.VectorMultiply(point);

            this.X = (new_point[0]);
            this.Y = (new_point[1]);
            this.Z = (new_point[2]);
            this.W = (new_point[3]);
        }

        /// <summary>
        /// Divides X and Y by the resulting w but keeps Z as computed and resets W to 1, so (4, 6,
        /// 9, 2) becomes X 2, Y 3, Z 9.
        /// </summary>
        public void TransformNormalize(Matrix3 m)
        {
            double[] new_point;                     // return vector for matrix multiplication
            double[] point = new double[4];           // array for original point coordintates

            point[0] = this.X;
            point[1] = this.Y;
            point[2] = this.Z;
            point[3] = this.W;

            new_point = m.VectorMultiply(point);

            this.X = (new_point[0] / new_point[3]);
            this.Y = (new_point[1] / new_point[3]);
            this.Z = (new_point[2]);
            this.W = 1;
        }

    }
}
