/*
 * Holds a point's three coordinates, which only the constructor sets; Trigon subtracts them
 * pairwise to form its two edge vectors.
 */
namespace Popolo.ThreeDimensions
{
    /// <summary>A point in three-dimensional space.</summary>
    public class Point
    {
        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
