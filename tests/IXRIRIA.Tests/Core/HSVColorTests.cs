using IXRIRIA.MATRIX6.Core.Util;
using Xunit;

namespace IXRIRIA.Tests.Core
{
    public class HSVColorTests
    {
        [Fact]
        public void BlueHasTheHueOfBlue()
        {
            HSVColor blue = HSVColor.GetHSVColor(0, 255, 0);
            Assert.Equal(240.0, blue.H, 3);
            Assert.Equal(1.0, blue.S, 3);
            Assert.Equal(1.0, blue.V, 3);
        }
    }
}
