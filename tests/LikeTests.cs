using DWLManager.Core.Runtime;
using Xunit;

namespace DWLManager.Tests
{
    public sealed class LikeTests
    {
        private sealed class Named : IStringComparable
        {
            public string StringValue { get; set; }
        }

        [Fact]
        public void WildcardsMatchIgnoringCase()
        {
            Assert.True("www.Doujinstyle.com".Like("*doujinstyle.com"));
            Assert.True("file1.zip".Like("file?.zip"));
            Assert.False("file12.zip".Like("file?.zip"));
            Assert.False("a.b".Like("a?b.c"));
            Assert.False("a+b".Like("a.b"));
            Assert.False("anything".Like(null));
            Assert.False("anything".Like(string.Empty));
        }

        [Fact]
        public void SlikeMatchesAValueAgainstTheItemsPattern()
        {
            var host = new Named { StringValue = "*.example.com" };

            Assert.True(host.Slike("ftp.example.com"));
            Assert.False(host.Slike("example.org"));
        }
    }
}
