/*
 * Exercises SettingController's handling of categories, items and stock prices against the shared
 * database. Results are read back through a new SettingController, so they show stored data rather
 * than lists one controller already holds. Each test uses unique names from Shop, so lists
 * filtered by its own category or item see only its rows.
 */
using System.Linq;
using Trend.Controllers;
using Trend.Models;
using Xunit;

namespace Trend.Tests
{
    public class SettingTests
    {
        [Fact]
        public void ACategoryAndAnItemAreAddedButNotUnderAnEmptyName()
        {
            var controller = new SettingController();
            string category = Shop.Unique("cat");
            string item = Shop.Unique("item");

            Assert.True(controller.AddCategory(category));
            Assert.True(controller.AddItem(item, category));
            // A name made only of whitespace is refused like an empty one.
            Assert.False(controller.AddCategory(" "));
            Assert.False(controller.AddItem("", category));

            // A fresh controller shows the category and item were saved, not just kept in the
            // first controller's lists.
            var fresh = new SettingController();
            Assert.Contains(category, fresh.GetCategorise().Select(c => c.Name));
            Assert.Equal(new[] { item }, fresh.LoadItemsByCategory(category).Select(i => i.Name));
        }

        [Fact]
        public void AnItemIsRenamedButNotToAnEmptyName()
        {
            string category = Shop.Unique("cat");
            string item = Shop.NewItem(category);
            // One stock row, so the rename can be checked to carry the stock along.
            Shop.AddStock(item, 10, 15, 1);
            string renamed = Shop.Unique("renamed");
            var controller = new SettingController();
            // Fills this controller's item list before the edits run.
            controller.LoadItemsByCategory(category);

            Assert.False(controller.EditItem("", item));
            // The refused rename leaves the name unchanged.
            Assert.Equal(new[] { item }, controller.LoadItemsByCategory(category).Select(i => i.Name));

            Assert.True(controller.EditItem(renamed, item));
            Assert.Equal(new[] { renamed }, controller.LoadItemsByCategory(category).Select(i => i.Name));
            // The new name is stored, not only changed in this controller's list.
            Assert.Equal(new[] { renamed }, new SettingController().LoadItemsByCategory(category).Select(i => i.Name));
            // The stock row now carries the new name and still holds 1 piece.
            Assert.Equal(1, Assert.Single(Shop.Stock(renamed)).Amount);
        }

        [Fact]
        public void AnItemAndACategoryAreDeleted()
        {
            var controller = new SettingController();
            string category = Shop.Unique("cat");
            controller.AddCategory(category);
            string kept = Shop.NewItem(category);
            string deleted = Shop.NewItem(category);

            // Only the named item goes; the other item of the category stays.
            controller.DeleteItem(deleted);
            Assert.Equal(new[] { kept }, new SettingController().LoadItemsByCategory(category).Select(i => i.Name));

            // After deletion a fresh controller no longer lists the category.
            controller.DeleteCategory(category);
            Assert.DoesNotContain(category, new SettingController().GetCategorise().Select(c => c.Name));
        }

        [Fact]
        public void TheInventoryListSumsAnItemsRowsAtTheLastRowsPrices()
        {
            string item = Shop.NewItem(Shop.Unique("cat"));
            // Two rows of one item: 2 at 10 and 15, then 3 at 12 and 18.
            Shop.AddStock(item, 10, 15, 2);
            Shop.AddStock(item, 12, 18, 3);
            var controller = new SettingController();

            // The summary for the item is 2 + 3 = 5 pieces at the later row's prices, 12 and 18.
            controller.LoadInventoryList();

            Inventory summary = controller.InventoryList.Single(i => i.Item_Name == item);
            Assert.Equal(5, summary.Amount);
            Assert.Equal(12, summary.BuyingPrice);
            Assert.Equal(18, summary.SellingPrice);
        }

        [Fact]
        public void ANewSellingPriceIsSetOnEveryRowOfTheItem()
        {
            string item = Shop.NewItem(Shop.Unique("cat"));
            Shop.AddStock(item, 10, 15, 2);
            Shop.AddStock(item, 12, 18, 3);
            var controller = new SettingController();
            controller.LoadInventoryList();

            // The new price is given by editing the item's summary entry; UpdateSellingPrice takes
            // it from the list.
            controller.InventoryList.Single(i => i.Item_Name == item).SellingPrice = 20.5f;
            controller.UpdateSellingPrice();

            // Both stored rows get 20.5, not only the later row whose prices the summary showed.
            Assert.All(Shop.Stock(item), row => Assert.Equal(20.5f, row.SellingPrice));
        }
    }
}
