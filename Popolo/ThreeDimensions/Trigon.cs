using System;

namespace Popolo.ThreeDimensions
{
    /// <summary>A triangle. Each one is its own object: it is compared by reference.</summary>
    public class Trigon
    {
        /// <summary>The triangle's plane, whose normal is the unit vector of (p2 - p1) x (p3 - p1).</summary>
        public Plane Plane { get; private set; }

        public double Area { get; private set; }

        /// <summary>Vertices listed counter-clockwise as seen from outside give the outward normal.</summary>
        public Trigon(Point p1, Point p2, Point p3)
        {
            double ax = p2.X - p1.X;
            double ay = p2.Y - p1.Y;
            double az = p2.Z - p1.Z;
            double bx = p3.X - p1.X;
            double by = p3.Y - p1.Y;
            double bz = p3.Z - p1.Z;

            double cx = ay * bz - az * by;
            double cy = az * bx - ax * bz;
            double cz = ax * by - ay * bx;
            double length = Math.Sqrt(cx * cx + cy * cy + cz * cz);

            Area = length / 2;
            Plane = new Plane(new Vector3D(cx / length, cy / length, cz / length));
        }
    }
}
