/*
 * Runs FParser.dll from the test output folder under dotnet, the same way a user would, with the
 * working directory set to a temp folder unique to this instance. Run writes the script to
 * script.fs and passes that name as the only argument. Each call returns stdout with line endings
 * normalized, together with the exit code.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace FParser.Tests
{
    /// <summary>
    /// Starts the built FParser.dll with dotnet, as a user does, in a fresh temp folder.
    /// </summary>
    public class ScriptRunner
    {
        /// <summary>
        /// The folder is created as soon as the runner is constructed, and the hyphen-free GUID
        /// keeps its name unique.
        /// </summary>
        public string Folder { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "fparser-" + Guid.NewGuid().ToString("N"))).FullName;

        public string Write(string name, string text)
        {
            File.WriteAllText(Path.Combine(Folder, name), text);
            // Returning the bare name lets it be passed straight on as an argument, because the
            // process runs inside Folder.
            return name;
        }

        public (string Output, int ExitCode) Start(string arguments, string stdin = "")
        {
            var info = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = Folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "FParser.dll"));
            // Arguments are split on spaces, so an argument that contains a space cannot be
            // passed; empty pieces are dropped.
            foreach (var argument in arguments.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                info.ArgumentList.Add(argument);

            using (var process = Process.Start(info))
            {
                process.StandardInput.Write(stdin);
                // Closing stdin makes any read beyond the given text hit end of input rather than
                // block.
                process.StandardInput.Close();
                // Both streams are read asynchronously before the wait, so a full pipe buffer
                // cannot stall the child. The stderr text is collected but never returned.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(30000))
                {
                    // After 30 seconds, the whole process tree is killed and the test fails with a
                    // timeout.
                    process.Kill(true);
                    throw new TimeoutException("FParser did not end: " + arguments);
                }
                error.Wait();
                // Replacing CRLF lets the expected "\n" strings match on Windows too.
                return (output.Result.Replace("\r\n", "\n"), process.ExitCode);
            }
        }

        public (string Output, int ExitCode) Run(string script, string stdin = "")
        {
            // Every Run overwrites the same script.fs, so a later call in the same test replaces
            // the earlier script.
            return Start(Write("script.fs", script), stdin);
        }
    }
}
