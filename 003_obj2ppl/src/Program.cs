/*
 * Converts a Wavefront OBJ file, named by the first non-option argument, into PPL text on standard
 * output. Main parses the arguments and builds a WaveFrontObj. convertObjFile then fills three
 * placeholders of an embedded template: one wall layer set per material, one inclination per
 * triangle and one zone per group. Positions in the WaveFrontObj arrays become the numbers in the
 * mat_ and inc_ names, so zone entries can refer back to the first two sections.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using Popolo.ThreeDimensions;

namespace obj2ppl {
    class Program {
        static void Main(string[] args) {
            List<string> mainArgs;
            Dictionary<string, string> options;
            setArgs(args, out mainArgs, out options);

            // Keys arrive without the dash and lowercased, so -help, -H and -h all show help, even
            // when a file name is also given.
            if (options.ContainsKey("help") || options.ContainsKey("h")) { showHelp(); return; }
            if (mainArgs.Count == 0) {
                Console.WriteLine("OBJ file name is needed.");
                return;
            }

            using(StreamReader sr=new StreamReader(mainArgs[0])) {
                Console.Write(convertObjFile(new WaveFrontObj(sr.ReadToEnd())));
            }
        }

        private static string convertObjFile(WaveFrontObj wObj) {
            string ppl;
            // The embedded template must contain <WLS_DATA>, <INC_DATA> and <ZONE_DATA>, because a
            // placeholder that is absent leaves its generated section out of the result.
            using(Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream("obj2ppl.model.txt")) {
                ppl = new StreamReader(resourceStream).ReadToEnd();
            }

            var sb = new System.Text.StringBuilder();
            // Every material gets the same three layers; only the set name mat_i and the trailing
            // comment with the OBJ material name differ.
            for(int i = 0; i < wObj.MaterialNames.Length; i++) {
                sb.AppendLine("wls\tmat_" + i.ToString() + "\t//" + wObj.MaterialNames[i]);
                sb.AppendLine("\twl\t0.220\t830\t0.008\t\"石膏ボード\"");
                sb.AppendLine("\twl\tAG\tAG\t0.050\t\"非密閉中空層\"");
                sb.AppendLine("\twl\t1.600\t2000\t0.150\t\"コンクリート\"");
                sb.AppendLine();
            }
            ppl = ppl.Replace("<WLS_DATA>",sb.ToString());

            sb.Clear();
            // inc_i lines up with Faces[i], and the invariant culture keeps a period as the
            // decimal separator.
            for(int i = 0; i < wObj.Faces.Length; i++) {
                double ori, tilt;
                calcAngle(wObj.Faces[i].Plane.NormalUnit, out ori, out tilt);
                sb.AppendLine("inc\tinc_" + i.ToString() + "\t" + ori.ToString("F2", CultureInfo.InvariantCulture) + "\t" + tilt.ToString("F2", CultureInfo.InvariantCulture));
            }
            ppl = ppl.Replace("<INC_DATA>", sb.ToString());

            sb.Clear();
            for(int i = 0; i < wObj.GroupNames.Length; i++) {
                string gName = wObj.GroupNames[i];
                sb.AppendLine("zns\tzn_" + i.ToString() + "\t10\t0\t0\t0\t//" + gName);
                for(int j = 0; j < wObj.Faces.Length; j++) {
                    if(wObj.GetGroupName(wObj.Faces[j])!=gName) { continue; }
                    string mName = wObj.GetMaterialName(wObj.Faces[j]);
                    // The position in MaterialNames gives the mat_ number written in the first
                    // section, and j gives this face's own inc_ entry.
                    int mIndex = Array.IndexOf(wObj.MaterialNames, mName);
                    sb.AppendLine("\twl\tmat_" + mIndex.ToString() + "\tinc_" + j.ToString()
                        + "\t" + wObj.Faces[j].Area.ToString(CultureInfo.InvariantCulture) + "\tf\t//" + mName);
                    sb.AppendLine("\t\t4.5\t0.8\t0.9");
                    sb.AppendLine("\t\t15.0\t0.8\t0.9");
                }
                sb.AppendLine();
            }
            ppl = ppl.Replace("<ZONE_DATA>", sb.ToString());

            return ppl;
        }

        private static void calcAngle(Vector3D vec,out double orientation,out double tilt) {
            // A vertical normal has no horizontal direction, so orientation is 0, and tilt is 180
            // when it points down and 0 otherwise.
            if(vec.X == 0 && vec.Y == 0) {
                orientation = 0;
                tilt = vec.Z < 0 ? 180 : 0;
                return;
            }
            if(vec.X == 0) {
                // On the axes, -Y gives 0, +Y gives 180, -X gives -90 and +X gives 90.
                orientation = vec.Y < 0 ? 0 : 180;
            } else if(vec.Y == 0) {
                orientation = vec.X < 0 ? -90 : 90;
            } else {
                // Measured from -Y toward +X, as the axis cases above, e.g. (1,1,0) gives 135 and
                // (-1,-1,0) gives -45.
                orientation = 180 / Math.PI * Math.Atan2(vec.X, -vec.Y);
            }

            // A normal with no Z part means a vertical face, so tilt is 90.
            if(vec.Z == 0) {
                tilt = 90;
                return;
            }
            // Tilt from the vertical: a normal (1,0,1) gives 45, and a downward Z gives more than
            // 90, e.g. (0,-1,-1) gives 135.
            tilt = 180 / Math.PI * Math.Atan2(Math.Sqrt(vec.X * vec.X + vec.Y * vec.Y), vec.Z);
        }

        private static void showHelp() {
            Console.WriteLine("Usage: obj2ppl objfile");
        }

        /// <summary>
        /// Option keys drop their dash and are lowercased, e.g. -Out x gives out = x. The next
        /// argument is the value unless it is absent or starts with a dash, in which case the value
        /// is empty. A repeated key throws, since Dictionary.Add rejects duplicates.
        /// </summary>
        private static void setArgs(string[] args,out List<string> mainArgs,out Dictionary<string,string> options) {
            mainArgs = new List<string>();
            options = new Dictionary<string, string>();
            for(int i=0;i<args.Length;i++) {
                if(!args[i].StartsWith("-")) { mainArgs.Add(args[i]); continue; }
                if(i + 1 >= args.Length) { options.Add(args[i].Substring(1, args[i].Length - 1).ToLower(), ""); continue; }
                if(args[i + 1].StartsWith("-")) { options.Add(args[i].Substring(1, args[i].Length - 1).ToLower(), ""); continue; }
                options.Add(args[i].Substring(1, args[i].Length - 1).ToLower(), args[i + 1]);
                i++;
            }
        }
    }
}
