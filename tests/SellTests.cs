/*
 * Exercises HomeController's selling side against the shared database: bill validation, the item
 * list of a category, customer lookup and undoing a sale. Each test makes its own category, item
 * or customer under a fresh unique name through Shop, so rows left by other tests or earlier runs
 * don't change the results. Deleting a bill goes through reflection, because DeleteBillById is
 * reached only as a non-public instance method.
 */
using System.Linq;
using Trend.Controllers;
using Trend.Models;
using Xunit;

namespace Trend.Tests
{
    public class SellTests
    {
        /// <summary>
        /// Messages are matched with Assert.Contains, so these only need to be part of what
        /// CheckBillValidation returns for a bad line.
        /// </summary>
        private const string AmountError = "خطأ فى عدد صنف";
        private const string PriceError = "خطأ فى سعر صنف";

        [Fact]
        public void BillValidationRefusesAnEmptyBillAnAmountAboveTheSummedStockAndAZeroPrice()
        {
            string item = Shop.NewItem(Shop.Unique("cat"));
            // Two stock rows of one item at different buying prices, 3 and 4 pieces, 7 in all.
            Shop.AddStock(item, 10, 15, 3);
            Shop.AddStock(item, 11, 15, 4);
            var controller = new HomeController();

            // With no lines added, validation reports an empty bill instead of passing.
            Assert.Contains("فارغة", controller.CheckBillValidation());

            // The line names the second row's buying price but asks for all 7 pieces, so passing
            // shows the limit is the stock summed across rows.
            var line = new SellingBill { Item_Name = item, BuyingPrice = 11, SellingPrice = 15, Amount = 7 };
            controller.SingleSellingBill.Add(line);
            // An empty string is the valid result.
            Assert.Equal("", controller.CheckBillValidation());

            // One more than the 7 in stock gives the amount error.
            line.Amount = 8;
            Assert.Contains(AmountError, controller.CheckBillValidation());

            // The amount is back within stock, so only the zero selling price can cause the error.
            line.Amount = 1;
            line.SellingPrice = 0;
            Assert.Contains(PriceError, controller.CheckBillValidation());
        }

        [Fact]
        public void ItemsOfACategoryLeaveOutAnItemWithNoStock()
        {
            string category = Shop.Unique("cat");
            string inStock = Shop.NewItem(category);
            // Given the category but never stocked, so it must be left out of the list.
            string soldOut = Shop.NewItem(category);
            Shop.AddStock(inStock, 10, 15, 2);

            var names = new HomeController().LoadItemsByCategory(category).Select(i => i.Name).ToList();

            Assert.Equal(new[] { inStock }, names);
        }

        [Fact]
        public void CustomerInfoIsTheCustomerWithThatNumber()
        {
            var customer = new Customer { Name = Shop.Unique("customer"), MobileNumber = "0100" };
            using (var context = new DataContext())
            {
                context.Customers.Add(customer);
                context.SaveChanges();
            }

            // The Id was filled in by SaveChanges when the customer was inserted.
            Customer found = new HomeController().GetCustomerInfo(customer.Id);

            Assert.Equal(customer.Name, found.Name);
            Assert.Equal("0100", found.MobileNumber);
        }

        [Fact]
        public void DeletingASaleOfAnItemsLastPiecesPutsThemBackIntoANewStockRow()
        {
            string item = Shop.NewItem(Shop.Unique("cat"));
            // SellOut sells the item's 2 pieces at 20 and 25 and removes the emptied row, so no
            // stock remains.
            int billId = Shop.SellOut(item);
            Assert.Empty(Shop.Stock(item));

            // With the old row gone, deleting the bill has to create a new row from the sold
            // line's amount and prices.
            Shop.Invoke(new HomeController(), "DeleteBillById", "Selling", billId);

            Inventory row = Assert.Single(Shop.Stock(item));
            Assert.Equal(2, row.Amount);
            Assert.Equal(20, row.BuyingPrice);
            Assert.Equal(25, row.SellingPrice);
            using (var context = new DataContext())
            {
                Assert.Empty(context.SellBills.Where(b => b.Id == billId).ToList());
            }
        }
    }
}
