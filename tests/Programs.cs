/*
 * Finds the repository root and runs the project's bash scripts from it with their output
 * captured. The root is found once, by walking up from the test binaries' folder to the first
 * folder that holds Backend.slnx. Run waits for a script, asserts that it exited with 0 and
 * returns its standard output. ConsoleClientRun runs the console client's script once for each
 * test collection that uses the "Database" fixture.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the project's start commands as the README gives them.
    /// </summary>
    public static class Programs
    {
        public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);

        private static string FindRoot(string dir)
        {
            // BaseDirectory ends in a slash, and without TrimEnd GetDirectoryName would return the
            // same folder, so the walk would never go up.
            return File.Exists(Path.Combine(dir, "Backend.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
        }

        public static Process Start(string script, params string[] args)
        {
            // Arguments are joined with spaces and not quoted, so an argument that contains a
            // space reaches the script as two.
            var info = new ProcessStartInfo("bash", script + " " + string.Join(" ", args))
            {
                WorkingDirectory = Root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            return Process.Start(info);
        }

        public static string Run(string script)
        {
            using (var process = Start(script))
            {
                // Standard error is read asynchronously while standard output is read to its end,
                // so neither pipe can fill up and stall the script.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, script + " failed: " + output + error.Result);
                return output;
            }
        }
    }

    /// <summary>
    /// The console client run once as the README starts it; it also makes the database that the
    /// ORM tests use.
    /// </summary>
    public class ConsoleClientRun
    {
        public string Output { get; private set; }

        public ConsoleClientRun()
        {
            Output = Programs.Run("005_MelsatecConsoleClient/start.sh");
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<ConsoleClientRun>
    {
    }
}
