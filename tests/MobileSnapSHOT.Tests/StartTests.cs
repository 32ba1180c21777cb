using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace MobileSnapSHOT.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashGivesWayToTheTitleWithItsButtons()
        {
            using (App app = new App())
            {
                Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
                app.Do("wait 3.5");
                Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
                Assert.NotNull(App.Find("Demo Button"));
                Assert.NotNull(App.Find("Exit Button"));
            }
        }
    }
}
