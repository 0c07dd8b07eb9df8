/*
 * Runs PAlogin.exe as its own process from a fresh temp folder, writing options.xml beside it
 * before each run, and checks what it prints on standard output and standard error. Output is also
 * what InstallerTests uses to run chmod and stat.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class PAloginTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PAloginTests()
        {
            Directory.CreateDirectory(folder);
            File.Copy("PAlogin.exe", Path.Combine(folder, "PAlogin.exe"));
        }

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// The tests set the User ID attribute either to the lowercased current user name or to a
        /// name that differs from it.
        /// </summary>
        static string Options(string userId) =>
            "<OPTIONS><PersonalAnalytics><AgentID>BOARD-7</AgentID><User ID='" + userId
            + "'><Username>ann@example.com</Username><Password>x</Password></User></PersonalAnalytics></OPTIONS>";

        (string output, string error) Run(string options, string arguments)
        {
            File.WriteAllText(Path.Combine(folder, "options.xml"), options);
            return Output(Path.Combine(folder, "PAlogin.exe"), arguments);
        }

        // Starts a program and returns what it wrote on standard output and standard error.
        internal static (string output, string error) Output(string file, string arguments)
        {
            var start = new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEnd();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                return (output, error);
            }
        }

        [Fact]
        public void PrintsTheDeviceIdAndTheArguments()
        {
            var (output, error) = Run(Options(Environment.UserName.ToLower()), "alpha beta");
            // Each argument comes on its own line after the device ID taken from AgentID; the
            // final newline leaves an empty last piece after Split.
            Assert.Equal(new[] { "#DeviceID: BOARD-7", "alpha", "beta", "" }, output.Split('\n'));
            Assert.Equal("", error);
        }

        [Theory]
        [InlineData(true, "alpha")]
        [InlineData(false, "alpha beta")]
        public void ReportsAFailureInOneLine(bool userPresent, string arguments)
        {
            var (_, error) = Run(Options(userPresent ? Environment.UserName.ToLower() : "someone-else"), arguments);
            // Trailing newlines are cut so that Single counts only lines of text; a single
            // argument with the user present and two arguments without it must each give exactly
            // one line.
            var lines = error.TrimEnd('\n').Split('\n');
            Assert.Single(lines);
            Assert.StartsWith("Failed to read data file: System.", lines[0]);
        }
    }
}
