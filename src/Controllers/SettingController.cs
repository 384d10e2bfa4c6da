/*
 * Runs a settings page for categories, items and selling prices. Refresh fills the page's category
 * combos and rebuilds InventoryList, which holds one merged row per item name for price editing.
 * UpdateSellingPrice then writes the prices from that list back to every stored row of each item.
 * Adds and deletes go through one DataContext and are saved at once. Renames bypass change
 * tracking with direct SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Trend.Models;
using Trend.Pages;

namespace Trend.Controllers
{
    internal class SettingController
    {
        public DataContext _Context { get; set; }
        public List<BuyingBill> SingleBuyingBill { get; set; }
        /// <summary>
        /// One row per item name, built by LoadInventoryList. UpdateSellingPrice reads the selling
        /// prices from here.
        /// </summary>
        public List<Inventory> InventoryList { get; set; }

        private SettingPage Page;

        /// <summary>
        /// Leaves Page, SingleBuyingBill and InventoryList null, so only context-level calls work
        /// on an instance built this way.
        /// </summary>
        public SettingController()
        {
            _Context = new DataContext();
        }

        public SettingController(SettingPage SettingPage)
        {
            Page = SettingPage;
            _Context = new DataContext();
            SingleBuyingBill = new List<BuyingBill>();
            InventoryList = new List<Inventory>();
        }

        public void Refresh()
        {
            LoadCategorises();
            LoadInventoryList();
        }

        /// <summary>
        /// Empties all six combos but refills only the four category ones, so the item combos stay
        /// empty until a category is chosen. The text boxes are cleared as well.
        /// </summary>
        public void LoadCategorises()
        {
            Page.CategoryCombo.Items.Clear();
            Page.DeleteCategoryCombo.Items.Clear();
            Page.DeleteCategCombo.Items.Clear();
            Page.DeleteItemCombo.Items.Clear();
            Page.CategoryComboEdit.Items.Clear();
            Page.ItemComboEdit.Items.Clear();
            foreach (Category c in GetCategorise())
            {
                Page.DeleteCategoryCombo.Items.Add(c);
                Page.DeleteCategCombo.Items.Add(c);
                Page.CategoryCombo.Items.Add(c);
                Page.CategoryComboEdit.Items.Add(c);
            }
            Page.CategoryBox.Text = null;
            Page.ItemBox.Text = null;
        }

        public List<Category> GetCategorise()
        {
            List<Category> arr = new List<Category>();
            foreach (Category c in _Context.Categories)
            {
                arr.Add(c);
            }
            return arr;
        }

        /// <summary>
        /// Merges rows by item name: Id and prices come from the last row returned for the name,
        /// and Amount is the sum over all its rows. Example: rows (A, amount 3, selling 10) and (A,
        /// amount 4, selling 12) become one A with amount 7 and selling price 12.
        /// </summary>
        public void LoadInventoryList()
        {
            InventoryList = new List<Inventory>();
            var arr = _Context.Inventory.Distinct().ToList();
            var unique_names = arr.Select(p => p.Item_Name).Distinct().ToList();

            foreach (var Name in unique_names)
            {
                Inventory Temp = new Inventory();
                var items = arr.Where(p => p.Item_Name.Equals(Name)).Last();
                Temp.Id = items.Id;
                Temp.Item_Name = items.Item_Name;
                Temp.BuyingPrice = items.BuyingPrice;
                Temp.SellingPrice = items.SellingPrice;
                var arr2 = arr.Where(p => p.Item_Name.Equals(Name)).Select(p => p.Amount).ToList();
                Temp.Amount = arr2.Sum();
                InventoryList.Add(Temp);
            }
        }

        /// <summary>
        /// Values the stock by adding price times amount per row, at buying and at selling prices.
        /// </summary>
        public void UpdateInventorySummary()
        {
            float TotalBuying = 0;
            float TotalSelling = 0;
            float TotalGross = 0;

            var arr = _Context.Inventory.ToList();
            foreach (Inventory t in arr)
            {
                TotalBuying += t.BuyingPrice * t.Amount;
                TotalSelling += t.SellingPrice * t.Amount;
            }

            TotalGross += (TotalSelling - TotalBuying);
        }

        /// <summary>
        /// Each merged row's selling price is copied to every stored row of that item name, so all
        /// its stock rows share one price. The list must be built by LoadInventoryList first.
        /// </summary>
        public void UpdateSellingPrice()
        {
            foreach (Inventory Inv in InventoryList)
            {
                List<Inventory> arr = _Context.Inventory.Where(t => t.Item_Name.Equals(Inv.Item_Name)).ToList();
                if (arr.Count > 1)
                {
                    foreach(Inventory item in arr)
                    {
                        item.SellingPrice = Inv.SellingPrice;
                    }
                }
                else
                {
                    arr.ElementAt(0).SellingPrice = Inv.SellingPrice;
                }   
            }

            _Context.SaveChanges();

            UpdateInventorySummary();
        }


        /// <summary>
        /// Returns false and changes nothing when the new name is blank.
        /// </summary>
        internal bool EditItem(string Name, string ItemName)
        {
            if (!String.IsNullOrWhiteSpace(Name))
            {
                // Single throws unless exactly one item has the old name. The name is the key, which
                // a tracked item cannot change, so the row is renamed in SQL and the item with the
                // old name is let go. Its stock rows and bill lines, which name it by text, follow.
                Item edited = _Context.Items.Single(c => c.Name.Equals(ItemName));
                _Context.Entry(edited).State = System.Data.Entity.EntityState.Detached;
                _Context.Database.ExecuteSqlCommand("UPDATE Items SET Name = {0} WHERE Name = {1}", Name, ItemName);
                _Context.Database.ExecuteSqlCommand("UPDATE Inventories SET Item_Name = {0} WHERE Item_Name = {1}", Name, ItemName);
                _Context.Database.ExecuteSqlCommand("UPDATE SellingBills SET Item_Name = {0} WHERE Item_Name = {1}", Name, ItemName);
                _Context.Database.ExecuteSqlCommand("UPDATE BuyingBills SET Item_Name = {0} WHERE Item_Name = {1}", Name, ItemName);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A blank name is refused with false, and nothing is saved.
        /// </summary>
        public bool AddCategory(string CategoryName)
        {
            if (!String.IsNullOrWhiteSpace(CategoryName))
            {
                Category category = new Category();
                category.Name = CategoryName;
                _Context.Categories.Add(category);
                _Context.SaveChanges();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A blank name is refused with false. The category name is stored as given, without
        /// checking that the category exists.
        /// </summary>
        public bool AddItem(string ItemName, string CategoryName)
        {
            if (!String.IsNullOrWhiteSpace(ItemName))
            {
                Item item = new Item();
                item.Name = ItemName;
                item.Category_Name = CategoryName;
                _Context.Items.Add(item);
                _Context.SaveChanges();
                return true;
            }
            else
            {
                return false;
            }
        }

        public List<Item> LoadItemsByCategory(string CategName)
        {
            List<Item> arr = new List<Item>();
            List<Item> Temp = _Context.Items.Where(p => p.Category_Name.Equals(CategName)).ToList();
            foreach (Item c in Temp)
            {
                arr.Add(c);
            }
            return arr;
        }

        /// <summary>
        /// Loads every item and then uses Single, which throws unless exactly one item has the
        /// name.
        /// </summary>
        public void DeleteItem(string ItemName)
        {
            List<Item> arr = _Context.Items.ToList();
            Item temp = arr.Single(t => t.Name.Equals(ItemName));
            _Context.Items.Remove(temp);
            _Context.SaveChanges();
        }

        /// <summary>
        /// Same pattern as DeleteItem: Single throws unless exactly one category has the name.
        /// </summary>
        public void DeleteCategory(string CategoryName)
        {
            List<Category> arr = _Context.Categories.ToList();
            Category temp = arr.Single(t => t.Name.Equals(CategoryName));
            _Context.Categories.Remove(temp);
            _Context.SaveChanges();
        }

    }
}
