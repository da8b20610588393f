using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Xunit;

// The tools write to the one shared Console, so their tests must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    static class Tool
    {
        /// <summary>Starts a tool through its own entry point and returns what it printed.</summary>
        public static string Run(string assemblyName, params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assembly.Load(assemblyName).EntryPoint!.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>Starts a tool as <see cref="Run"/> does, under another culture, e.g. de-DE.</summary>
        public static string RunInCulture(string cultureName, string assemblyName, params string[] args)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(cultureName);
            try
            {
                return Run(assemblyName, args);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>Writes a text to a new temporary file and returns its path.</summary>
        public static string WriteFile(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }
    }
}
