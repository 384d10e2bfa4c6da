/*
 * Runs a selling screen. It builds a bill in memory from item picks, shows running totals on the
 * page, and on save writes the bill, its lines and the stock reduction to the database. Each pick
 * goes through ItemList_SelectionChanged, which adds a bill line or raises its amount and then
 * calls UpdateSummary. Save checks the bill with CheckBillValidation, stores the header and then
 * the lines, and calls LoopSubtraction to take stock from inventory rows in the order they come
 * back. One DataContext serves every query and save. Context-menu handlers open or delete the bill
 * selected in a grid, and UpdateTodayBills lists and totals the current day's bills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Trend.Models;
using Trend.Pages;

namespace Trend.Controllers
{
    internal class HomeController
    {
        /// <summary>
        /// The single context behind every query and save here, so entities read in one method are
        /// the tracked ones changed and saved in another.
        /// </summary>
        public DataContext _Context;
        /// <summary>
        /// The bill being built in memory, one line per item name: repeat picks raise Amount
        /// instead of adding a line. Save attaches these same objects to the context.
        /// </summary>
        public List<SellingBill> SingleSellingBill { get; set; }

        /// <summary>
        /// Running totals of the open bill. UpdateSummary resets and rebuilds them, and Save reads
        /// the totals after recomputing them.
        /// </summary>
        private int NumOfItems = 0;
        private float TotalBuying = 0;
        private float TotalSelling = 0;
        private int TotalNumOfItems = 0;

        /// <summary>
        /// Only the HomePage constructor sets this. Every method that writes to labels or grids
        /// needs it.
        /// </summary>
        private HomePage Page;

        public HomeController()
        {
            _Context = new DataContext();
            SingleSellingBill = new List<SellingBill>();
        }

        public HomeController(HomePage HomePage)
        {
            Page = HomePage;
            _Context = new DataContext();
            SingleSellingBill = new List<SellingBill>();
        }

        /// <summary>
        /// Copies every category into a new list by enumerating the context set.
        /// </summary>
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
        /// Keeps only the items of the category whose summed stock is above zero, so sold-out items
        /// are not offered.
        /// </summary>
        public List<Item> LoadItemsByCategory(string CategName)
        {
            List<Item> arr = new List<Item>();
            List<Item> Temp = _Context.Items.Where(p => p.Category_Name.Equals(CategName)).ToList();
            foreach (Item c in Temp)
            {
                if (GetItemsAmountFromInventory(c.Name) > 0)
                {
                    arr.Add(c);
                }
            }
            return arr;
        }

        /// <summary>
        /// A null name, as when the selection is cleared, changes nothing. Otherwise the method
        /// either starts a line of amount 1 priced from inventory or adds 1 to the existing line,
        /// and then refreshes the totals.
        /// </summary>
        public void ItemList_SelectionChanged(string ItemName)
        {
            if (ItemName != null)
            {
                int index = -1;
                if (SingleSellingBill.Count > 0)
                {
                    // Index of the existing line for this name, or -1 when the item is not yet on
                    // the bill.
                    index = IsRedundant(ItemName);
                }

                if (index == -1)
                {
                    int ItemAmount = GetItemsAmountFromInventory(ItemName);
                    List<Inventory> InventoryItems = _Context.Inventory.Where(p => p.Item_Name.Equals(ItemName)).ToList();
                    // The selling price for a new bill line comes from the last inventory row
                    // returned for the item, and the buying price from the first, which the sale
                    // takes stock from first; if it has no rows, Last throws.
                    Inventory item = InventoryItems.Last();

                    SellingBill SingleItem = new SellingBill
                    {
                        Item_Name = item.Item_Name,
                        BuyingPrice = InventoryItems.First().BuyingPrice,
                        SellingPrice = item.SellingPrice,
                        Amount = 1,
                        TotalPrice = 1 * item.SellingPrice
                    };
                    SingleSellingBill.Add(SingleItem);
                }
                else
                {
                    SellingBill SingleItem = SingleSellingBill.ElementAt(index);
                    SingleItem.Amount += 1;
                    // Example: a line with selling price 15 goes from amount 2 to 3, so TotalPrice
                    // becomes 45.
                    SingleItem.TotalPrice = SingleItem.SellingPrice * SingleItem.Amount;
                }

                UpdateSummary();
            }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name. Returns the first matching index or -1.
        /// </summary>
        private int IsRedundant(string ItemName)
        {
            for (int i = 0; i < SingleSellingBill.Count; i++)
            {
                SellingBill SingleItem = SingleSellingBill.ElementAt(i);
                if (SingleItem.Item_Name.Equals(ItemName))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Rebuilds the totals from scratch on each call, so edits to Amount or SellingPrice made
        /// in the grid are picked up. Example: lines (buy 10, sell 15, amount 2) and (buy 5, sell
        /// 8, amount 1) give 2 lines, buying 25, selling 38 and 3 units.
        /// </summary>
        public void UpdateSummary()
        {
            NumOfItems = 0;
            TotalBuying = 0;
            TotalSelling = 0;
            TotalNumOfItems = 0;
            for (int i = 0; i < SingleSellingBill.Count; i++)
            {
                SellingBill SingleItem = SingleSellingBill.ElementAt(i);
                NumOfItems += 1;
                TotalBuying += SingleItem.BuyingPrice * SingleItem.Amount;
                TotalNumOfItems += SingleItem.Amount;
                TotalSelling += SingleItem.SellingPrice * SingleItem.Amount;
                // Keeps each line's TotalPrice in step with grid edits to price or amount.
                SingleItem.TotalPrice = SingleItem.SellingPrice * SingleItem.Amount;
            }

            Page.NumberOfItems.Content = NumOfItems.ToString();
            Page.TotalBuyPrice.Content = TotalBuying.ToString();
            Page.TotalSellingPrice.Content = TotalSelling.ToString();
            Page.TotalItemsNumber.Content = TotalNumOfItems.ToString();
        }

        public Customer GetCustomerInfo(int CustomerId)
        {
            // Single throws unless exactly one customer has this id.
            return _Context.Customers.Single(t => t.Id.Equals(CustomerId));
        }

        /// <summary>
        /// Returns an empty string when the bill can be saved. Otherwise it returns one line of
        /// error text per problem. An empty bill gives a single error.
        /// </summary>
        public string CheckBillValidation()
        {
            string ErrorMessage = "";
            if (SingleSellingBill.Count > 0)
            {
                foreach (var item in SingleSellingBill)
                {
                    string ItemName = item.Item_Name;
                    var amounts = _Context.Inventory.Where(p => p.Item_Name == ItemName).Select(p => p.Amount);
                    // Sums the amounts of every inventory row of the item, which is the stock that
                    // LoopSubtraction can draw from.
                    int ItemAmount = amounts.Sum();
                    // The amount must lie between 1 and the stock. The price is checked only when
                    // the amount passes, so a line reports at most one error.
                    if (item.Amount > ItemAmount || (item.Amount <= 0))
                    {
                        ErrorMessage += " خطأ فى عدد صنف " + ItemName + " العدد الذى تم ادخاله يجب ان يكون اكبر من الصفر و اقل من العدد الموجود و يساوى " + ItemAmount + "\n";
                    }
                    else if(item.SellingPrice <= 0)
                    {
                        ErrorMessage += " خطأ فى سعر صنف " + ItemName + " السعر الذى تم ادخاله يجب ان يكون اكبر من الصفر \n";
                    }
                }
            }
            else
            {
                ErrorMessage += " خطا لا يمكن اضافة فاتورة فارغة \n";
            }
            return ErrorMessage;
        }

        /// <summary>
        /// Takes each line's amount from its inventory rows in the order the query returns them,
        /// emptying rows until the rest fits. Example: amount 5 against rows of 3 and 4: 5-3=2
        /// leaves row one at 0, then 2-4=-2 leaves row two at 2. Rows that reach 0 are then
        /// removed. The loop never runs past the last row only because CheckBillValidation has
        /// already checked the summed stock.
        /// </summary>
        private void LoopSubtraction()
        {
            foreach (var SB in SingleSellingBill)
            {
                List<Inventory> ItemIn = _Context.Inventory.Where(p => p.Item_Name == SB.Item_Name).ToList();
                int currentIndex = 0;
                int CurrentItemAmount = SB.Amount;
                int NewAmount = 0;

                do
                {
                    NewAmount = CurrentItemAmount - ItemIn.ElementAt(currentIndex).Amount;
                    if (NewAmount > 0)
                    {
                        ItemIn.ElementAt(currentIndex).Amount = 0;
                        CurrentItemAmount = NewAmount;
                    }
                    else
                    {
                        // Zero or a negative remainder means this row covers the rest. Its
                        // leftover stock is the absolute value.
                        ItemIn.ElementAt(currentIndex).Amount = Math.Abs(NewAmount);
                    }

                    currentIndex += 1;

                } while (NewAmount > 0);
                _Context.SaveChanges();
            }

            // Deleting emptied rows happens only after every line has been subtracted, so later
            // lines of the same item still find their rows.
            foreach (var SB in SingleSellingBill)
            {
                List<Inventory> arr = _Context.Inventory.Where(p => p.Item_Name == SB.Item_Name && p.Amount == 0).ToList();
                foreach (var item in arr)
                {
                    _Context.Inventory.Remove(item);
                }
            }

            _Context.SaveChanges();
        }

        /// <summary>
        /// Order matters here: validation, then the date check, then totals. The header is saved
        /// first so that its generated Id exists before the lines reference it, and stock is
        /// reduced last.
        /// </summary>
        public void Save()
        {
            string ErrorMessage = CheckBillValidation();
            if (ErrorMessage.Length == 0)
            {
                if (!String.IsNullOrWhiteSpace(Page.BuyingBillDate.Text))
                {

                    // The totals are recomputed first: a grid edit ending on the Save click reaches
                    // the bill only after its CellEditEnding has summed.
                    UpdateSummary();
                    SellBill SB = new SellBill();
                    SB.TotalBuyPrice = float.Parse(TotalBuying.ToString());
                    SB.TotalSellPrice = float.Parse(TotalSelling.ToString());
                    SB.Time = DateTime.Now.ToShortTimeString();
                    SB.Month = DateTime.Now.Month;
                    SB.Day = DateTime.Now.Day;
                    SB.Year = DateTime.Now.Year;
                    SB.Customer_Id = MainWindow.customerId;

                    _Context.SellBills.Add(SB);
                    // This save assigns SB.Id, which the lines below need as their foreign key.
                    _Context.SaveChanges();

                    foreach (SellingBill singleItem in SingleSellingBill)
                    {
                        singleItem.SellBill_Id = SB.Id;
                        _Context.SellingBills.Add(singleItem);
                    }
                    _Context.SaveChanges();

                    LoopSubtraction();

                    MessageBox.Show("تم تسجيل الفاتورة رقم " + SB.Id);
                }
                else
                {
                    MessageBox.Show(" قم بادخال تاريخ الفاتورة \n" );
                }
            }
            else
            {
                MessageBox.Show(ErrorMessage);
            }
        }

        /// <summary>
        /// Reloads through the context and then rebinds today's bills and their totals.
        /// </summary>
        public void Refresh()
        {
            _Context.Refresh();
            UpdateTodayBills();
        }

        /// <summary>
        /// Any exception in the query gives 0, which LoadItemsByCategory treats as out of stock.
        /// </summary>
        private int GetItemsAmountFromInventory(string Name)
        {
            int Amount = 0;
            try
            {
                Amount = _Context.Inventory.Where(p => p.Item_Name.Equals(Name)).Select(p => p.Amount).Distinct().Sum();
            }
            catch (Exception)
            {
                Amount = 0;
            }
            return Amount;
        }

        public void AddNewCustomer(string CustomerName, string Mobile)
        {
            if (!String.IsNullOrWhiteSpace(CustomerName))
            {
                Customer NewCustomer = new Customer();
                NewCustomer.Name = CustomerName;
                NewCustomer.MobileNumber = Mobile;

                _Context.Customers.Add(NewCustomer);
                _Context.SaveChanges();
                MessageBox.Show(" تم تسجيل العميل " + CustomerName + " و رقم العميل الجديد هو : " + NewCustomer.Id + "\n");
            }
            else
            {
                MessageBox.Show(" خطا فى الاسم برجاء ادخال اسم صحيح ");
            }
        }

        /// <summary>
        /// Opens the selected bill's details with the buying total and the edit button hidden.
        /// ShowBillDetails shows them.
        /// </summary>
        public void GetCustomerBillDetails(object sender, RoutedEventArgs e)
        {
            MenuItem Selected = (MenuItem)sender;
            ContextMenu cm = (ContextMenu)Selected.Parent;
            DataGrid dg = (DataGrid)cm.PlacementTarget;
            // The bill is taken from the first selected cell of the grid the context menu was
            // opened on; with none selected, nothing opens.
            if (dg.SelectedCells.Count == 0) return;
            SellBill Bill = (SellBill)dg.SelectedCells[0].Item;

            // The window gets the controller's own page, not one passed in.
            Windows.BillDetails Details = new Windows.BillDetails("Selling", Bill.Id,Page);
            Details.TotalBuyingPrice.Visibility = Visibility.Hidden;
            Details.TotalBuyingPriceLabel.Visibility = Visibility.Hidden;
            Details.EditButton.Visibility = Visibility.Hidden;
            Details.Show();
        }

        /// <summary>
        /// Matches on the separate Day, Month and Year fields that Save stores from DateTime.Now.
        /// </summary>
        public void UpdateTodayBills()
        {
            int Month = DateTime.Now.Month;
            int Day = DateTime.Now.Day;
            int Year = DateTime.Now.Year;

            var TodayBills = _Context.SellBills.Where(p => p.Day == Day && p.Month == Month && p.Year == Year);
            List<SellBill> TodayBillsL = TodayBills.ToList();

            // Setting null first forces the grid to rebind, even if the list is equal to the
            // current source.
            Page.TodayBillsGrid.ItemsSource = null;
            Page.TodayBillsGrid.ItemsSource = TodayBillsL;

            UpdateSellSummary("Daily", TodayBillsL);
        }

        /// <summary>
        /// Gross is selling minus buying over the given bills. Example: bills of (buy 100, sell
        /// 150) and (buy 40, sell 60) give 2 bills, selling 210 and gross 70.
        /// </summary>
        public void UpdateSellSummary(string v, List<SellBill> SellBillList)
        {
            int NumOfItems = 0;
            float TotalBuying = 0;
            float TotalSelling = 0;
            float TotalGross = 0;

            foreach (SellBill t in SellBillList)
            {
                NumOfItems += 1;
                TotalBuying += t.TotalBuyPrice;
                TotalSelling += t.TotalSellPrice;
            }

            TotalGross = TotalSelling - TotalBuying;

            Page.NumberOfItemsDay.Content = NumOfItems.ToString();
            Page.TotalSellingPriceDay.Content = TotalSelling.ToString();
            Page.TotalGrossDay.Content = TotalGross.ToString();
        }

        public void ShowBillDetails(object sender, RoutedEventArgs e, HomePage HomePage)
        {
            MenuItem Selected = (MenuItem)sender;
            ContextMenu cm = (ContextMenu)Selected.Parent;
            DataGrid dg = (DataGrid)cm.PlacementTarget;
            if (dg.SelectedCells.Count == 0) return;
            SellBill Bill = (SellBill)dg.SelectedCells[0].Item;

            Windows.BillDetails Details = new Windows.BillDetails("Selling", Bill.Id, HomePage);
            Details.Show();
        }

        /// <summary>
        /// Asks for confirmation in a dialog with custom Yes/No labels and Yes as the default. Only
        /// a Yes answer deletes.
        /// </summary>
        public void DeleteBill(object sender, RoutedEventArgs e)
        {
            MenuItem Selected = (MenuItem)sender;
            ContextMenu cm = (ContextMenu)Selected.Parent;
            DataGrid dg = (DataGrid)cm.PlacementTarget;
            if (dg.SelectedCells.Count == 0) return;
            SellBill Bill = (SellBill)dg.SelectedCells[0].Item;

            Style YesNoStyle = new Style();
            YesNoStyle.Setters.Add(new Setter(Xceed.Wpf.Toolkit.MessageBox.YesButtonContentProperty, " نعم "));
            YesNoStyle.Setters.Add(new Setter(Xceed.Wpf.Toolkit.MessageBox.NoButtonContentProperty, " لا "));

            MessageBoxResult YesOrNo = Xceed.Wpf.Toolkit.MessageBox.Show("تأكيد حذف الفاتورة رقم " + Bill.Id + "  ؟  ", "حذف فاتورة بيع", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes, YesNoStyle);
            if (YesOrNo.ToString().Equals("Yes"))
            {
                DeleteBillById("Selling", Bill.Id);
            }
        }

        /// <summary>
        /// For a selling bill, each line's stock goes back to inventory before the header is
        /// removed, and one SaveChanges commits both. Single throws unless exactly one bill has the
        /// id.
        /// </summary>
        private void DeleteBillById(string Type, int BillId)
        {
            if (Type.Equals("Selling"))
            {
                var SellingBillItems = _Context.SellingBills.Where(c => c.SellBill_Id.Equals(BillId)).ToList();

                foreach (SellingBill SB in SellingBillItems)
                {
                    // The amount returns to the first row with the same item name and buying
                    // price, made again if none is left.
                    _Context.AddToStock(SB.Item_Name, SB.BuyingPrice, SB.SellingPrice, SB.Amount);
                }
                var SellBill = _Context.SellBills.Single(c => c.Id.Equals(BillId));

                _Context.SellBills.Remove(SellBill);

                _Context.SaveChanges();

            }
            else if (Type.Equals("Buying"))
            {
                var BuyingBillItems = _Context.BuyingBills.ToList();

                foreach (BuyingBill BB in BuyingBillItems)
                {
                    Inventory inventoryItem = _Context.Inventory.Where(p => p.Item_Name.Equals(BB.Item_Name) && p.BuyingPrice.Equals(BB.BuyingPrice)).ToList().ElementAt(0);
                    inventoryItem.Amount += BB.Amount;
                }
                var BuyBill = _Context.BuyBills.Single(c => c.Id.Equals(BillId));

                _Context.BuyBills.Remove(BuyBill);

                _Context.SaveChanges();

            }
        }

    }
}
