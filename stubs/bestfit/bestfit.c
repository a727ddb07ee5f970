/* Stand-in for bestfit-clr.dll, the native library that Sections.BestFitPlane calls through DllImport.
   getBestFitPlane fits the least-squares plane through vcount points: plane[0..2] is the unit normal
   (the direction of least spread about the centroid), plane[3] = -(normal . centroid). */
#include <math.h>
#include <string.h>

int getBestFitPlane(unsigned int vcount, const double *points, unsigned int vstride,
                    const double *weights, unsigned int wstride, double *plane)
{
    double centroid[3] = {0, 0, 0}, m[3][3] = {{0}}, v[3][3] = {{1, 0, 0}, {0, 1, 0}, {0, 0, 1}};
    double total = 0;
    unsigned int i;
    int j, k, p, q, sweep, least = 0;

    if (vcount < 3) return 0;

    for (i = 0; i < vcount; i++) {
        const double *pt = (const double *)((const char *)points + (size_t)i * vstride);
        double w = weights ? *(const double *)((const char *)weights + (size_t)i * wstride) : 1.0;
        for (j = 0; j < 3; j++) centroid[j] += w * pt[j];
        total += w;
    }
    for (j = 0; j < 3; j++) centroid[j] /= total;

    /* covariance of the points about the centroid */
    for (i = 0; i < vcount; i++) {
        const double *pt = (const double *)((const char *)points + (size_t)i * vstride);
        double w = weights ? *(const double *)((const char *)weights + (size_t)i * wstride) : 1.0;
        for (j = 0; j < 3; j++)
            for (k = 0; k < 3; k++)
                m[j][k] += w * (pt[j] - centroid[j]) * (pt[k] - centroid[k]);
    }

    /* Jacobi rotations diagonalise the symmetric matrix; the columns of v are its eigenvectors */
    for (sweep = 0; sweep < 50; sweep++) {
        double off = fabs(m[0][1]) + fabs(m[0][2]) + fabs(m[1][2]);
        if (off < 1e-15 * (fabs(m[0][0]) + fabs(m[1][1]) + fabs(m[2][2])) || off == 0) break;
        for (p = 0; p < 2; p++)
            for (q = p + 1; q < 3; q++) {
                double theta, t, c, s, mp[3], mq[3];
                if (m[p][q] == 0) continue;
                theta = (m[q][q] - m[p][p]) / (2 * m[p][q]);
                t = (theta >= 0 ? 1 : -1) / (fabs(theta) + sqrt(theta * theta + 1));
                c = 1 / sqrt(t * t + 1);
                s = t * c;
                for (k = 0; k < 3; k++) {
                    mp[k] = c * m[k][p] - s * m[k][q];
                    mq[k] = s * m[k][p] + c * m[k][q];
                }
                for (k = 0; k < 3; k++) {
                    m[k][p] = m[p][k] = mp[k];
                    m[k][q] = m[q][k] = mq[k];
                }
                m[p][p] = c * mp[p] - s * mp[q];
                m[q][q] = s * mq[p] + c * mq[q];
                m[p][q] = m[q][p] = 0;
                for (k = 0; k < 3; k++) {
                    double vp = v[k][p], vq = v[k][q];
                    v[k][p] = c * vp - s * vq;
                    v[k][q] = s * vp + c * vq;
                }
            }
    }

    for (j = 1; j < 3; j++)
        if (m[j][j] < m[least][least]) least = j;
    for (j = 0; j < 3; j++) plane[j] = v[j][least];
    plane[3] = -(plane[0] * centroid[0] + plane[1] * centroid[1] + plane[2] * centroid[2]);
    return 1;
}
