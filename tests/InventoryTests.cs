/*
 * Checks InventoryController's purchase path. Save books each line into the item's stock row with
 * the same buying price, or into a new row. It also records the bill lines and the bill's total.
 * CheckBillValidation returns an empty string for a sound line, and an error naming the amount or
 * the price otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Trend.Controllers;
using Trend.Models;
using Xunit;

namespace Trend.Tests
{
    public class InventoryTests
    {
        /// <summary>
        /// Saves a purchase bill of one line, as the inventory page does after validation.
        /// </summary>
        private static void Buy(string item, float buyingPrice, float sellingPrice, int amount)
        {
            var controller = new InventoryController();
            controller.SingleBuyingBill = new List<BuyingBill>
            {
                new BuyingBill { Item_Name = item, BuyingPrice = buyingPrice, SellingPrice = sellingPrice, Amount = amount }
            };
            // The totals go to Save as text: the buying and selling price, each times the amount.
            // For example, 12.3 times 5 gives the 61.5 checked below.
            controller.Save((buyingPrice * amount).ToString(), (sellingPrice * amount).ToString());
        }

        [Fact]
        public void APurchaseAddsToTheRowOfTheSameBuyingPriceAndMakesARowForANewPrice()
        {
            string item = Shop.NewItem(Shop.Unique("cat"));

            Buy(item, 12.3f, 15.7f, 5);
            Buy(item, 12.3f, 15.7f, 3);
            Buy(item, 13.1f, 16.2f, 2);

            List<Inventory> stock = Shop.Stock(item);
            // The two purchases at 12.3 share one row, 5 + 3 = 8, while the one at 13.1 makes a
            // second row.
            Assert.Equal(2, stock.Count);
            Assert.Equal(8, stock[0].Amount);
            Assert.Equal(12.3f, stock[0].BuyingPrice);
            Assert.Equal(2, stock[1].Amount);
            Assert.Equal(13.1f, stock[1].BuyingPrice);
            using (var context = new DataContext())
            {
                var lines = context.BuyingBills.Where(b => b.Item_Name == item).ToList();
                // Stock rows merge but bill lines don't: every purchase leaves its own line, read
                // back here in Id order.
                Assert.Equal(new[] { 5, 3, 2 }, lines.OrderBy(b => b.Id).Select(b => b.Amount));
                int billId = lines[0].BuyBill_Id;
                Assert.Equal(61.5f, context.BuyBills.Single(b => b.Id == billId).TotalBuyPrice);
            }
        }

        [Fact]
        public void PurchaseValidationRefusesAnAmountOfZeroAndAPriceOfZero()
        {
            // The item "any" has no stock, yet a line with a positive amount and prices passes, so
            // purchases are not held to stock.
            var controller = new InventoryController();
            var line = new BuyingBill { Item_Name = "any", BuyingPrice = 10, SellingPrice = 15, Amount = 1 };
            controller.SingleBuyingBill = new List<BuyingBill> { line };
            Assert.Equal("", controller.CheckBillValidation());

            line.Amount = 0;
            Assert.Contains("خطأ فى عدد صنف", controller.CheckBillValidation());

            line.Amount = 1;
            line.BuyingPrice = 0;
            Assert.Contains("خطأ فى سعر صنف", controller.CheckBillValidation());

            line.BuyingPrice = 10;
            // Both prices are checked, so a zero selling price is refused just as a zero buying
            // price is.
            line.SellingPrice = 0;
            Assert.Contains("خطأ فى سعر صنف", controller.CheckBillValidation());
        }
    }
}
