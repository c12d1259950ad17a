/*
 * Checks that, once the environment is registered, lookups return the English text, fill {0}-style
 * placeholders from the arguments, and give back the key itself when no entry matches it.
 */
using DWLManager.Startup.Resources;
using Xunit;

namespace DWLManager.Tests
{
    public sealed class StringTableTests
    {
        [Fact]
        public void ReturnsEnglishTextAndFormatsArguments()
        {
            TestEnvironment.Register();

            Assert.Equal("Date", StringTable.GetString("$Log.Date"));
            Assert.Equal("An unexpected error occurred: boom\r\nThe details were written to log.txt.",
                StringTable.GetString("Error.Unexpected", "boom", "log.txt"));
            Assert.Equal("No.Such.Key {0}", StringTable.GetString("No.Such.Key {0}"));
        }
    }
}
