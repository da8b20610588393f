/*
 * Converts OBJ files with obj2ppl and checks the materials, inclines and zones it writes, that
 * genbnd reads the result, the normal angles, and dot decimals under a comma locale.
 */
using Xunit;

namespace tests
{
    public class Obj2pplTests
    {
        [Fact]
        public void WritesBuildUpsInclinesAndZonesThatGenbndReads()
        {
            // Five vertices, a texture line, two groups and two materials; the quad uses v/vt
            // references and one vertex line ends in a comment.
            string obj = Tool.WriteFile("# a room and a store\n" +
                "v 0 0 0\nv 4 0 0 # corner\nv 4 0 1\nv 0 0 2\nv 0 1 0\nvt 0 0\n" +
                "g room\nusemtl concrete\nf 1/1 2/1 3/1 4/1\nusemtl glass\nf 1 5 2\n" +
                "g store\nusemtl concrete\nf 1 3 4\n");
            string model = Tool.Run("obj2ppl", obj);

            // Materials are numbered by first use, so concrete reused by store adds no third one.
            Assert.Contains("wls\tmat_0\t//concrete\n", model);
            Assert.Contains("wls\tmat_1\t//glass\n", model);
            Assert.DoesNotContain("mat_2", model);
            // The quad is split as a fan from its first vertex: (1,2,3) and (1,3,4), facing -Y.
            Assert.Contains("inc\tinc_0\t0.00\t90.00\ninc\tinc_1\t0.00\t90.00\ninc\tinc_2\t0.00\t180.00\ninc\tinc_3\t0.00\t90.00\n", model);
            // The fan halves have areas 2 and 4, half the cross product's length; for example
            // (4,0,1) × (0,0,2) = (0,-8,0) gives 4.
            Assert.Contains("zns\tzn_0\t10\t0\t0\t0\t//room\n" +
                "\twl\tmat_0\tinc_0\t2\tf\t//concrete\n\t\t4.5\t0.8\t0.9\n\t\t15.0\t0.8\t0.9\n" +
                "\twl\tmat_0\tinc_1\t4\tf\t//concrete\n\t\t4.5\t0.8\t0.9\n\t\t15.0\t0.8\t0.9\n" +
                "\twl\tmat_1\tinc_2\t2\tf\t//glass\n", model);
            Assert.Contains("zns\tzn_1\t10\t0\t0\t0\t//store\n\twl\tmat_0\tinc_3\t4\tf\t//concrete\n", model);

            // Feeding the written model back to genbnd yields two zones and so 30 columns.
            string header = Tool.Run("genbnd", Tool.WriteFile(model), "-s", "2024/7/1", "-e", "2024/7/1").Split('\n')[0];
            Assert.Equal(6 + 2 * 12, header.Split(',').Length);
            Assert.Contains(",zn_0 control temperature,", header);
            Assert.Contains(",zn_1 control temperature,", header);
        }

        /// <summary>
        /// With the normal (p2 - p1) × (p3 - p1), the expected orientation is measured from -Y (0)
        /// toward +X (90) and is negative toward -X, and the tilt is the angle between the normal
        /// and +Z.
        /// </summary>
        [Theory]
        [InlineData("v 0 1 0\nv 0 0 1", "90.00\t90.00")]     // along +X
        [InlineData("v 0 0 1\nv 1 0 0", "180.00\t90.00")]    // along +Y
        [InlineData("v 0 1 0\nv 1 0 0", "0.00\t180.00")]     // down
        [InlineData("v -1 1 0\nv 0 0 1", "135.00\t90.00")]   // diagonal (1,1,0)
        [InlineData("v 1 -1 0\nv 0 0 1", "-45.00\t90.00")]   // diagonal (-1,-1,0)
        [InlineData("v 1 0 0\nv 0 -1 1", "0.00\t135.00")]    // slanting down (0,-1,-1)
        public void GivesOrientationAndTiltOfTheNormal(string vertices, string angles)
        {
            string obj = Tool.WriteFile("v 0 0 0\n" + vertices + "\ng zone\nusemtl wall\nf 1 2 3\n");
            Assert.Contains("inc\tinc_0\t" + angles + "\n", Tool.Run("obj2ppl", obj));
        }

        [Fact]
        public void ReadsAndWritesDotDecimalsUnderACommaLocaleAndLinesWithExtraBlanks()
        {
            // Legs of 0.5 along X and Z give area 0.125 and a normal along -Y.
            string obj = Tool.WriteFile("v  0 0 0\nv 0.5 0 0\nv 0 0 0.5\ng zone\nusemtl wall\nf 1 2 3 # wall\n");
            string model = Tool.RunInCulture("de-DE", "obj2ppl", obj);
            Assert.Contains("inc\tinc_0\t0.00\t90.00\n", model);
            Assert.Contains("\tinc_0\t0.125\tf\t", model);
        }

        [Fact]
        public void AsksForTheObjFile()
        {
            Assert.Equal("OBJ file name is needed.", Tool.Run("obj2ppl").TrimEnd());
        }
    }
}
