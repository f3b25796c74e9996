using BaseUtilsNew;
using Xunit;

namespace BaseUtilsNew.Tests
{
    public class EwebUtilsTests
    {
        [Fact]
        public void PathsGoToThePlaceholderAndBack()
        {
            string tab = EwebUtils.EwebIpToTab("<img src=\"http://eweb.local/SCPZ/image/a.gif\">", "eweb.local", "SCPZ");
            Assert.Equal("<img src=\"http://[$]/SCPZ/image/a.gif\">", tab);
            Assert.Equal("<img src=\"http://site.local/SCPZ/image/a.gif\">", EwebUtils.EwebTabToIp(tab, "site.local", "SCPZ"));
            Assert.Equal("<img src=\"http://site.local/SCPZ/image/a.gif\">", EwebUtils.EwebTabToIp(tab, "http://site.local", "SCPZ"));
        }
    }
}
