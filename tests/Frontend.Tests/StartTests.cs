using Xunit;

namespace Frontend.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstLaunchRegistersSyncsAndAsksForPromoCode()
        {
            using (var app = new AppSession())
            {
                app.Run("wait");
                Assert.Contains("Do you have a promo code?", app.Screen);
                Assert.Single(app.Server.Partner.Clients);
            }
        }
    }
}
