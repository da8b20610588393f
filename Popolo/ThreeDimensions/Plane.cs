namespace Popolo.ThreeDimensions
{
    /// <summary>A plane, known by its unit normal.</summary>
    public class Plane
    {
        public Vector3D NormalUnit { get; private set; }

        public Plane(Vector3D normalUnit)
        {
            NormalUnit = normalUnit;
        }
    }
}
