/*
 * Checks that EwebIpToTab replaces the host standing before a given folder with the [$]
 * placeholder, and that EwebTabToIp writes a chosen host back in its place. Markup pointing at
 * other hosts stays as it was.
 */
using BaseUtilsNew;
using Xunit;

namespace BaseUtilsNew.Tests
{
    public class EwebUtilsTests
    {
        [Fact]
        public void PathsGoToThePlaceholderAndBack()
        {
            // The host eweb.local before /SCPZ/ becomes [$], and the scheme and path stay.
            string tab = EwebUtils.EwebIpToTab("<img src=\"http://eweb.local/SCPZ/image/a.gif\">", "eweb.local", "SCPZ");
            Assert.Equal("<img src=\"http://[$]/SCPZ/image/a.gif\">", tab);
            Assert.Equal("<img src=\"http://site.local/SCPZ/image/a.gif\">", EwebUtils.EwebTabToIp(tab, "site.local", "SCPZ"));
            Assert.Equal("<img src=\"http://site.local/SCPZ/image/a.gif\">", EwebUtils.EwebTabToIp(tab, "http://site.local", "SCPZ"));
            // Only the src that holds the host and folder is rewritten; the markup before it stays.
            string two = "<img src=\"http://other.local/x.gif\"><img src=\"http://eweb.local/SCPZ/a.gif\">";
            // The first img has no /SCPZ/ folder, so its other.local host stays.
            string twoTab = EwebUtils.EwebIpToTab(two, "eweb.local", "SCPZ");
            Assert.Equal("<img src=\"http://other.local/x.gif\"><img src=\"http://[$]/SCPZ/a.gif\">", twoTab);
            Assert.Equal("<img src=\"http://other.local/x.gif\"><img src=\"http://site.local/SCPZ/a.gif\">", EwebUtils.EwebTabToIp(twoTab, "site.local", "SCPZ"));
        }
    }
}
