/*
 * Runs cnvweather on a small weather file and checks its missing-argument messages, then tests
 * CubicSpline's natural end condition and its exactness on straight lines.
 */
using Popolo.Numerics;
using Xunit;

namespace tests
{
    public class CnvweatherTests
    {
        [Fact]
        public void ResamplesBySplineAndKeepsIrradiancesAtOrAboveZero()
        {
            string weather = Tool.WriteFile("# weather\n# second comment\n" +
                "2024,7,1,0,0,0,25.0,15.0,0,0,0,80\n" +
                "2024,7,1,1,0,0,24.0,15.5,0,0,0,82\n" +
                "2024,7,1,2,0,0,23.5,16.0,300,100,50,70\n" +
                "2024,7,1,3,0,0,25.0,15.0,600,400,150,60\n" +
                "2024,7,1,4,0,0,27.0,14.0,700,500,200,50\n");
            // A 1200-second step from 0:00 to 4:00 gives 13 rows plus the header; row k sits at (k
            // - 1) × 20 minutes, so row 2 is 0:20 and row 13 is 4:00.
            string[] lines = Tool.Run("cnvweather", weather, "-t", "1200").TrimEnd().Split('\n');

            Assert.Equal(14, lines.Length);
            Assert.StartsWith("# Year,Month,Day,Hour,Minute,Second,Drybulb", lines[0]);
            // The spline takes global horizontal to -22.75 here; it prints as zero.
            Assert.Equal("2024,7,1,0,20,0,24.67,15.13,0.00,0.00,0.00,81.82", lines[2]);
            Assert.Equal("2024,7,1,1,40,0,23.48,15.96,179.89,40.21,25.40,74.57", lines[6]);
            // Steps that land on a record return its values exactly, since the spline passes
            // through its knots.
            Assert.Equal("2024,7,1,2,0,0,23.50,16.00,300.00,100.00,50.00,70.00", lines[7]);
            Assert.Equal("2024,7,1,4,0,0,27.00,14.00,700.00,500.00,200.00,50.00", lines[13]);

            // A locale with a decimal comma reads and writes the same dot decimals.
            Assert.Equal(string.Join('\n', lines), Tool.RunInCulture("de-DE", "cnvweather", weather, "-t", "1200").TrimEnd());
        }

        [Fact]
        public void AsksForTheFileAndTheTimeStep()
        {
            Assert.Equal("# Weather file name is needed.", Tool.Run("cnvweather", "-t", "60").TrimEnd());
            Assert.Equal("# Use the \"-t\" option to specify the time step.", Tool.Run("cnvweather", "weather.csv").TrimEnd());
        }

        [Fact]
        public void SplineIsNaturalOnUnevenKnots()
        {
            double[] t = { 0, 1, 3 };
            double[] y = { 0, 1, 0 };
            double[] par = CubicSpline.GetParameters(t, y);
            // Trace: h0 = 1, h1 = 2, right side 6 × (-0.5 - 1) = -9 and diagonal 6, so the inner
            // value is -1.5 while both ends stay zero.
            Assert.Equal(new double[] { 0, -1.5, 0 }, par);

            double[] yNew = CubicSpline.Interpolate(t, y, par, new double[] { 0.5, 1, 2, 3 });
            // 0.5 lies in [0, 1] and gives -0.03125 + 0.625; at 3 the index clamps to the last
            // interval, which returns y[2].
            Assert.Equal(new double[] { 0.59375, 1, 0.875, 0 }, yNew);
        }

        [Fact]
        public void SplineReproducesAStraightLine()
        {
            double[] t = { 0, 0.5, 2, 5 };
            double[] y = { 1, 2, 5, 11 };
            double[] yNew = CubicSpline.Interpolate(t, y, CubicSpline.GetParameters(t, y), new double[] { 0.25, 1.5, 4.5 });
            Assert.Equal(1.5, yNew[0], 12);
            Assert.Equal(4, yNew[1], 12);
            Assert.Equal(10, yNew[2], 12);
        }
    }
}
