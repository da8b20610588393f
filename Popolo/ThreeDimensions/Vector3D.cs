/*
 * Holds three components, which only the constructor sets; Trigon builds one from its normalized
 * cross product and passes it to Plane.
 */
namespace Popolo.ThreeDimensions
{
    /// <summary>A vector in three-dimensional space.</summary>
    public class Vector3D
    {
        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
