/*
 * Builds 4x4 homogeneous transforms by setting a few cells of an identity matrix, composes them
 * with the * operator, and applies the result to a point with VectorMultiply. A point is passed as
 * four values with the last set to 1, so that the translation column takes effect.
 */
using System;

namespace ts_sectioner
{
    /// <summary>
    /// 4x4 matrix of homogeneous 3d transformations, applied to column vectors:
    /// (A * B) applied to a point applies B first. Angles in radians, counter-clockwise
    /// seen from the positive axis.
    /// </summary>
    public class Matrix3
    {
        /// <summary>
        /// Indexed [row, column]; the translation sits in rows 0 to 2 of the last column.
        /// </summary>
        private readonly double[,] M = new double[4, 4];

        public Matrix3()
        {
            for (int i = 0; i < 4; i++)
            {
                M[i, i] = 1;
            }
        }

        public static Matrix3 Translate3(double dx, double dy, double dz)
        {
            Matrix3 result = new Matrix3();
            result.M[0, 3] = dx;
            result.M[1, 3] = dy;
            result.M[2, 3] = dz;
            return result;
        }

        public static Matrix3 Scale3(double sx, double sy, double sz)
        {
            Matrix3 result = new Matrix3();
            result.M[0, 0] = sx;
            result.M[1, 1] = sy;
            result.M[2, 2] = sz;
            return result;
        }

        public static Matrix3 Rotate3Y(double angle)
        {
            Matrix3 result = new Matrix3();
            // Example: angle π/2 takes (1, 0, 0, 1) to (0, 0, -1, 1), since x gets cos·1 and z
            // gets -sin·1.
            result.M[0, 0] = Math.Cos(angle);
            result.M[0, 2] = Math.Sin(angle);
            result.M[2, 0] = -Math.Sin(angle);
            result.M[2, 2] = Math.Cos(angle);
            return result;
        }

        public static Matrix3 Rotate3Z(double angle)
        {
            Matrix3 result = new Matrix3();
            // Example: angle π/2 takes (1, 0, 0, 1) to (0, 1, 0, 1).
            result.M[0, 0] = Math.Cos(angle);
            result.M[0, 1] = -Math.Sin(angle);
            result.M[1, 0] = Math.Sin(angle);
            result.M[1, 1] = Math.Cos(angle);
            return result;
        }

        public static Matrix3 operator *(Matrix3 a, Matrix3 b)
        {
            Matrix3 result = new Matrix3();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // The new matrix starts as identity, so each cell is cleared before the sum;
                    // without this every diagonal entry would come out 1 too large.
                    result.M[i, j] = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        result.M[i, j] += a.M[i, k] * b.M[k, j];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The vector needs at least four entries or indexing throws; Translate3(5, 0, 0) on (1, 2,
        /// 3, 1) gives (6, 2, 3, 1), while a last entry of 0 leaves out the translation.
        /// </summary>
        public double[] VectorMultiply(double[] vector)
        {
            double[] result = new double[4];
            for (int i = 0; i < 4; i++)
            {
                for (int k = 0; k < 4; k++)
                {
                    result[i] += M[i, k] * vector[k];
                }
            }
            return result;
        }
    }
}
