using Trend.Models;
using Trend.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Trend.Controllers
{
    class EditBillController
    {
        public List<BuyingBill> BuyingBillList { get; set; }
        public List<SellingBill> SellingBillList { get; set; }
        /// <summary>
        /// The bill's rows as they were before editing. Stock is restored with these amounts: the
        /// stored rows are tracked by the context and already hold the edited ones.
        /// </summary>
        public List<BuyingBill> OldBuyingBillList { get; set; }
        public List<SellingBill> OldSellingBillList { get; set; }

        private string BillType;


        private int NumOfItems = 0;
        private float TotalBuying = 0;
        private float TotalSelling = 0;
        private int TotalNumOfItems = 0;

        private EditBill Window;
        public DataContext _Context;
        /// <summary>
        /// One DataContext is kept for the whole window, so every query and save shares its tracked
        /// entities.
        /// </summary>
        public EditBillController(EditBill Bill)
        {
            Window = Bill;
            _Context = new DataContext();
            SellingBillList = new List<SellingBill>();
            BuyingBillList = new List<BuyingBill>();
            OldSellingBillList = new List<SellingBill>();
            OldBuyingBillList = new List<BuyingBill>();
        }


        public List<Category> GetCategorise()
        {
            List<Category> Categories = new List<Category>();

            foreach (Category item in _Context.Categories)
            {
                Categories.Add(item);
            }

            return Categories;
        }


        /// <summary>
        /// Items with no stock left are left out, so they cannot be picked for a bill.
        /// </summary>
        public List<Item> LoadItemsByCategory(string CategName)
        {
            List<Item> Items = new List<Item>();

            List<Item> ItemsbyCategory = _Context.Items.Where(p => p.Category_Name.Equals(CategName)).ToList();
            //Check for items which has amount =0 bcz we can't bill them at all 
            foreach (Item item in ItemsbyCategory)
            {

                if (GetItemsAmountFromInventory(item.Name) > 0)
                {
                    Items.Add(item);
                }
            }


            return Items;
        }


        public void setBillType(string Type)
        {
            BillType = Type;
        }

        /// <summary>
        /// Picking an item adds one piece: a new line for an unseen item, or one more on its
        /// existing line. An empty or blank name is ignored. BillType must be set through
        /// setBillType first, or the Equals call throws.
        /// </summary>
        public void ItemList_SelectionChanged(string ItemName)
        {

            if (BillType.Equals("Selling")) //Selling
            {

                if (!string.IsNullOrWhiteSpace(ItemName))
                {
                    //see if the item already exist before at selling bill list so we'll just increment amont without adding a new record
                    int IndexOfDuplicateItem = -1;
                    if (SellingBillList.Count > 0)
                    {
                        IndexOfDuplicateItem = IsRedundant(ItemName);
                    }


                    if (IndexOfDuplicateItem == -1)//-1 Means theres no duplicate item 
                    {
                        int TotalItemAmount = GetItemsAmountFromInventory(ItemName);

                        List<Inventory> recentItem = _Context.Inventory.Where(p => p.Item_Name.Equals(ItemName)).ToList();

                        // The selling price is taken from the last inventory row found for the
                        // item, and the buying price from the first, which the save takes stock
                        // from first. Last throws when the item has no inventory row.
                        Inventory _Inventory = recentItem.Last();


                        SellingBill SB = new SellingBill() { Item_Name = _Inventory.Item_Name, BuyingPrice = recentItem.First().BuyingPrice, SellingPrice = _Inventory.SellingPrice, Amount = 1, TotalPrice = _Inventory.SellingPrice * 1 };

                        SellingBillList.Add(SB);


                    }
                    else//it's already exist
                    {
                        // Index returned by IsRedundant for the same list, so it is always in
                        // range.
                        SellingBill SB = SellingBillList.ElementAt(IndexOfDuplicateItem);//get the duplicate item 

                        SB.Amount += 1;//increase it's amount 

                        SB.TotalPrice = SB.SellingPrice * SB.Amount;
                    }

                    UpdateSummary();
                }
            }
            else if (BillType.Equals("Buying"))//Buying
            {
                if (!string.IsNullOrWhiteSpace(ItemName))
                {
                    //see if the item already exist before at Buying bill list so we'll just increment amont without adding a new record
                    int IndexOfDuplicateItem = -1;
                    if (BuyingBillList.Count > 0)
                    {
                        IndexOfDuplicateItem = IsRedundant(ItemName);
                    }


                    if (IndexOfDuplicateItem == -1)//-1 Means theres no duplicate item 
                    {
                        int TotalItemAmount = GetItemsAmountFromInventory(ItemName);

                        List<Inventory> recentItem = _Context.Inventory.Where(p => p.Item_Name.Equals(ItemName)).ToList();

                        Inventory _Inventory = recentItem.Last();


                        BuyingBill BB = new BuyingBill() { Item_Name = _Inventory.Item_Name, BuyingPrice = _Inventory.BuyingPrice, SellingPrice = _Inventory.SellingPrice, Amount = 1 };

                        BuyingBillList.Add(BB);


                    }
                    else//it's already exist
                    {
                        BuyingBill BB = BuyingBillList.ElementAt(IndexOfDuplicateItem);//get the duplicate item 

                        BB.Amount += 1;//increase it's amount 
                    }

                    UpdateSummary();
                }
            }
        }

        /// <summary>
        /// Returns the index of the first line with the same item name in the list for the current
        /// bill type, or -1 if there is none. The name comparison is exact and case-sensitive.
        /// </summary>
        private int IsRedundant(string ItemName)
        {
            if (BillType.Equals("Selling")) //Selling
            {
                for (int i = 0; i < SellingBillList.Count; i++)
                {
                    SellingBill SB = SellingBillList.ElementAt(i);

                    if (SB.Item_Name.Equals(ItemName))
                    {
                        return i;
                    }
                }

            }
            else if (BillType.Equals("Buying"))//Buying
            {
                for (int i = 0; i < BuyingBillList.Count; i++)
                {
                    BuyingBill BB = BuyingBillList.ElementAt(i);

                    if (BB.Item_Name.Equals(ItemName))
                    {
                        return i;
                    }
                }
            }

            return -1;//it's a new record 
        }
        /// <summary>
        /// Rebuilds all four totals from scratch on each call, so the labels always show the whole
        /// list. NumOfItems counts lines and TotalNumOfItems counts pieces. Example: lines of 2 at
        /// 5 and 3 at 4 give 2 lines, 5 pieces and a selling total of 22.
        /// </summary>
        public void UpdateSummary()
        {
            if (BillType.Equals("Selling"))//Selling
            {
                NumOfItems = 0;
                TotalBuying = 0;
                TotalSelling = 0;
                TotalNumOfItems = 0;

                foreach (SellingBill SB in SellingBillList)
                {
                    NumOfItems++;

                    TotalBuying += SB.BuyingPrice * SB.Amount;

                    TotalNumOfItems += SB.Amount;


                    TotalSelling += SB.SellingPrice * SB.Amount;

                    // Keeps each selling line's TotalPrice in step with any amount or price edited
                    // in the grid.
                    SB.TotalPrice = SB.SellingPrice * SB.Amount;

                }

                Window.NumberOfItems.Content = NumOfItems.ToString();
                Window.TotalItemsNumber.Content = TotalNumOfItems.ToString();
                Window.TotalSellingPrice.Content = TotalSelling.ToString();
                Window.TotalBuyPrice.Content = TotalBuying.ToString();
            }
            else if (BillType.Equals("Buying"))//Buying
            {

                NumOfItems = 0;
                TotalBuying = 0;
                TotalSelling = 0;
                TotalNumOfItems = 0;

                foreach (BuyingBill BB in BuyingBillList)
                {
                    NumOfItems++;

                    TotalBuying += BB.BuyingPrice * BB.Amount;

                    TotalNumOfItems += BB.Amount;

                    TotalSelling += BB.SellingPrice * BB.Amount;

                }

                Window.NumberOfItems.Content = NumOfItems.ToString();
                Window.TotalItemsNumber.Content = TotalNumOfItems.ToString();
                Window.TotalSellingPrice.Content = TotalSelling.ToString();
                Window.TotalBuyPrice.Content = TotalBuying.ToString();
            }
        }

        /// <summary>
        /// Single throws unless exactly one customer has this id.
        /// </summary>
        public Customer GetCustomerInfo(int CustomerId)
        {
            return _Context.Customers.Single(t => t.Id.Equals(CustomerId));
        }

        /// <summary>
        /// Builds one line of text for each bad line, and an empty string means every line passed.
        /// The amount must be above zero and not above the total stock of the item, summed over all
        /// its inventory rows (none counts as 0), plus the amount the bill held of it before the
        /// edit. Price is only checked when the amount passes.
        /// </summary>
        public string CheckBillValidation()
        {
            string Message = "";

            if (BillType.Equals("Selling"))//Selling
            {
                foreach (SellingBill SB in SellingBillList)
                {

                    //Checking if the Amount to be sold is lesser than the exist amount 
                    string ItemName = SB.Item_Name;
                    // Sums the amount over every inventory row of the item and adds what the bill
                    // held before. Example: two rows with 4 and 6 and 3 held before give 13.
                    IQueryable<int> Ints = (from Inventory inv in _Context.Inventory where inv.Item_Name == ItemName select inv.Amount);
                    int Index = FindByItemName(OldSellingBillList, SB);
                    int ExistAmount = Ints.ToList().Sum() + (Index == -1 ? 0 : OldSellingBillList.ElementAt(Index).Amount);
                    if (SB.Amount > ExistAmount || SB.Amount <= 0)
                    {
                        Message += " خطأ فى عدد صنف " + ItemName + " العدد الذى تم ادخاله يجب ان يكون اكبر من الصفر و اقل من العدد الموجود و يساوى " + ExistAmount + "\n";
                    }
                    else if (SB.SellingPrice <= 0)
                    {
                        Message += " خطأ فى سعر صنف " + ItemName + " السعر الذى تم ادخاله يجب ان يكون اكبر من الصفر " + "\n";
                    }

                }
            }
            else if (BillType.Equals("Buying"))//Buying
            {
                foreach (BuyingBill BB in BuyingBillList)
                {

                    //Checking if the Amount is lesser than the exist amount 
                    string ItemName = BB.Item_Name;
                    IQueryable<int> Ints = (from Inventory inv in _Context.Inventory where inv.Item_Name == ItemName select inv.Amount);
                    int Index = FindByItemName(OldBuyingBillList, BB);
                    int ExistAmount = Ints.ToList().Sum() + (Index == -1 ? 0 : OldBuyingBillList.ElementAt(Index).Amount);
                    // Buying lines are held to the same stock ceiling as selling lines.
                    if (BB.Amount > ExistAmount || BB.Amount <= 0)
                    {
                        Message += " خطأ فى عدد صنف " + ItemName + " العدد الذى تم ادخاله يجب ان يكون اكبر من الصفر و اقل من العدد الموجود و يساوى " + ExistAmount + "\n";
                    }
                    else if (BB.SellingPrice <= 0)
                    {
                        Message += " خطأ فى سعر صنف " + ItemName + " السعر الذى تم ادخاله يجب ان يكون اكبر من الصفر " + "\n";
                    }

                }
            }



            return Message;
        }
        private void ChangedValueSubtraction()
        {
            if (BillType.Equals("Selling"))//Selling
            {
                foreach (SellingBill SB in SellingBillList)
                {
                    List<Inventory> InventoryItems = _Context.Inventory.Where(p => p.Item_Name == SB.Item_Name).ToList();

                    int i = 0;
                    int Amount = SB.Amount;
                    int Result = 0;
                    do
                    {

                        Result = Amount - InventoryItems.ElementAt(i).Amount;

                        if (Result > 0)
                        {
                            InventoryItems.ElementAt(i).Amount = 0;
                            Amount = Result;
                        }
                        else
                        {
                            InventoryItems.ElementAt(i).Amount = Math.Abs(Result);
                        }
                        i++;
                    } while (Result > 0);


                    _Context.SaveChanges();
                }
                foreach (SellingBill SB in SellingBillList)
                {
                    List<Inventory> New_InventoryItems_withqu = _Context.Inventory.Where(p => p.Item_Name == SB.Item_Name && p.Amount == 0).ToList();

                    foreach (Inventory item in New_InventoryItems_withqu)
                    {
                        _Context.Inventory.Remove(item);
                    }

                }
                _Context.SaveChanges();
            }
            else if (BillType.Equals("Buying"))//Buying
            {

                foreach (BuyingBill SB in BuyingBillList)
                {
                    List<Inventory> InventoryItems = _Context.Inventory.Where(p => p.Item_Name == SB.Item_Name).ToList();

                    int i = 0;
                    int Amount = SB.Amount;
                    int Result = 0;
                    do
                    {

                        Result = Amount - InventoryItems.ElementAt(i).Amount;

                        if (Result > 0)
                        {
                            InventoryItems.ElementAt(i).Amount = 0;
                            Amount = Result;
                        }
                        else
                        {
                            InventoryItems.ElementAt(i).Amount = Math.Abs(Result);
                        }
                        i++;
                    } while (Result > 0);


                    _Context.SaveChanges();
                }
                foreach (BuyingBill BB in BuyingBillList)
                {
                    List<Inventory> New_InventoryItems_withqu = _Context.Inventory.Where(p => p.Item_Name == BB.Item_Name && p.Amount == 0).ToList();

                    foreach (Inventory item in New_InventoryItems_withqu)
                    {
                        _Context.Inventory.Remove(item);
                    }
                }
                _Context.SaveChanges();

            }



        }

        /// <summary>
        /// Runs validation first and changes nothing when any line fails. On success it rewrites
        /// the bill rows, then copies the header totals from the window labels. The label text is
        /// parsed back with float.Parse, so the labels must hold numbers in the current culture.
        /// </summary>
        public bool Edit(int BillId, string Type)
        {
            string Message = CheckBillValidation();


            if (Message.Length == 0)
            {
                if (Type.Equals("Selling"))//Selling
                {
                    UpdateBill(BillId, Type);

                    //Update SellBill
                    SellBill SB = _Context.SellBills.Single(c => c.Id.Equals(BillId));


                    // These totals come from the labels that UpdateSummary fills, not from the
                    // lists themselves.
                    SB.TotalBuyPrice = float.Parse(Window.TotalBuyPrice.Content.ToString());
                    SB.TotalSellPrice = float.Parse(Window.TotalSellingPrice.Content.ToString());
                    SB.Customer_Id = Window.getCustomerId();

                    _Context.SaveChanges();
                }
                else if (Type.Equals("Buying"))//Buying
                {
                    UpdateBill(BillId, Type);

                    //Update BuyBill
                    BuyBill SB = _Context.BuyBills.Single(c => c.Id.Equals(BillId));


                    SB.TotalBuyPrice = float.Parse(Window.TotalBuyPrice.Content.ToString());
                    SB.TotalSellPrice = float.Parse(Window.TotalSellingPrice.Content.ToString());

                    _Context.SaveChanges();
                }


                // Only one page is refreshed: the home page when it exists, else the bill page.
                Refresh(BillId);

                return true;
            }
            else
            {
                MessageBox.Show(Message);
                return false;
            }



        }

        private void Refresh(int BillId)
        {
            if (Window.getHomePage() != null)
            {
                Window.getHomePage().Refresh();
            }
            else if (Window.getBillPage() != null)
            {
                Window.getBillPage().Refresh();
            }
        }

        /// <summary>
        /// Order matters here: the old rows are undone and removed first, then every line in the
        /// current list is booked against stock and added as a new row. Both steps are saved in
        /// separate SaveChanges calls.
        /// </summary>
        private void UpdateBill(int BillId, string Type)
        {
            //--------------------UPDATE BILL----------------------


            if (Type.Equals("Selling"))//Selling
            {
                //Delete all those bill rows
                DeleteBillFirstById(BillId);

                //Update Bill
                foreach (SellingBill SB in SellingBillList)
                {

                    //link it to bill
                    SB.SellBill_Id = BillId;


                    //then add a new selling bill row then save changes
                    _Context.SellingBills.Add(SB);
                }



                _Context.SaveChanges();

                // A sale takes stock away over the item's rows in turn, as Home's sale does.
                // Example: rows of 1 and 5 and a line of 4 leave 0, removed, and 2.
                ChangedValueSubtraction();


                // Recomputes the totals from the lists that were just saved, so the labels that
                // Edit reads next match the stored rows.
                UpdateSummary();

            }
            else if (Type.Equals("Buying"))//Buying
            {
                //Delete all those bill rows
                DeleteBillFirstById(BillId);

                //Update Bill
                foreach (BuyingBill SB in BuyingBillList)
                {

                    //---update inventory items:

                    // A purchase adds stock, the reverse of the selling branch, to the row with its
                    // buying price, or a new one when that price was edited to one no row has.
                    _Context.AddToStock(SB.Item_Name, SB.BuyingPrice, SB.SellingPrice, SB.Amount);

                    //link it to bill
                    SB.BuyBill_Id = BillId;


                    //then add a new buying bill row then save changes
                    _Context.BuyingBills.Add(SB);
                }



                _Context.SaveChanges();



                UpdateSummary();

            }
        }


        private int FindByItemName(List<BuyingBill> List, BuyingBill SB)
        {
            int result = -1;

            int i = 0;
            foreach (BuyingBill item in List)
            {
                if (item.Item_Name.Equals(SB.Item_Name))
                {
                    return i;
                }
                i++;
            }

            return result;
        }
        private int FindByItemName(List<SellingBill> List, SellingBill SB)
        {
            int result = -1;

            int i = 0;
            foreach (SellingBill item in List)
            {
                if (item.Item_Name.Equals(SB.Item_Name))
                {
                    return i;
                }
                i++;
            }

            return result;
        }

        /// <summary>
        /// Total stock for an item over all its inventory rows. Any failure while querying counts
        /// as zero stock, so such an item is hidden from picking.
        /// </summary>
        private int GetItemsAmountFromInventory(string Name)
        {
            int Amount;

            try
            {
                Amount = _Context.Inventory.Where(p => p.Item_Name.Equals(Name)).Select(p => p.Amount).Sum();
            }
            catch (Exception)
            {
                Amount = 0;
            }


            return Amount;
        }
        /// <summary>
        /// A blank name saves nothing and shows an error. After SaveChanges the new Id is filled
        /// in, so it can be shown to the clerk.
        /// </summary>
        public void AddNewCustomer(string CustomerName, string Mobile)
        {
            if (!string.IsNullOrWhiteSpace(CustomerName))
            {
                Customer _Customer = new Customer();

                _Customer.Name = CustomerName;
                _Customer.MobileNumber = Mobile;

                _Context.Customers.Add(_Customer);

                _Context.SaveChanges();

                MessageBox.Show(" تم تسجيل العميل " + CustomerName + " و رقم العميل الجديد هو : " + _Customer.Id + "\n");
            }
            else
            {
                MessageBox.Show(" خطا فى الاسم برجاء ادخال اسم صحيح ");
            }

        }

        /// <summary>
        /// Context menu handler. It expects the menu to be placed on a DataGrid of SellBill rows
        /// and uses the first selected cell's row, opening nothing when no cell is selected. The
        /// details window opens read-only, with no buying total and no edit button.
        /// </summary>
        public void GetCustomerBillDetails(object sender, RoutedEventArgs e)
        {
            MenuItem menuitem = (MenuItem)sender;
            ContextMenu cm = (ContextMenu)menuitem.Parent;
            DataGrid dg = (DataGrid)cm.PlacementTarget;
            if (dg.SelectedCells.Count == 0) return;
            SellBill B = (SellBill)dg.SelectedCells[0].Item;


            //Show Bill details
            BillDetails details = new BillDetails("Selling", B.Id, Window.getBillPage());

            //Hide the TotalBuying
            details.TotalBuyingPrice.Visibility = Visibility.Hidden;
            details.TotalBuyingPriceLabel.Visibility = Visibility.Hidden;


            details.EditButton.Visibility = Visibility.Hidden;

            details.Show();

        }

        /// <summary>
        /// Puts the stored lines of the bill back into stock before the edited lines are written: a
        /// selling row adds its amount before editing back to the inventory row with the same item
        /// name and buying price, made again if a sale emptied and removed it, and a buying row
        /// takes that amount off the row with its buying price before editing. The first matching
        /// inventory row is used, so for a buying row ElementAt(0) throws if no row with that name
        /// and buying price is left.
        /// </summary>
        private void DeleteBillFirstById(int BillId)
        {
            if (BillType.Equals("Selling"))//Selling
            {
                //Get Selling Bill rows and delete them first
                List<SellingBill> BB = _Context.SellingBills.Where(c => c.SellBill_Id.Equals(BillId)).ToList();
                foreach (SellingBill SB in BB)
                {
                    //Get the Inventory items  adding items back to inventory
                    _Context.AddToStock(SB.Item_Name, SB.BuyingPrice, SB.SellingPrice, OldSellingBillList.ElementAt(FindByItemName(OldSellingBillList, SB)).Amount);

                    //Delete it from SelingBills
                    _Context.SellingBills.Remove(SB);
                }

                _Context.SaveChanges();

            }
            else if (BillType.Equals("Buying"))//Buying
            {
                //Get Buying Bill rows and delete them first
                List<BuyingBill> SB = _Context.BuyingBills.Where(c => c.BuyBill_Id.Equals(BillId)).ToList();
                foreach (BuyingBill BB in SB)
                {
                    //Get the Inventory items  removing items from inventory
                    BuyingBill Old = OldBuyingBillList.ElementAt(FindByItemName(OldBuyingBillList, BB));
                    Inventory Deletable = _Context.Inventory.Where(p => p.Item_Name.Equals(BB.Item_Name) && p.BuyingPrice.Equals(Old.BuyingPrice)).ToList().ElementAt(0);
                    Deletable.Amount -= Old.Amount;

                    //Delete it from BuyingBills
                    _Context.BuyingBills.Remove(BB);
                }

                BuyBill Edtiable = _Context.BuyBills.Single(c => c.Id.Equals(BillId));

                _Context.SaveChanges();
            }
        }
    }
}
