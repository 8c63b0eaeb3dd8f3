/*
 * Runs the built console programs under mono and checks their exit codes and printed lines. Tests
 * that need a server first start one (MovieService or the azurite table emulator), wait for its
 * ready line, and kill it in a finally block so it never outlives the test. The HelloWF tests also
 * invoke workflows in process through WorkflowInvoker.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Chapter6.HelloWF;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the built programs, which lie beside the tests, with standard input redirected.
    /// </summary>
    static class Programs
    {
        /// <summary>
        /// The test assembly's folder: the programs are run from it, it is their working directory,
        /// and Films.txt is written into it.
        /// </summary>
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
            // Closing standard input right away leaves the child no input to wait for on it.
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
                // Both pipes are drained asynchronously before waiting, so the child cannot block
                // on a full stderr pipe while only stdout is being read, or the reverse.
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                Task<string> error = process.StandardError.ReadToEndAsync();
                // After 60000 ms the child is killed. The untimed wait that follows makes sure it
                // has really exited before ExitCode is read.
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                }
                process.WaitForExit();
                // Stdout comes first and stderr after it. Empty entries are dropped, so
                // "Completed\n" gives just ["Completed"]. A '\r' is not removed.
                lines = (output.Result + error.Result).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                return process.ExitCode;
            }
        }

        /// <summary>
        /// Starts a service and returns once it has printed a line that says it is ready.
        /// </summary>
        internal static Process StartService(string fileName, string arguments, string ready)
        {
            Process process = Start(fileName, arguments);
            string line;
            // Stops at the first line containing the ready text. If the output ends first,
            // ReadLine gives null and the process is returned anyway. Later output is never read.
            while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains(ready))
            {
            }
            return process;
        }

        internal static void Stop(Process service)
        {
            // Waiting after Kill ensures the port and files are released before the next test.
            service.Kill();
            service.WaitForExit();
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

    public class MemoryMappedReadTests
    {
        [Fact]
        public void ReaderPrintsTheTextThatTheWriterPutInTheRegion()
        {
            string[] lines;
            // The quotes make mono pass the text as a single argument.
            Assert.Equal(0, Programs.Run("MemoryMappedWrite.exe", "\"Hello from the writer\"", out lines));
            Assert.Equal(new[] { "Hello from the writer" }, lines);
        }

        [Fact]
        public void ReaderStartedAloneFailsWithFileNotFoundException()
        {
            string[] lines;
            Assert.NotEqual(0, Programs.Run("MemoryMappedRead.exe", "", out lines));
            // Checks the second line of the combined output.
            Assert.Contains("System.IO.FileNotFoundException", lines[1]);
        }
    }

    public class GetMovieCSharpTests
    {
        [Fact]
        public void ClientPrintsFilmOneAsTheServiceReadsItFromItsData()
        {
            // Film 1 is listed second, so the expected "The Abyss" shows that the service looks
            // films up by ID and not by position.
            File.WriteAllText(Path.Combine(Programs.Folder, "Films.txt"), "2,Aliens\n1,The Abyss\n");
            Process service = Programs.StartService("mono", "MovieService.exe", "Listening");
            try
            {
                string[] lines;
                Assert.Equal(0, Programs.Run("GetMovieCSharp.exe", "", out lines));
                Assert.Equal(new[] { "{\"FilmID\":1,\"Title\":\"The Abyss\"}" }, lines);
            }
            finally
            {
                Programs.Stop(service);
            }
        }

        [Fact]
        public void ClientWithNoServiceRunningFailsWithWebException()
        {
            string[] lines;
            // No service is started here, so the client's request has nothing to connect to.
            Assert.NotEqual(0, Programs.Run("GetMovieCSharp.exe", "", out lines));
            Assert.Contains("System.Net.WebException", lines[1]);
        }
    }

    public class WebRole1Tests
    {
        [Fact]
        public void ExampleSavesTheFilmsAndReadsThemBackFromTheTable()
        {
            string root = Programs.Folder;
            // Walks up from the test folder to the one holding package.json, where
            // node_modules/.bin sits. TrimEnd removes a trailing '/' so that GetDirectoryName
            // yields the parent.
            while (!File.Exists(Path.Combine(root, "package.json")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            Process azurite = Programs.StartService(Path.Combine(root, "node_modules/.bin/azurite-table"),
                "--tableHost 127.0.0.1 --tablePort 10002 --inMemoryPersistence --disableTelemetry", "successfully started");
            try
            {
                string[] lines;
                // Arguments are id/title pairs. "Blade Runner" is quoted to stay one argument, and
                // each pair is expected back as one line.
                Assert.Equal(0, Programs.Run("WebRole1.Example.exe", "7 Alien 8 \"Blade Runner\"", out lines));
                Assert.Equal(new[] { "7 Alien", "8 Blade Runner" }, lines);
            }
            finally
            {
                Programs.Stop(azurite);
            }
        }
    }

    public class HelloWFTests
    {
        [Fact]
        public void WorkflowWritesTheBookingAndSavesIt()
        {
            string[] lines;
            Assert.Equal(0, Programs.Run("HelloWF.exe", "", out lines));
            Assert.Equal(new[] { "Booking film", "Terminator", "showing on" }, lines.Take(3));
            DateTime showingDate;
            // The showing date varies, so only its parseability is checked.
            Assert.True(DateTime.TryParse(lines[3], out showingDate));
            Assert.Equal(new[] { "number of tickets", "3" }, lines.Skip(4).Take(2));
            // Whatever lines come between, the output must end with these two.
            Assert.Equal(new[] { "Saved booking", "Terminator" }, lines.Skip(lines.Length - 2));
        }

        [Fact]
        public void InputThatIsNoArgumentOfTheWorkflowIsRejected()
        {
            Dictionary<string, object> inputs = new Dictionary<string, object> { { "Film", "Terminator" } };
            // "Film" is not an argument of Workflow1, so invoking with it must fail before the
            // workflow runs.
            Assert.Throws<ArgumentException>(() => WorkflowInvoker.Invoke(new Workflow1(), inputs));
        }

        [Fact]
        public void FreeBookingPromotionMakesSomeBookingsFreeAndMostNot()
        {
            Dictionary<string, object> inputs = new Dictionary<string, object> { { "BookingReference", "Terminator" } };
            // Each of the 2000 runs makes a fresh invocation. Between 1 and 100 free bookings
            // (0.05% to 5%) passes, so the result is random but bounded.
            int free = Enumerable.Range(0, 2000).Count(i => (bool)WorkflowInvoker.Invoke(new FreeBookingPromotion(), inputs)["FreeBooking"]);
            Assert.InRange(free, 1, 100);
        }
    }
}
