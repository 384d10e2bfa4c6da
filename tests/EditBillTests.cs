using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Trend.Controllers;
using Trend.Models;
using Xunit;

namespace Trend.Tests
{
    public class EditBillTests
    {
        /// <summary>
        /// The controller's constructor takes the EditBill window, a WPF type that can't load
        /// here; this sets what that constructor sets, without the window.
        /// </summary>
        private static EditBillController NewController(string billType)
        {
            var controller = (EditBillController)RuntimeHelpers.GetUninitializedObject(typeof(EditBillController));
            controller._Context = new DataContext();
            controller.SellingBillList = new List<SellingBill>();
            controller.BuyingBillList = new List<BuyingBill>();
            controller.OldSellingBillList = new List<SellingBill>();
            controller.OldBuyingBillList = new List<BuyingBill>();
            controller.setBillType(billType);
            return controller;
        }

        /// <summary>
        /// Runs UpdateBill, the save of an edit, up to its last step, UpdateSummary, which writes
        /// to the window's labels and so can't load here.
        /// </summary>
        private static void SaveEdit(EditBillController controller, int billId, string billType)
        {
            Exception thrown = Assert.ThrowsAny<Exception>(() => Shop.Invoke(controller, "UpdateBill", billId, billType));
            Assert.IsType<TypeLoadException>(thrown.InnerException);
        }

        /// <summary>
        /// A line may reach the item's stock, summed over its rows, plus what the bill held of it
        /// before the edit; an item sold out counts as no stock.
        /// </summary>
        [Fact]
        public void LinesAreHeldToTheStockPlusTheAmountBeforeTheEditAndAPositivePrice()
        {
            string item = Shop.NewItem(Shop.Unique("cat"));
            Shop.AddStock(item, 10, 15, 2);
            Shop.AddStock(item, 12, 15, 3);
            string soldOut = Shop.NewItem(Shop.Unique("cat"));

            EditBillController selling = NewController("Selling");
            selling.OldSellingBillList.Add(new SellingBill { Item_Name = item, BuyingPrice = 10, Amount = 4 });
            selling.OldSellingBillList.Add(new SellingBill { Item_Name = soldOut, BuyingPrice = 20, Amount = 2 });
            var sold = new SellingBill { Item_Name = item, BuyingPrice = 10, SellingPrice = 15, Amount = 9 };
            selling.SellingBillList.Add(sold);
            selling.SellingBillList.Add(new SellingBill { Item_Name = soldOut, BuyingPrice = 20, SellingPrice = 25, Amount = 1 });
            Assert.Equal("", selling.CheckBillValidation());
            sold.Amount = 10;
            Assert.Contains("خطأ فى عدد صنف " + item + " العدد الذى تم ادخاله يجب ان يكون اكبر من الصفر و اقل من العدد الموجود و يساوى 9", selling.CheckBillValidation());
            sold.Amount = 1;
            sold.SellingPrice = 0;
            Assert.Contains("خطأ فى سعر صنف", selling.CheckBillValidation());

            EditBillController buying = NewController("Buying");
            var bought = new BuyingBill { Item_Name = item, BuyingPrice = 10, SellingPrice = 15, Amount = 5 };
            buying.BuyingBillList.Add(bought);
            Assert.Equal("", buying.CheckBillValidation());
            bought.Amount = 0;
            Assert.Contains("خطأ فى عدد صنف", buying.CheckBillValidation());
        }

        /// <summary>
        /// Saving an edit first puts the bill's stored lines back into stock, then takes the lines
        /// as edited over the item's rows in turn. The grid edits the tracked lines themselves, so
        /// the amounts put back must be those from before the edit.
        /// </summary>
        [Fact]
        public void RewritingABillPutsBackTheAmountsItHadBeforeTheEditThenTakesTheNewOnesOverTheRows()
        {
            string item = Shop.NewItem(Shop.Unique("cat"));
            Shop.AddStock(item, 12, 15, 2);
            Shop.AddStock(item, 10, 15, 1);
            EditBillController controller = NewController("Selling");
            int billId = Shop.NewSale(new DataContext(), item, 10, 15, 3).SellBill_Id;
            controller.SellingBillList = controller._Context.SellingBills.Where(c => c.SellBill_Id == billId).ToList();
            controller.OldSellingBillList.Add(new SellingBill { Item_Name = item, BuyingPrice = 10, Amount = 3 });

            controller.SellingBillList[0].Amount = 5;
            SaveEdit(controller, billId, "Selling");

            Inventory row = Assert.Single(Shop.Stock(item));
            Assert.Equal(1, row.Amount);
            Assert.Equal(10, row.BuyingPrice);
        }

        /// <summary>
        /// Saving an edit removes the stored lines, then books the listed ones; for a purchase
        /// bill these are the same objects, so removing them must leave their item name. A buying
        /// price edited to one no stock row has is booked into a new row.
        /// </summary>
        [Fact]
        public void RewritingAPurchaseKeepsItsItemAndBooksANewBuyingPriceInANewRow()
        {
            string item = Shop.NewItem(Shop.Unique("cat"));
            Shop.AddStock(item, 300, 400, 4);
            int billId;
            using (var context = new DataContext())
            {
                var bill = new BuyBill { Time = "10:00", Day = 1, Month = 1, Year = 2020 };
                context.BuyBills.Add(bill);
                context.SaveChanges();
                billId = bill.Id;
                context.BuyingBills.Add(new BuyingBill { BuyBill_Id = billId, Item_Name = item, BuyingPrice = 300, SellingPrice = 400, Amount = 2 });
                context.SaveChanges();
            }
            EditBillController controller = NewController("Buying");
            controller.BuyingBillList = controller._Context.BuyingBills.Where(c => c.BuyBill_Id == billId).ToList();
            controller.OldBuyingBillList.Add(new BuyingBill { Item_Name = item, BuyingPrice = 300, Amount = 2 });

            controller.BuyingBillList[0].BuyingPrice = 310;
            controller.BuyingBillList[0].Amount = 1;
            SaveEdit(controller, billId, "Buying");

            Assert.Equal(new[] { (300f, 2), (310f, 1) }, Shop.Stock(item).Select(r => (r.BuyingPrice, r.Amount)));
            using (var context = new DataContext())
            {
                BuyingBill line = Assert.Single(context.BuyingBills.Where(c => c.BuyBill_Id == billId).ToList());
                Assert.Equal(item, line.Item_Name);
            }
        }

        /// <summary>
        /// Saving an edit of a sale that took an item's last pieces first puts them back, into a
        /// stock row made again.
        /// </summary>
        [Fact]
        public void RewritingASoldOutSalePutsItsPiecesBackIntoANewStockRow()
        {
            string item = Shop.NewItem(Shop.Unique("cat"));
            int billId = Shop.SellOut(item);
            EditBillController controller = NewController("Selling");
            controller.OldSellingBillList.Add(new SellingBill { Item_Name = item, BuyingPrice = 20, Amount = 2 });

            Shop.Invoke(controller, "DeleteBillFirstById", billId);

            Inventory row = Assert.Single(Shop.Stock(item));
            Assert.Equal(2, row.Amount);
            Assert.Equal(20, row.BuyingPrice);
        }
    }
}
