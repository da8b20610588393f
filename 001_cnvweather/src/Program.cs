/*
 * Reads a comma-separated weather file, resamples its six series onto an even time grid with cubic
 * splines, and prints the result as CSV on the console. Main gets its arguments from setArgs,
 * skips leading '#' lines, parses each row, and turns timestamps into seconds after the first row.
 * It then builds a grid every ts seconds, fits and evaluates a spline per series through
 * CubicSpline.GetParameters and Interpolate, and clamps the radiation series at zero. Each output
 * row's timestamp is stepped from the first record.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Popolo.Numerics;

namespace cnvweather
{
    class Program
    {
        static void Main(string[] args)
        {
            // Option keys are stored lowercased and without the dash, so "-H" and "-help" both
            // reach the help branch.
            setArgs(args, out List<string> mainArgs, out Dictionary<string, string> options);

            if (options.ContainsKey("help") || options.ContainsKey("h"))
            {
                showHelp();
                return;
            }

            if (mainArgs.Count == 0)
            {
                Console.WriteLine("# Weather file name is needed.");
                return;
            }

            string weatherFileName = mainArgs[0];

            int ts;
            if (options.ContainsKey("t"))
            {
                // The time step is a whole number of seconds, and a value that is not an integer
                // makes int.Parse throw.
                ts = int.Parse(options["t"]);
            }
            else
            {
                Console.WriteLine("# Use the \"-t\" option to specify the time step.");
                return;
            }

            DateTime[] dt;
            double[] dbt, abh, dni, dhi, nir, ghr;
            using (StreamReader sr = new StreamReader(weatherFileName))
            {
                List<DateTime> dtl = new List<DateTime>();
                List<double> dbtl = new List<double>();
                List<double> abhl = new List<double>();
                List<double> dnil = new List<double>();
                List<double> dhil = new List<double>();
                List<double> nirl = new List<double>();
                List<double> ghrl = new List<double>();

                string? line;

                // Header lines must come before any data. The loop exits holding the first data
                // line, which the next loop parses before reading further.
                do
                {
                    line = sr.ReadLine();
                } while (line!.StartsWith("#"));

                // Columns 0 to 5 hold the date and time, 6 holds dry bulb temperature, 7 holds
                // humidity, 8 global horizontal, 9 direct normal, 10 diffuse and 11 nocturnal
                // radiation. Numbers are parsed with the invariant culture, so '.' is the decimal
                // mark.
                do
                {
                    string[] vals = line!.Split(',');
                    dtl.Add(new DateTime(int.Parse(vals[0]), int.Parse(vals[1]), int.Parse(vals[2]), int.Parse(vals[3]), int.Parse(vals[4]), int.Parse(vals[5])));
                    dbtl.Add(double.Parse(vals[6], CultureInfo.InvariantCulture));
                    abhl.Add(double.Parse(vals[7], CultureInfo.InvariantCulture));
                    dnil.Add(double.Parse(vals[9], CultureInfo.InvariantCulture));
                    dhil.Add(double.Parse(vals[10], CultureInfo.InvariantCulture));
                    nirl.Add(double.Parse(vals[11], CultureInfo.InvariantCulture));
                    ghrl.Add(double.Parse(vals[8], CultureInfo.InvariantCulture));
                    line = sr.ReadLine();
                } while (line != null);

                dt = dtl.ToArray();
                dbt = dbtl.ToArray();
                abh = abhl.ToArray();
                dni = dnil.ToArray();
                dhi = dhil.ToArray();
                nir = nirl.ToArray();
                ghr = ghrl.ToArray();
            }

            // convert to seconds
            double[] t = new double[dt.Length];
            // Times are offsets from the first row. For example, rows at 00:00 and 01:00 give 0
            // and 3600.
            for (int i = 0; i < t.Length; i++)
            {
                t[i] = (dt[i] - dt[0]).TotalSeconds;
            }

            // create interpolated time steps
            int n = (int)(t[t.Length - 1] / ts + 1);
            // n is the last offset divided by ts, truncated, plus one, so a last offset of 3600
            // with ts 60 gives 61 points from 0 to 3600. Runs needing more than a million points
            // stop here.
            if (1000000 < n)
            {
                Console.WriteLine("# Too many data points.");
                return;
            }
            // tNew[0] keeps its default of 0, so the grid starts at the first record and each
            // later point adds ts.
            double[] tNew = new double[n];
            for (int i = 1; i < n; i++)
            {
                tNew[i] = tNew[i - 1] + ts;
            }

            // interpolation
            double[] par;
            double[] dbtNew, abhNew, dniNew, dhiNew, nirNew, ghrNew;
            // Each series gets its own spline parameters from the original times and values before
            // it is evaluated on tNew. The par variable is reused from one series to the next.
            par = CubicSpline.GetParameters(t, dbt);
            dbtNew = CubicSpline.Interpolate(t, dbt, par, tNew);
            par = CubicSpline.GetParameters(t, abh);
            abhNew = CubicSpline.Interpolate(t, abh, par, tNew);
            par = CubicSpline.GetParameters(t, dhi);
            dhiNew = CubicSpline.Interpolate(t, dhi, par, tNew);
            par = CubicSpline.GetParameters(t, ghr);
            ghrNew = CubicSpline.Interpolate(t, ghr, par, tNew);
            par = CubicSpline.GetParameters(t, dni);
            dniNew = CubicSpline.Interpolate(t, dni, par, tNew);
            par = CubicSpline.GetParameters(t, nir);
            nirNew = CubicSpline.Interpolate(t, nir, par, tNew);

            // suppress irradiances to be positive
            for (int i = 0; i < n; i++)
            {
                // A spline can swing below zero between samples, so only the four radiation series
                // are clamped, while temperature and humidity keep their interpolated values.
                dhiNew[i] = Math.Max(0.0, dhiNew[i]);
                ghrNew[i] = Math.Max(0.0, ghrNew[i]);
                dniNew[i] = Math.Max(0.0, dniNew[i]);
                nirNew[i] = Math.Max(0.0, nirNew[i]);
            }

            // printing
            Console.WriteLine("# Year,Month,Day,Hour,Minute,Second,Drybulb Temperature [C],Absolute Humdity [g/kg],Global Horizontal Raidation [W/m2],Direct Normal Radiation [W/m2],Diffuse Horizontal Radiation [W/m2],Nocturnal Radiation [W/m2]");
            // Output timestamps are rebuilt by adding ts to the first DateTime, which matches tNew
            // point for point.
            DateTime curr = dt[0];
            for (int i = 0; i < n; i++)
            {
                // Values are written with two decimals in the invariant culture.
                Console.WriteLine(curr.Year + "," + curr.Month + "," + curr.Day + "," + curr.Hour + "," + curr.Minute + "," + curr.Second + "," +
                    dbtNew[i].ToString("F2", CultureInfo.InvariantCulture) + "," + abhNew[i].ToString("F2", CultureInfo.InvariantCulture) + "," + ghrNew[i].ToString("F2", CultureInfo.InvariantCulture) +
                    "," + dniNew[i].ToString("F2", CultureInfo.InvariantCulture) + "," + dhiNew[i].ToString("F2", CultureInfo.InvariantCulture) + "," + nirNew[i].ToString("F2", CultureInfo.InvariantCulture));
                curr = curr.AddSeconds(ts);
            }
        }

        private static void showHelp()
        {
            Console.WriteLine("Usage: cnvweather weatherfile [OPTIONS]");
            Console.WriteLine("Options (example):");
            Console.WriteLine("  -t 60                  # time interval to interpolate");
        }

        /// <summary>
        /// Any argument starting with '-' becomes an option named by the rest of the text in
        /// lowercase. The option takes the next argument as its value unless none follows or that
        /// argument also starts with '-', in which case the value is empty. For example, "file.csv
        /// -t 60" yields mainArgs [file.csv] and options {t: 60}. Repeating an option makes
        /// Dictionary.Add throw.
        /// </summary>
        private static void setArgs(string[] args, out List<string> mainArgs, out Dictionary<string, string> options)
        {
            mainArgs = new List<string>();
            options = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("-"))
                {
                    if (i + 1 < args.Length)
                    {
                        if (args[i + 1].StartsWith("-"))
                        { options.Add(args[i].Substring(1, args[i].Length - 1).ToLower(), ""); }
                        else
                        { options.Add(args[i].Substring(1, args[i].Length - 1).ToLower(), args[i + 1]); ++i; }
                    }
                    else
                    { options.Add(args[i].Substring(1, args[i].Length - 1).ToLower(), ""); }
                }
                else
                {
                    mainArgs.Add(args[i]);
                }
            }
        }
    }
}
