/*
 * Parses Wavefront OBJ text into vertices, triangles, and the distinct group and material names in
 * order of first appearance. For each triangle it also records the group and material in force
 * when its face line was read. The constructor strips comments with clearString, then walks the
 * lines once, so a g or usemtl line applies to every following face until the next one. Faces with
 * more than three vertices are split into a fan of triangles sharing the first vertex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Popolo.ThreeDimensions;

namespace obj2ppl {
    public class WaveFrontObj {
        public Point[] Points { get; private set; }
        public string[] GroupNames { get; private set; }
        public string[] MaterialNames { get; private set; }
        public Trigon[] Faces { get; private set; }

        private Dictionary<Trigon, string> triToMat = new Dictionary<Trigon, string>();
        private Dictionary<Trigon, string> triToGrp = new Dictionary<Trigon, string>();

        public WaveFrontObj(string objString) {
            string[] lines = clearString(objString);
            List<Point> ps = new List<Point>();
            string mName = "";
            string gName = "";
            List<string> mNames = new List<string>();
            List<string> gNames = new List<string>();
            List<Trigon> tris = new List<Trigon>();
            foreach(string line in lines) {
                if(line.StartsWith("v ")) {
                    // Empty entries from extra spaces between fields are skipped.
                    string[] rec = line.Split(" ", StringSplitOptions.RemoveEmptyEntries);
                    // Vertices keep file order, and ps is indexed while a face line is read, so a
                    // face can only use vertices listed above it.
                    ps.Add(new Point(double.Parse(rec[1], CultureInfo.InvariantCulture), double.Parse(rec[2], CultureInfo.InvariantCulture), double.Parse(rec[3], CultureInfo.InvariantCulture)));
                    continue;
                }
                if(line.StartsWith("g ")) {
                    // Only the word after the first space is kept as the name.
                    gName = line.Split(" ")[1];
                    if(!gNames.Contains(gName)) { gNames.Add(gName); }
                    continue;
                }
                if(line.StartsWith("usemtl ")) {
                    mName = line.Split(" ")[1];
                    if(!mNames.Contains(mName)) { mNames.Add(mName); }
                    continue;
                }
                if(line.StartsWith("f ")) {
                    var rec = line.Split(" ", StringSplitOptions.RemoveEmptyEntries);
                    // rec holds the f token plus n vertex tokens, so n-2 triangles are made; for f
                    // 1 2 3 4 the loop gives (1,2,3) and (1,3,4).
                    for(int i = 0; i < rec.Length - 3; i++) {
                        // Only the part before any slash is used, and the 1-based OBJ index
                        // becomes a 0-based list index.
                        int[] ipts = new int[3] {
                                   int.Parse(rec[1].Split("/")[0]) - 1,
                                   int.Parse(rec[i+2].Split("/")[0]) - 1,
                                   int.Parse(rec[i+3].Split("/")[0]) - 1
                               };
                        var t = new Trigon(ps[ipts[0]], ps[ipts[1]], ps[ipts[2]]);
                        tris.Add(t);
                        triToMat.Add(t, mName);
                        triToGrp.Add(t, gName);
                    }
                }
            }
            Points = ps.ToArray();
            MaterialNames = mNames.ToArray();
            GroupNames = gNames.ToArray();
            Faces = tris.ToArray();
        }

        private string[] clearString(string objString) {
            List<string> ls = new List<string>();
            // Windows line ends become a single break, and a lone CR also splits lines.
            var records = objString.Replace("\r\n", "\n").Split(new char[] { '\n','\r' });
            for(int i = 0; i < records.Length; i++) {
                // Whole comment lines are dropped, and other lines lose everything from their
                // first #.
                if(records[i].StartsWith("#")) { continue; }
                ls.Add(records[i].Split("#")[0]);
            }
            return ls.ToArray();
        }

        /// <summary>
        /// Throws KeyNotFoundException for a triangle that did not come from this object.
        /// </summary>
        public string GetMaterialName(Trigon trigon) { return triToMat[trigon]; }
        public string GetGroupName(Trigon trigon) { return triToGrp[trigon]; }
        public Trigon[] GetGroupTrigons(string groupName) {
            List<Trigon> g = new List<Trigon>();
            for(int i = 0; i < Faces.Length; i++) {
                if(GetGroupName(Faces[i]) != groupName) { continue; }
                g.Add(Faces[i]);
            }
            return g.ToArray();
        }
    }
}
