using System.Linq;
using Trend.Controllers;
using Xunit;

namespace Trend.Tests
{
    public class SettingTests
    {
        [Fact]
        public void AnItemIsRenamedButNotToAnEmptyName()
        {
            string category = Shop.Unique("cat");
            string item = Shop.NewItem(category);
            string renamed = Shop.Unique("renamed");
            var controller = new SettingController();
            controller.LoadItemsByCategory(category);

            Assert.False(controller.EditItem("", item));
            Assert.Equal(new[] { item }, controller.LoadItemsByCategory(category).Select(i => i.Name));

            Assert.True(controller.EditItem(renamed, item));
            Assert.Equal(new[] { renamed }, controller.LoadItemsByCategory(category).Select(i => i.Name));
            Assert.Equal(new[] { renamed }, new SettingController().LoadItemsByCategory(category).Select(i => i.Name));
        }
    }
}
