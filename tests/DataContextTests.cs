/*
 * Checks that DataContext.Refresh brings a row it tracks up to a value that another context saved,
 * while an unsaved added entity is also being tracked.
 */
using System.Linq;
using Trend.Controllers;
using Xunit;

namespace Trend.Tests
{
    public class DataContextTests
    {
        [Fact]
        public void RefreshShowsAValueChangedByAnotherContextAndSkipsAnUnsavedRow()
        {
            string item = Shop.NewItem(Shop.Unique("cat"));
            Shop.AddStock(item, 10, 15, 2);
            var reader = new DataContext();
            var row = reader.Inventory.Single(p => p.Item_Name == item);

            using (var writer = new DataContext())
            {
                writer.Inventory.Single(p => p.Item_Name == item).Amount = 9;
                writer.SaveChanges();
            }
            // This customer stays added and unsaved, so it has no database row for Refresh to read
            // back.
            reader.Customers.Add(new Models.Customer { Name = Shop.Unique("customer") });
            reader.Refresh();

            Assert.Equal(9, row.Amount);
        }
    }
}
