using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The jobs write one log beside the exe, so the runs of ICENICS.exe go one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ICENICS.Tests
{
    // A fresh stand-in server folder for one test, run through the README's start command stubs/run.
    public class StandInServer : IDisposable
    {
        public static readonly string Repo = FindRepo();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "icenics-" + Guid.NewGuid().ToString("N"));
        public int ExitCode;

        static string FindRepo()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!System.IO.File.Exists(Path.Combine(dir, "stubs", "run")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        // Runs ICENICS.exe with the switches; lays the folder out first if it does not exist yet.
        public string Run(params string[] switches)
        {
            var start = new ProcessStartInfo("bash", string.Join(" ",
                new[] { Path.Combine(Repo, "stubs", "run") }.Concat(switches).Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["SERVER"] = Folder;
            using (Process p = Process.Start(start))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                ExitCode = p.ExitCode;
                return output;
            }
        }

        public string File(string name)
        {
            return System.IO.File.ReadAllText(Path.Combine(Folder, name));
        }

        // Replaces text in wmi.txt (the folder must be laid out).
        public void EditWmi(string from, string to)
        {
            string wmi = Path.Combine(Folder, "wmi.txt");
            System.IO.File.WriteAllText(wmi, System.IO.File.ReadAllText(wmi).Replace(from, to));
        }

        // A property of the adapter configuration with that MAC, as wmi.txt holds it.
        public string Wmi(string mac, string property)
        {
            string block = Regex.Split(File("wmi.txt"), @"(?=^\[)", RegexOptions.Multiline)
                .First(b => b.StartsWith("[Win32_NetworkAdapterConfiguration]") && b.Contains("MACAddress=" + mac + "\n"));
            Match m = Regex.Match(block, "^" + property + "=(.*)$", RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value : null;
        }

        // A value of a registry key under HKEY_LOCAL_MACHINE, as Mono's file-backed registry holds it.
        public string Registry(string key, string name)
        {
            string file = Path.Combine(Folder, "registry", "LocalMachine", key.ToLower().Replace('\\', '/'), "values.xml");
            if (!System.IO.File.Exists(file))
                return null;
            Match m = Regex.Match(System.IO.File.ReadAllText(file), "name=\"" + name + "\"\\s*type=\"\\w+\">([^<]*)<");
            return m.Success ? m.Groups[1].Value : null;
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
