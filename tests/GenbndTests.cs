/*
 * Runs genbnd on a model text and checks the shape and first row of the boundary file it prints,
 * and its message when no file is given.
 */
using Xunit;

namespace tests
{
    public class GenbndTests
    {
        [Fact]
        public void WritesTwelveColumnsPerZoneAtEachStep()
        {
            // Only the quoted "room A" and the indented hall may count as zones; the zns after #
            // and after // must be skipped.
            string model = Tool.WriteFile("# zns commented\nzns \"room A\" 10 // zns hidden\nwls w1\n  zns  hall 5\n");
            string[] lines = Tool.Run("genbnd", model, "-s", "2024/7/1", "-e", "2024/7/2", "-t", "3600").TrimEnd().Split('\n');

            // Hourly steps from 0:00 on the first day to 0:00 on the second give 25 rows plus the
            // header.
            Assert.Equal(26, lines.Length);
            Assert.Equal(6 + 2 * 12, lines[0].Split(',').Length);
            Assert.StartsWith("# Year,Month,Day,Hour,Minute,Second,\"room A\" control temperature,", lines[0]);
            Assert.EndsWith(",hall ventilation [g/s]", lines[0]);
            Assert.Equal("2024,7,1,0,0,0,false,false,25,9.5,0,0,0,0,0,0,0,10,false,false,25,9.5,0,0,0,0,0,0,0,10", lines[1]);
            Assert.StartsWith("2024,7,1,1,0,0,", lines[2]);
            Assert.StartsWith("2024,7,2,0,0,0,", lines[25]);
        }

        [Fact]
        public void AsksForTheModelFile()
        {
            Assert.Equal("# Model file name is needed.", Tool.Run("genbnd").TrimEnd());
        }
    }
}
