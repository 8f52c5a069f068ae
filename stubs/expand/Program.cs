// Stand-in for Windows' expand.exe as the suite runs it to extract CAB files:
//   expand -F:<files> <cab> <destination>   the files whose name matches (wildcards * and ?)
//   expand -r <cab> <destination>           every file
// The files keep the CAB's folders under the destination. The CAB is read with cabextract
// (Debian package cabextract), found on the PATH. The exit code is 0 on success.
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Expand
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string filter = "*";
            string cab = null;
            string destination = null;
            foreach (string arg in args)
            {
                if (arg.StartsWith("-F:", StringComparison.OrdinalIgnoreCase))
                {
                    filter = arg.Substring(3);
                }
                else if (arg.StartsWith("-"))
                {
                    continue;
                }
                else if (cab == null)
                {
                    cab = arg;
                }
                else
                {
                    destination = arg;
                }
            }
            if (cab == null || destination == null || !File.Exists(cab))
            {
                Console.Error.WriteLine("usage: expand [-r] [-F:files] source destination");
                return 1;
            }

            string temp = Path.Combine(Path.GetTempPath(), "expand-" + Guid.NewGuid().ToString("N"));
            try
            {
                var info = new ProcessStartInfo("cabextract", "-q -d \"" + temp + "\" \"" + cab + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardError = true
                };
                using (Process process = Process.Start(info))
                {
                    string error = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                    {
                        Console.Error.WriteLine(error);
                        return process.ExitCode;
                    }
                }

                var pattern = new Regex("^" + Regex.Escape(filter).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
                foreach (string file in Directory.GetFiles(temp, "*", SearchOption.AllDirectories))
                {
                    if (!pattern.IsMatch(Path.GetFileName(file)))
                    {
                        continue;
                    }
                    string target = Path.Combine(destination, file.Substring(temp.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target, true);
                    Console.WriteLine("Expanding " + cab + " to " + target);
                }
                return 0;
            }
            finally
            {
                if (Directory.Exists(temp))
                {
                    Directory.Delete(temp, true);
                }
            }
        }
    }
}
