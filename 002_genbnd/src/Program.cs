/*
 * Generates a CSV table of boundary data for a simulation and prints it to standard output. Main
 * splits the command line with setArgs, reads every model file through loadStrings into one token
 * array, and collects zone names from those tokens. It prints a header with twelve columns per
 * zone, then one row per time step from the start date to the end date, filling every zone with
 * the same constant values. The -t, -s and -e options override the step in seconds and the two
 * dates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace genbnd
{
	class Program
	{
		static void Main(string[] args)
		{
			List<string> mainArgs;
			Dictionary<string, string> options;
			// Options come back keyed by their lower-case name without the dash, and every other
			// argument is treated as a model file path.
			setArgs(args, out mainArgs, out options);

			if (options.ContainsKey("help") || options.ContainsKey("h"))
			{
				showHelp();
				return;
			}

			if (mainArgs.Count == 0)
			{
				Console.WriteLine("# Model file name is needed.");
				return;
			}

			List<string> allInpLines = new List<string>();
			// Tokens from all files are joined in argument order, so a zone list may span several
			// files.
			for (int i = 0; i < mainArgs.Count; i++)
				allInpLines.AddRange(loadStrings(mainArgs[i]));
			string[] inps = allInpLines.ToArray();

			int timeDiv = 3600;  // Simulation default value.
			if (options.ContainsKey("t"))
				timeDiv = int.Parse(options["t"]);                // time step (sec)

			DateTime startDate = new DateTime(1999, 1, 1, 0, 0, 0);      // Simulation default value.
			if (options.ContainsKey("s"))
			{
				string[] sDate = options["s"].Split('/');
				// The date parts are read as year, month and day, and the time is set to midnight.
				startDate = new DateTime(int.Parse(sDate[0]), int.Parse(sDate[1]), int.Parse(sDate[2]), 0, 0, 0);    // Start date (yyyy/M/d)
			}

			DateTime endDate = new DateTime(2000, 1, 1, 0, 0, 0);        // Simulation default value.
			if (options.ContainsKey("e"))
			{
				string[] eDate = options["e"].Split('/');
				endDate = new DateTime(int.Parse(eDate[0]), int.Parse(eDate[1]), int.Parse(eDate[2]), 0, 0, 0);    // End date (yyyy/M/d)
			}

			int p = 0;
			List<string> zns = new List<string>();
			// Each token right after the keyword "zns" is taken as a zone name, and both tokens
			// are skipped.
			while (p < inps.Length)
			{
				if (inps[p] == "zns")
				{
					p++;
					zns.Add(inps[p++]);
				}
				else
				{
					p++;
				}
			}

			Console.Write("# Year,Month,Day,Hour,Minute,Second");
			for (int i = 0; i < zns.Count; i++)
			{
				// Each zone gets twelve columns, matching the twelve values written for it in
				// every row below.
				Console.Write("," + zns[i] + " control temperature," +
				zns[i] + " control humidity ratio," +
				zns[i] + " setpoint temperature [C]," +
				zns[i] + " setpoint humidity ratio [g/kg]," +
				zns[i] + " convective heat gain [W]," +
				zns[i] + " radiative heat gain [W]," +
				zns[i] + " water heat gain [g/s]," +
				zns[i] + " heating capacity [W]," +
				zns[i] + " cooling capacity [W]," +
				zns[i] + " humidifying capacity [g/s]," +
				zns[i] + " dehumidifying capacity [g/s]," +
				zns[i] + " ventilation [g/s]"
				);
			}
			Console.WriteLine();
			// The end date is included: with the defaults, 3600-second steps from 1999/1/1 to
			// 2000/1/1 give 8761 rows.
			while (startDate <= endDate)
			{
				Console.Write(startDate.Year.ToString() + "," + startDate.Month.ToString() + "," +
					startDate.Day.ToString() + "," + startDate.Hour.ToString() + "," +
					startDate.Minute.ToString() + "," + startDate.Second.ToString()
					);
				for (int i = 0; i < zns.Count; i++)
				{
					// Every zone and time step gets the same fixed values, in header order.
					Console.Write(",false,false,25,9.5,0,0,0,0,0,0,0,10");
				}
				Console.WriteLine();
				startDate = startDate.AddSeconds(timeDiv);
			}

		}
			

		/// <summary>
		/// Returns the file's whitespace-separated tokens, dropping lines that begin with "#" or
		/// "//" and any text after "//".
		/// </summary>
		static string[] loadStrings(string filePath)
		{
			StringBuilder sb = new StringBuilder();
			using (StreamReader sr = new StreamReader(filePath))
			{
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					if (line.StartsWith("#") || line.StartsWith("//"))
						continue;
					if (line.Contains("//"))
						line = line.Substring(0, line.IndexOf("//"));
					// The trailing space keeps the last token of one line apart from the first
					// token of the next.
					sb.Append(line + " ");
				}
			}

			// The lookbehind matches only after an even number of double quotes, so whitespace
			// inside a quoted span is kept and the span stays one token, while other whitespace
			// runs collapse to one space and are then split on.
			return Regex.Split(Regex.Replace(sb.ToString(), @"(?<=\A(?:[^""]|""[^""]*"")*)\s+", @" ").TrimEnd().TrimStart(),
				@"(?<=\A(?:[^""]|""[^""]*"")*)\s+");
		}

		static void showHelp()
		{
			Console.WriteLine("Usage: genbnd files... [OPTIONS]");
			Console.WriteLine("Options (example):");
			Console.WriteLine("  -s 1999/6/14       # date to start making the boundary data (yyyy/M/d)");
			Console.WriteLine("  -e 1999/6/21       # date to end making the boundary data (yyyy/M/d)");
			Console.WriteLine("  -t 60              # time step");
		}

		/// <summary>
		/// An argument starting with a dash becomes an option whose value is the next argument,
		/// unless that argument also starts with a dash or there is none, in which case the value
		/// is empty. A repeated option makes Dictionary.Add throw.
		/// </summary>
		static void setArgs(string[] args, out List<string> mainArgs, out Dictionary<string, string> options)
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
						{
							options.Add(args[i].Substring(1, args[i].Length - 1).ToLower(), "");
						}
						else
						{
							options.Add(args[i].Substring(1, args[i].Length - 1).ToLower(), args[i + 1]);
							i++;
						}
					}
					else
					{
						options.Add(args[i].Substring(1, args[i].Length - 1).ToLower(), "");
					}
				}
				else
				{
					mainArgs.Add(args[i]);
				}
			}
		}
	}
}
