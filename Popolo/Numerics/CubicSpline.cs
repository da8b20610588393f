using System;

namespace Popolo.Numerics
{
    /// <summary>Natural cubic spline: the second derivative is zero at both ends.</summary>
    public static class CubicSpline
    {
        /// <summary>Returns the second derivatives of the spline at the knots.</summary>
        /// <param name="t">Knots, strictly rising.</param>
        /// <param name="y">Values at the knots.</param>
        public static double[] GetParameters(double[] t, double[] y)
        {
            int n = t.Length;
            double[] m = new double[n];
            double[] c = new double[n];
            double[] d = new double[n];

            // Forward sweep of the tridiagonal system for the inner knots; m[0] and m[n - 1] stay
            // zero, the natural end condition.
            for (int i = 1; i < n - 1; i++)
            {
                double h0 = t[i] - t[i - 1];
                double h1 = t[i + 1] - t[i];
                double rhs = 6 * ((y[i + 1] - y[i]) / h1 - (y[i] - y[i - 1]) / h0);
                double diag = 2 * (h0 + h1) - h0 * c[i - 1];
                c[i] = h1 / diag;
                d[i] = (rhs - h0 * d[i - 1]) / diag;
            }

            // Back substitution.
            for (int i = n - 2; 0 < i; i--)
            {
                m[i] = d[i] - c[i] * m[i + 1];
            }
            return m;
        }

        /// <summary>Returns the spline's values at tNew, each within t[0] to the last t.</summary>
        /// <param name="t">Knots, strictly rising.</param>
        /// <param name="y">Values at the knots.</param>
        /// <param name="par">Second derivatives from GetParameters.</param>
        /// <param name="tNew">Where to take the values.</param>
        public static double[] Interpolate(double[] t, double[] y, double[] par, double[] tNew)
        {
            double[] yNew = new double[tNew.Length];
            for (int j = 0; j < tNew.Length; j++)
            {
                double x = tNew[j];

                // The interval [t[i], t[i + 1]] that holds x.
                int i = Array.BinarySearch(t, x);
                if (i < 0)
                {
                    i = ~i - 1;
                }
                i = Math.Min(Math.Max(i, 0), t.Length - 2);

                double h = t[i + 1] - t[i];
                double a = t[i + 1] - x;
                double b = x - t[i];
                yNew[j] = (par[i] * a * a * a + par[i + 1] * b * b * b) / (6 * h)
                    + (y[i] / h - par[i] * h / 6) * a + (y[i + 1] / h - par[i + 1] * h / 6) * b;
            }
            return yNew;
        }
    }
}
