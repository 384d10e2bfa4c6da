/*
 * Checks, against the stored accounts, that LoginController accepts the manager with password
 * admin123 and refuses a wrong password.
 */
using Trend.Controllers;
using Xunit;

namespace Trend.Tests
{
    public class LoginTests
    {
        [Fact]
        public void ManagerLogsInWithSeededPasswordAndNotWithAWrongOne()
        {
            var controller = new LoginController();

            Assert.True(controller.Login("المدير", "admin123"));
            Assert.False(controller.Login("المدير", "wrong"));
        }
    }
}
