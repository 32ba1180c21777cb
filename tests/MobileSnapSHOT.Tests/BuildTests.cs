using Xunit;

namespace MobileSnapSHOT.Tests
{
    public class BuildTests
    {
        [Fact]
        public void VectorMathIsReal()
        {
            Assert.Equal(5f, new UnityEngine.Vector3(3, 4, 0).magnitude, 3);
        }
    }
}
