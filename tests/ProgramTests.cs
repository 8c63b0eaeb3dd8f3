using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the built programs, which lie beside the tests, with standard input redirected.
    /// </summary>
    static class Programs
    {
        internal static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        internal static Process Start(string fileName, string arguments)
        {
            Process process = Process.Start(new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Folder
            });
            process.StandardInput.Close();
            return process;
        }

        /// <summary>
        /// Runs an exe with mono, stopping it after a minute, and returns its exit code and printed lines.
        /// </summary>
        internal static int Run(string exe, string arguments, out string[] lines)
        {
            using (Process process = Start("mono", exe + " " + arguments))
            {
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                Task<string> error = process.StandardError.ReadToEndAsync();
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                }
                process.WaitForExit();
                lines = (output.Result + error.Result).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                return process.ExitCode;
            }
        }
    }

    public class ConsoleProgramTests
    {
        [Fact]
        public void CountdownPrintsCompletedOnceBothWorkersHaveSignalled()
        {
            string[] lines;
            Assert.Equal(0, Programs.Run("Countdown.exe", "", out lines));
            Assert.Equal(new[] { "Deducting 1 from countdown", "Deducting 1 from countdown", "Completed" }, lines);
        }

        [Fact]
        public void SpinlockEndsWithExitCodeZeroAndPrintsNothing()
        {
            string[] lines;
            Assert.Equal(0, Programs.Run("Spinlock.exe", "", out lines));
            Assert.Empty(lines);
        }

        [Fact]
        public void DebuggingEndsWhenAKeyIsReadThoughItsTasksSleep()
        {
            string[] lines;
            Assert.Equal(0, Programs.Run("Debugging.exe", "", out lines));
            Assert.Empty(lines);
        }
    }
}
