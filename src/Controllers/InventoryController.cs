/*
 * Drives the inventory page: it fills the category and item lists, builds a purchase bill in
 * memory from item selections, validates and saves it, and shows stock merged by item name.
 * SingleBuyingBill and InventoryList are plain lists bound to the page's grids, so after they
 * change the code refreshes the grid or reassigns ItemsSource. A purchase is saved in three steps:
 * a BuyBill header, then one BuyingBill row per line, then stock rows keyed by item name and
 * buying price.
 */
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Trend.Models;
using Trend.Pages;

namespace Trend.Controllers
{
    class InventoryController
    {
        private InventoryPage Page;
        #region Injections
        public DataContext _Context { get; set; }
        public List<BuyingBill> SingleBuyingBill { get; set; }
        public List<Inventory> InventoryList { get; set; }
        #endregion
        public InventoryController()
        {
            _Context = new DataContext();
        }

        /// <summary>
        /// Binds both grids to the lists created here. The parameterless constructor sets only
        /// _Context.
        /// </summary>
        public InventoryController(InventoryPage InventoryPage)
        {
            this.Page = InventoryPage;
            _Context = new DataContext();
            SingleBuyingBill = new List<BuyingBill>();
            InventoryList = new List<Inventory>();
            Page.BuyingBillGrid.ItemsSource = SingleBuyingBill;
            Page.InventoryGrid.ItemsSource = InventoryList;
        }
        public void Refresh()
        {
            this.LoadCategorises();
            this.LoadInventoryList();
        }
        public void LoadCategorises()
        {
            // Clearing ItemList as well stops items of a previously chosen category from staying
            // visible after the categories reload.
            Page.ItemList.Items.Clear();
            Page.CategoryList.Items.Clear();
            foreach (var Categ in GetCategorise())
            {
                this.Page.CategoryList.Items.Add(Categ);
            }
        }
        public List<Category> GetCategorise()
        {
            List<Category> CategoriesNames = new List<Category>();
            foreach (Category item in _Context.Categories)
            {
                CategoriesNames.Add(item);
            }
            return CategoriesNames;
        }
        /// <summary>
        /// Collapses stock rows that share an item name into one display row: Id and prices come
        /// from the last matching row, and Amount is the sum of all of them. Example: Pen rows
        /// (amount 3, buying 2) then (amount 5, buying 2.5) give one Pen row with buying price 2.5
        /// and amount 8.
        /// </summary>
        public void LoadInventoryList()
        {
            InventoryList = new List<Inventory>();
            List<Inventory> AllInv = _Context.Inventory.Distinct().ToList();
            List<string> distinctItemNames = AllInv.Select(p => p.Item_Name).Distinct().ToList();
            foreach (string Name in distinctItemNames)
            {
                Inventory Latest = AllInv.Where(p => p.Item_Name.Equals(Name)).Last();
                Inventory inventory = new Inventory();
                inventory.Id = Latest.Id;
                inventory.Item_Name = Latest.Item_Name;
                inventory.BuyingPrice = Latest.BuyingPrice;
                inventory.SellingPrice = Latest.SellingPrice;
                List<int> Amounts = AllInv.Where(p => p.Item_Name.Equals(Name)).Select(p => p.Amount).ToList();
                inventory.Amount = Amounts.Sum();
                InventoryList.Add(inventory);
            }
            // The grid still points at the list that was replaced above, so it must be rebound to
            // show the new rows.
            Page.InventoryGrid.ItemsSource = InventoryList;
            this.UpdateInventorySummary();
        }
        /// <summary>
        /// Totals run over every stored stock row, not the merged rows, so each batch counts at its
        /// own buying price. With the Pen example, TotalBP is 3*2 + 5*2.5 = 18.5, while the item
        /// count is the number of merged rows in the grid.
        /// </summary>
        public void UpdateInventorySummary()
        {
            float TotalBP = 0;
            float TotalSP = 0;
            float TotalGross = 0;
            foreach (Inventory item in _Context.Inventory.ToList())
            {
                TotalBP += item.BuyingPrice * item.Amount;
                TotalSP += item.SellingPrice * item.Amount;
            }
            TotalGross += TotalSP - TotalBP;
            Page.NumberOfItemsInv.Content = Page.InventoryGrid.Items.Count;
            Page.TotalBuyingPriceInv.Content = TotalBP.ToString();
            Page.TotalSellingPriceInv.Content = TotalSP.ToString();
            Page.TotalGrossInv.Content = TotalGross.ToString();
        }
        /// <summary>
        /// Copies the selling price edited on each merged row to every stored row with that item
        /// name, so all batches of an item share one selling price. It then saves once and
        /// refreshes the stock totals.
        /// </summary>
        public void UpdateSellingPrice()
        {
            foreach (Inventory Inv in InventoryList)
            {
                List<Inventory> UpdatedEntities = _Context.Inventory.Where(t => t.Item_Name.Equals(Inv.Item_Name)).ToList();
                if(UpdatedEntities.Count > 1)
                {
                    foreach (Inventory item in UpdatedEntities)
                    {
                        item.SellingPrice = Inv.SellingPrice;
                    }
                }
                else
                {
                    UpdatedEntities.ElementAt(0).SellingPrice = Inv.SellingPrice;
                }
                
            }
            _Context.SaveChanges();
            this.UpdateInventorySummary();
        }
        /// <summary>
        /// The first selection of an item adds it to the bill with amount 1 and zero prices.
        /// Selecting an item already on the bill adds 1 to that line's amount.
        /// </summary>
        public void ItemList_SelectionChanged(string ItemName)
        {
            if (Page.ItemList.SelectedItem != null)
            {
                int Flag = -1;
                if(SingleBuyingBill.Count > 0)
                {
                    Flag = this.IsRedundant(Page.ItemList.SelectedItem);
                }
                if(Flag == -1) // doenst exist in bill; first time in selection
                {
                    BuyingBill Bil = new BuyingBill() { Item_Name = Page.ItemList.SelectedItem.ToString(), BuyingPrice = 0, SellingPrice = 0, Amount = 1 };
                    SingleBuyingBill.Add(Bil);
                } else // item exists in bill
                {
                    BuyingBill Bil = SingleBuyingBill.ElementAt(Flag);
                    Bil.Amount += 1;
                }
                // SingleBuyingBill is a plain List and raises no change notifications, so the grid
                // is refreshed by hand.
                Page.BuyingBillGrid.Items.Refresh();
                this.UpdateSummary();
            }
        }
        public List<Item> LoadItemsByCategory(string CategName)
        {
            List<Item> Items = new List<Item>();
            List<Item> ItemsNames = _Context.Items.Where(p => p.Category_Name.Equals(CategName)).ToList();
            foreach (Item item in ItemsNames)
            {
                Items.Add(item);
            }
            return Items;
        }
        /// <summary>
        /// NumberOfItems counts bill lines and TotalItems sums their amounts: lines with amounts 2
        /// and 3 give 2 and 5.
        /// </summary>
        public void UpdateSummary()
        {
            int NumberOfItems = 0;
            float TotalBP = 0;
            float TotalSP = 0;
            int TotalItems = 0;
            for (int i = 0; i < SingleBuyingBill.Count; i++)
            {
                BuyingBill Bil = SingleBuyingBill.ElementAt(i);
                NumberOfItems++;
                TotalBP += Bil.BuyingPrice * Bil.Amount;
                TotalSP += Bil.SellingPrice * Bil.Amount;
                TotalItems += Bil.Amount;
            }
            Page.NumberOfItems.Content = NumberOfItems.ToString();
            Page.TotalBuyingPrice.Content = TotalBP.ToString();
            Page.TotalSellingPrice.Content = TotalSP.ToString();
            Page.TotalItemsNumber.Content = TotalItems.ToString();
        }
        /// <summary>
        /// Returns the index of the bill line whose name equals the selected Item's Name, or -1 if
        /// there is none. The selection must be an Item, or the cast throws.
        /// </summary>
        public int IsRedundant(object selectedItem)
        {
            Item Item = (Item)selectedItem;
            for (int i = 0; i < SingleBuyingBill.Count; i++)
            {
                BuyingBill Bil = SingleBuyingBill.ElementAt(i);
                if (Bil.Item_Name.Equals(Item.Name))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// An empty result means every line passed. Each line adds at most one message: the amount
        /// is checked first, and prices are checked only when the amount is positive.
        /// </summary>
        public string CheckBillValidation()
        {
            string Message = "";
            foreach (BuyingBill bill in SingleBuyingBill)
            {
                string ItemName = bill.Item_Name;
                if (bill.Amount <= 0)
                {
                    Message += "خطأ فى عدد صنف " + ItemName + " العدد الذى تم ادخاله يجب ان يكون اكبر من الصفر  \n";
                }
                else if (bill.SellingPrice <= 0 || bill.BuyingPrice <= 0)
                {
                    Message += "خطأ فى سعر صنف " + ItemName + " السعر الذى تم ادخاله يجب ان يكون اكبر من الصفر  \n";
                }
            }
            return Message;
        }
        /// <summary>
        /// Both totals arrive as text and float.Parse throws on non-numeric input. The header is
        /// saved first so its generated Id exists before the lines refer to it.
        /// </summary>
        public void Save(string TotalBuyingPrice, string TotalSellingPrice)
        {
            BuyBill BB = new BuyBill();
            BB.TotalBuyPrice = float.Parse(TotalBuyingPrice);
            BB.TotalSellPrice = float.Parse(TotalSellingPrice);
            BB.Time = DateTime.Now.ToShortTimeString();
            BB.Month = DateTime.Now.Month;
            BB.Day = DateTime.Now.Day;
            BB.Year = DateTime.Now.Year;
            _Context.BuyBills.Add(BB);
            _Context.SaveChanges();
            foreach (BuyingBill bill in SingleBuyingBill)
            {
                bill.BuyBill_Id = BB.Id;
                _Context.BuyingBills.Add(bill);
            }
            // Stock is matched on both name and buying price, so buying a known item at a new
            // price starts a new stock row, which LoadInventoryList later merges by name.
            foreach (BuyingBill BB2 in SingleBuyingBill)
            {
                Inventory Inv = _Context.Inventory.Where(p => p.Item_Name == BB2.Item_Name && p.BuyingPrice== BB2.BuyingPrice).FirstOrDefault();
                if( Inv != null)
                {
                    Inv.Amount += BB2.Amount;
                }
                else
                {
                    Inv = new Inventory();
                    Inv.Item_Name = BB2.Item_Name;
                    Inv.BuyingPrice = BB2.BuyingPrice;
                    Inv.SellingPrice = BB2.SellingPrice;
                    Inv.Amount = BB2.Amount;
                    _Context.Inventory.Add(Inv);
                }
                // Saving after every line lets a later line with the same name and price find the
                // row just added, because the query reads the database and not pending additions.
                _Context.SaveChanges();
            }
        }
    }
}
