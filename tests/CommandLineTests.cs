/*
 * Checks the command-line parser on a bare quoted URL and on switches, and how it reports unknown
 * switches and switches that are left without a value.
 */
using DWLManager.Startup.CommandLine;
using Xunit;

namespace DWLManager.Tests
{
    public sealed class CommandLineTests
    {
        [Fact]
        public void BareUrlAndSwitchesAreRead()
        {
            var parser = new CommandLineParser();
            // A lone quoted argument is read as the URL with its quotes removed, and it counts as
            // no switch.
            var bare = parser.Parse<CommandLineProperties>(new[] { "\"http://host/file.zip\"" });
            Assert.Equal("http://host/file.zip", bare.Url);
            Assert.False(parser.FoundSwitches);

            parser = new CommandLineParser();
            // Both the - and / prefixes are accepted.
            var props = parser.Parse<CommandLineProperties>(new[] { "-url", "http://host/a.zip", "/minimize", "-errorlog", "log.txt" });
            Assert.Empty(parser.Errors);
            Assert.True(parser.FoundSwitches);
            Assert.Equal("http://host/a.zip", props.Url);
            Assert.True(props.Minimize);
            Assert.Equal("log.txt", props.ErrorLog);
        }

        [Fact]
        public void UnknownSwitchAndMissingValueAreReported()
        {
            var parser = new CommandLineParser();
            // -errorlog is followed by another switch, so it has no value; -minimize takes none
            // and adds no error.
            parser.Parse<CommandLineProperties>(new[] { "-x", "-errorlog", "-minimize" });

            Assert.Equal(new[] { SwitchErrorType.UnrecognizedSwitch, SwitchErrorType.MissingValue },
                parser.Errors.ConvertAll(e => e.ErrorType).ToArray());
            Assert.Contains("Type=UnrecognizedSwitch;Source=-x", parser.Errors.ToString());
        }
    }
}
