using System;
using System.Collections.Generic;
using System.Linq;
using Trend.Controllers;
using Trend.Models;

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
