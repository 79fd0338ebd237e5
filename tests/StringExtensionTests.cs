/*
 * Checks Contains(separator, origin) on a string list: it matches whole entries only, ignores case
 * ("eda" finds "Eda"), does not trim ("a; b" misses "b"), and returns false for a null list or an
 * empty origin.
 */
using CancelPlugin.App.Wpf.Extension;
using Xunit;

namespace CancelPlugin.Tests
{
    public class StringExtensionTests
    {
        [Theory]
        [InlineData("Yandex;Eda", "eda", true)]
        [InlineData("Yandex;Eda", "Yan", false)]
        [InlineData("a; b", "b", false)]
        [InlineData(null, "a", false)]
        [InlineData("a;b", "", false)]
        public void Contains_MatchesOriginAgainstWholeEntriesOfSemicolonList(string list, string origin, bool expected)
        {
            Assert.Equal(expected, list.Contains(';', origin));
        }
    }
}
