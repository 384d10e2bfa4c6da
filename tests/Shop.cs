using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Trend.Controllers;
using Trend.Models;
using Xunit;

// Every test class writes the same trendDB, so the classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Trend.Tests
{
    /// <summary>
    /// Rows each test makes for itself, under names no other test uses.
    /// </summary>
    static class Shop
    {
        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// A new item in the given category, added as the settings page adds it.
        /// </summary>
        public static string NewItem(string category)
        {
            string item = Unique("item");
            new SettingController().AddItem(item, category);
            return item;
        }

        public static void AddStock(string item, float buyingPrice, float sellingPrice, int amount)
        {
            using (var context = new DataContext())
            {
                context.Inventory.Add(new Inventory { Item_Name = item, BuyingPrice = buyingPrice, SellingPrice = sellingPrice, Amount = amount });
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Runs a private method of the program's own code.
        /// </summary>
        public static void Invoke(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// A selling bill with one line of the item, stored as Home stores one before it takes the
        /// line from stock. Returns the line.
        /// </summary>
        public static SellingBill NewSale(DataContext context, string item, float buyingPrice, float sellingPrice, int amount)
        {
            var bill = new SellBill { Time = "10:00", Day = 1, Month = 1, Year = 2020, Customer_Id = 1 };
            context.SellBills.Add(bill);
            context.SaveChanges();
            var line = new SellingBill { SellBill_Id = bill.Id, Item_Name = item, BuyingPrice = buyingPrice, SellingPrice = sellingPrice, Amount = amount };
            context.SellingBills.Add(line);
            context.SaveChanges();
            return line;
        }

        /// <summary>
        /// A sale of all the item's stock, 2 bought at 20, stored and taken from stock as Home
        /// saves a bill, which empties the stock row and removes it. Returns the bill's id.
        /// </summary>
        public static int SellOut(string item)
        {
            AddStock(item, 20, 25, 2);
            var controller = new HomeController();
            SellingBill line = NewSale(controller._Context, item, 20, 25, 2);
            controller.SingleSellingBill.Add(line);
            Invoke(controller, "LoopSubtraction");
            return line.SellBill_Id;
        }

        /// <summary>
        /// The item's stock rows as stored now, oldest first.
        /// </summary>
        public static List<Inventory> Stock(string item)
        {
            using (var context = new DataContext())
            {
                return context.Inventory.Where(p => p.Item_Name == item).ToList().OrderBy(p => p.Id).ToList();
            }
        }
    }
}
