using System.Linq;
using IXRIRIA.ZENRELIO.Core.Util;
using Xunit;

namespace IXRIRIA.Tests.Core
{
    public class StringSplitterTests
    {
        [Fact]
        public void SplitOnACharKeepsTheTextAfterTheLastSeparator()
        {
            var splitter = new StringSplitter(4);
            Assert.Equal(3, splitter.Split("a,b,c", ','));
            Assert.Equal(new[] { "a", "b", "c" }, splitter.Results.Take(3));
            Assert.Equal(1, splitter.Split("abc", ','));
            Assert.Equal("abc", splitter.Results[0]);
        }
    }
}
