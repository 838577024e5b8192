using System;
using Britelio.Console;
using Xunit;

namespace Tests
{
    public class ArgumentsTests
    {
        private class TestArguments : Arguments
        {
            public TestArguments(int width, params string[] args)
                : base(args, width)
            {
                var input = new Argument("in", "The input file.", true);

                AddArgument(input);
                AddArgument(new Argument("verbose", "Prints every step of the work as it is done, with the time it took."));
                AddArgument(input.AddChildArgument(new Argument("x", "Excludes a pattern.")));
            }

            public override string DisplayHelp()
            {
                return DisplayHelp("Test tool");
            }
        }

        [Fact]
        public void ParsesSwitchesAndValues()
        {
            var arguments = new TestArguments(80, "-a", "1", "--b=2", "/c", "\"x y\"", "/flag", "/q=a=b", "/d", "k=v", "/A=9", "/last");

            Assert.Equal("1", arguments["a"]);
            Assert.Equal("2", arguments["B"]);
            Assert.Equal("x y", arguments["c"]);
            Assert.Equal("true", arguments["flag"]);
            Assert.Equal("a=b", arguments["q"]);
            Assert.Equal("k=v", arguments["d"]);
            Assert.Equal("true", arguments["last"]);
            Assert.Null(arguments["missing"]);
        }

        [Fact]
        public void ValidatesRequiredAndChildArguments()
        {
            var missing = new TestArguments(80, "/verbose");
            var orphan = new TestArguments(80, "/x=*.tmp");
            var valid = new TestArguments(80, "/in=a.txt", "/x=*.tmp");
            var help = new TestArguments(80, "/?");

            Assert.False(missing.IsValid());
            Assert.Equal("  /in        This is a required parameter." + Environment.NewLine, missing.DisplayError().ToString());
            Assert.False(orphan.IsValid());
            Assert.Contains("  /x         If this parameter is used then the parameter '/in' is required.", orphan.DisplayError().ToString());
            Assert.True(valid.IsValid());
            Assert.True(help.IsHelpRequested());
            Assert.True(help.IsValid());
        }

        [Fact]
        public void DisplaysHelp()
        {
            var lines = new TestArguments(50).DisplayHelp().Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.Equal("Test tool", lines[1]);
            Assert.Equal("Tests /in <[/x]> [/verbose]", lines[3]);
            Assert.Contains("  - Required arguments", lines);
            Assert.Contains("  /in        The input file.", lines);
            Assert.Contains("  - Optional arguments", lines);
            // The description is cut into chunks of 50 - 10 - 4 characters, each further chunk
            // indented past the name column.
            Assert.Contains("  /verbose   Prints every step of the work as it ", lines);
            Assert.Contains("             is done, with the time it took.", lines);
        }
    }
}
