using alleNor.CommonBL;
using alleNor.CommonBL.Exceptions;
using alleNor.WindowOrganizer.Tests;
using alleNor.WindowOrganizerCLI.Properties;
using System;
using System.IO;
using Xunit;

namespace alleNor.WindowOrganizerCLI.Tests
{
    public class CLITests
    {
        private static string Run(int expectedExitCode, params string[] args)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.Equal(expectedExitCode, new CLI().run(args));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        private static readonly string Help = Resources.Help + Environment.NewLine;

        [Theory]
        [InlineData("-h")]
        [InlineData("-?")]
        [InlineData("/help")]
        public void HelpReturnsZero(string key)
        {
            Assert.Equal(Help, Run(0, key, "-w"));
        }

        [Fact]
        public void ArgumentErrorsPrintTheirMessageThenHelp()
        {
            Assert.Equal(Resources.ErrWindowTitleMissing + Environment.NewLine + Help, Run(1, "-c", "screen1"));
            Assert.Equal(Resources.ErrCommandMissing + Environment.NewLine + Help, Run(1, "-w", "x"));
            Assert.Equal(Resources.ErrScreenNoMissing + Environment.NewLine + Help, Run(1, "-w", "x", "-c", "screen"));
            Assert.Equal(string.Format(Resources.ErrScreenNoInvalid_0, "X") + Environment.NewLine + Help,
                Run(1, "-w", "x", "-c", "screenX"));
            Assert.EndsWith(Environment.NewLine + Help, Run(1, "-w", "x", "-c", "Shrink"));
        }

        [Fact]
        public void KeyGivenTwicePrintsHelpAlone()
        {
            Assert.Equal(Help, Run(1, "-w", "x", "-W", "y", "-c", "screen1"));
        }

        [Fact]
        public void TitleThatNoProcessHasIsNotFound()
        {
            var title = Guid.NewGuid().ToString();
            Assert.Equal(string.Format(Resources.ErrWindowNotFound_0, title) + Environment.NewLine,
                Run(1, "-w", title, "-e", "-c", "screen1"));
        }

        [Fact]
        public void MovesTheFoundWindow()
        {
            // Under Mono every process reports "null" as its main window title, with handle 0.
            Desktop.Use("window 0 100 100 900 700");
            Run(0, "-w", "null", "-c", "screen1");
            Assert.Equal("window 0 -1180 100 -380 700", Desktop.Window(0));
        }

        [Fact]
        public void ParseParamsReadsKeysAndValues()
        {
            var p = Util.ParseParams(new[] { "-w", "a title", "/C", "screen2", "-e", "-v" });
            Assert.Equal("a title", p["W"]);
            Assert.Equal("screen2", p["c"]);
            Assert.Null(p["e"]);
            Assert.Null(p["v"]);
            Assert.Equal(4, p.Count);
        }

        [Fact]
        public void ParseParamsRejectsDuplicateAndStrayArguments()
        {
            Assert.Contains("W", Assert.Throws<DuplicateKeyException>(() => Util.ParseParams(new[] { "-w", "a", "/W" })).Message);
            Assert.Contains("stray", Assert.Throws<ArgumentException>(() => Util.ParseParams(new[] { "-w", "a", "stray" })).Message);
        }
    }
}
