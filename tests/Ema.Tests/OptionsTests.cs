/*
 * Runs the tool with switches it rejects and checks four things: it prints the message and the
 * usage text, it exits with code 1, and it never prints the banner that a scan would show.
 */
using Xunit;

namespace Ema.Tests
{
    public class OptionsTests
    {
        [Theory]
        [InlineData("--delaystart=601", "Invalid delay start value supplied: 601 secs.")]
        [InlineData("--delaystart=-1", "Invalid delay start value supplied: -1 secs.")]
        [InlineData("--delayterm=700", "Invalid delay termination value supplied: 700 secs.")]
        [InlineData("--nosuchswitch", "Option 'nosuchswitch' is unknown.")]
        public void BadSwitchesPrintUsageAndExitWithOneBeforeAnyScan(string arguments, string message)
        {
            var (exitCode, output) = ToolRun.Run(arguments);

            // The output is the assertion message, so a failure shows what the tool printed.
            Assert.True(exitCode == 1, output);
            Assert.Contains(message, output);
            Assert.Contains("--delayterm", output);
            Assert.DoesNotContain("Intel EMA Configuration Tool", output);
        }
    }
}
