/*
 * A window for editing the lines of an existing selling or buying bill. On construction it loads
 * the bill's lines from the controller's data context into the controller's working list, keeps
 * detached copies as the old state, binds the grid, fills the category picker and asks the
 * controller for a summary. The category and item pickers filter by typed prefix, and picking an
 * item passes its text to the controller. Grid edits, deletions and picks rebind the grid and
 * recompute the summary. Save hands the bill id and type to the controller's Edit and closes on
 * success. The window and controller share the lists held on the controller, and BillType decides
 * which pair of lists the handlers use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Trend.Models;
using Trend.Pages;
using Trend.Windows;
using Trend.Controllers;

namespace Trend.Windows
{
    /// <summary>
    /// Interaction logic for EditBill.xaml
    /// </summary>
    public partial class EditBill : Window
    {
        /// <summary>
        /// Id of the bill being edited; it is appended to the header and passed to Controller.Edit
        /// on save.
        /// </summary>
        private int BillId;
        /// <summary>
        /// Expected to be "Selling" or "Buying"; the load, edit, delete and refresh code branch on
        /// it, and with any other value none of those branches run.
        /// </summary>
        private String BillType;
        /// <summary>
        /// Only one of BillPage and HomePage is set, depending on which constructor was used; the
        /// other stays null.
        /// </summary>
        private BillPage BillPage;
        private HomePage HomePage;
        /// <summary>
        /// For a selling bill this is read from its SellBills row on load; setCustomerId replaces
        /// it, and for a buying bill it stays 0 unless set.
        /// </summary>
        private int CustomerId;
        /// <summary>
        /// Created in LoadEditedBill with this window; it holds the working and old bill lists that
        /// the grid binds to.
        /// </summary>
        private EditBillController Controller;

        /// <summary>
        /// Accessors for the parent page that opened the window; the one not given to the
        /// constructor returns null.
        /// </summary>
        public BillPage getBillPage()
        {
            return this.BillPage;
        }
        public HomePage getHomePage()
        {
            return this.HomePage;
        }
        /// <summary>
        /// InitializeComponent must run before loading, since loading writes to Header, BillGrid
        /// and CategoryList.
        /// </summary>
        public EditBill(int Bill_Id, string Type, BillPage Page)
        {
            InitializeComponent();
            BillId = Bill_Id;
            BillType = Type;
            this.BillPage = Page;
            LoadEditedBill(Bill_Id, Type);    

        }
        public EditBill(int Bill_Id, string Type,HomePage Page)
        {
            InitializeComponent();
            BillId = Bill_Id;
            BillType = Type;
            this.HomePage = Page;
            LoadEditedBill(Bill_Id, Type);
        }
        /// <summary>
        /// The working list is what the grid edits, while the old list keeps detached copies of the
        /// lines as they were loaded.
        /// </summary>
        private void LoadEditedBill(int Bill_Id, string Type)
        {
            // Appends the id to whatever header text the markup set.
            Header.Content += BillId.ToString();
            Controller = new EditBillController(this);
            Controller.setBillType(Type); // set the Controller bill type
            if (BillType.Equals("Selling"))
            {
                Controller.SellingBillList = Controller._Context.SellingBills.Where(c => c.SellBill_Id.Equals(BillId)).ToList();
                foreach (var BilItem in Controller.SellingBillList)// copy the bill without references
                {
                    SellingBill Bill = new SellingBill();
                    Bill.SellBill_Id = BilItem.SellBill_Id;
                    Bill.Item_Name = BilItem.Item_Name;
                    Bill.BuyingPrice = BilItem.BuyingPrice;
                    Bill.SellingPrice = BilItem.SellingPrice;
                    Bill.Amount = BilItem.Amount;
                    Bill.TotalPrice = BilItem.TotalPrice;
                    Controller.OldSellingBillList.Add(Bill);
                }
                // Requires a SellBills row whose Id equals BillId; with none, ElementAt(0) throws.
                CustomerId = Controller._Context.SellBills.Where(p => p.Id.Equals(BillId)).ToList().ElementAt(0).Customer_Id;
                BillGrid.ItemsSource = Controller.SellingBillList;
                // Hides the grid's second column, for selling bills only.
                BillGrid.Columns.ElementAt(1).Visibility = System.Windows.Visibility.Hidden;
            }
            else if (BillType.Equals("Buying"))
            {
                // The customer picker is enabled only for selling bills.
                this.AddCustomer.IsEnabled = false;
                Controller.BuyingBillList = Controller._Context.BuyingBills.Where(c => c.BuyBill_Id.Equals(BillId)).ToList();
                foreach (var BilItem in Controller.BuyingBillList)// copy the bill without references
                {
                    BuyingBill Bill = new BuyingBill();
                    Bill.BuyBill_Id = BilItem.BuyBill_Id;
                    Bill.Item_Name = BilItem.Item_Name;
                    Bill.BuyingPrice = BilItem.BuyingPrice;
                    Bill.SellingPrice = BilItem.SellingPrice;
                    Bill.Amount = BilItem.Amount;
                    Controller.OldBuyingBillList.Add(Bill);
                }
                BillGrid.ItemsSource = Controller._Context.BuyingBills.Where(c => c.BuyBill_Id.Equals(BillId)).ToList();
            }
            // set the categories
            foreach (Category Item in Controller.GetCategorise())
            {
                // The picker is filled here with category names as strings.
                CategoryList.Items.Add(Item.Name);
            }
            // Runs last so that the summary covers the lists loaded above.
            Controller.UpdateSummary();

        }
        public void setCustomerId(int Id)
        {
            this.CustomerId = Id;
        }
        public int getCustomerId()
        {
            return this.CustomerId;
        }
        /// <summary>
        /// Controller.Edit reports success as a bool; only on true does the window close, otherwise
        /// a failure message is shown and the window stays open with the edits kept.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (Controller.Edit(BillId, BillType))
            {
                MessageBox.Show("تم تعديل الفاتورة");
                this.Close();
            }
            else
            {
                MessageBox.Show(" حدث خطا حاول مرة اخرى \n");
            }
        }
        private void BillGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            //reset the view
            Controller.UpdateSummary();
            // Setting ItemsSource to null and back makes the grid rebuild its rows from the list,
            // so values the controller changed become visible.
            if (BillType.Equals("Selling"))
            {
                BillGrid.ItemsSource = null;
                BillGrid.ItemsSource = Controller.SellingBillList;
                BillGrid.Items.Refresh();

            }
            else if (BillType.Equals("Buying"))
            {
                BillGrid.ItemsSource = null;
                BillGrid.ItemsSource = Controller.BuyingBillList;
                BillGrid.Items.Refresh();

            }

        }
        /// <summary>
        /// Takes the item of the first selected cell; with no selection nothing is removed.
        /// </summary>
        private void DeleteItem(object sender, RoutedEventArgs e)
        {
            // The casts assume the handler sits on a menu item placed directly in a DataGrid's
            // context menu; any other sender throws InvalidCastException.
            MenuItem mi = (MenuItem)sender;
            ContextMenu cm = (ContextMenu)mi.Parent;
            DataGrid dg = (DataGrid)cm.PlacementTarget;
            if (dg.SelectedCells.Count == 0) return;
            object item = dg.SelectedCells[0].Item;
            //handle the removal
            if (BillType.Equals("Selling"))
            {
                // The grid is bound to SellingBillList, so the selected item is an object from
                // that list and Remove takes it out of the working list.
                var SellItem = (SellingBill)item;
                Controller.SellingBillList.Remove(SellItem);
                BillGrid.ItemsSource = null;
                BillGrid.ItemsSource = Controller.SellingBillList;
            }
            else if (BillType.Equals("Buying"))
            {
                var SellItem = (BuyingBill)item;
                Controller.BuyingBillList.Remove(SellItem);
                BillGrid.ItemsSource = null;
                BillGrid.ItemsSource = Controller.BuyingBillList;
            }
            //UpdateSummary
            Controller.UpdateSummary();

        }

        private void CategoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the list raises this event with no items, and that case is skipped.
            if (CategoryList.Items.Count > 0)
            {
                // The text handler is unhooked while the text is written, so writing the category
                // name does not refilter and clear the list being read; it is hooked again at the
                // end.
                this.CategoryAuto.TextChanged -= CategoryAuto_TextChanged;
                if (CategoryList.SelectedIndex != -1) // selection has changed
                {
                    //assigne to auto text setter
                    CategoryAuto.Text = CategoryList.SelectedItem.ToString();
                    ItemList.Items.Clear();
                    //load the items depending on category
                    foreach (var Item in Controller.LoadItemsByCategory(CategoryAuto.Text))
                    {
                        ItemList.Items.Add(Item);
                    }
                    // Clearing the text while unhooked leaves the category list unchanged.
                    CategoryAuto.Text = "";
                }
                this.CategoryAuto.TextChanged += CategoryAuto_TextChanged;
            }
        }
        /// <summary>
        /// Filters the category picker by case-sensitive prefix: with categories Food, Fruit and
        /// Tools, typing F shows Food and Fruit; empty text shows all; whitespace or no match hides
        /// the list.
        /// </summary>
        private void CategoryAuto_TextChanged(object sender, TextChangedEventArgs e)
        {
            string Text = CategoryAuto.Text;
            List<Category> List = new List<Category>();
            CategoryList.Items.Clear();
            List<Category> CategoryItems = Controller.GetCategorise().ToList();
            if (!string.IsNullOrWhiteSpace(Text))
            {
                foreach (var Item in CategoryItems)
                {
                    if (Item.Name.StartsWith(Text))
                    {
                        List.Add(Item);
                    }
                }
            }
            // populate the picker by my list 
            if (List.Count > 0)
            {
                foreach (var Item in List)
                {
                    // Category objects are added here rather than names, so the selection handler
                    // reads them through ToString.
                    CategoryList.Items.Add(Item);
                }
                CategoryList.Visibility = System.Windows.Visibility.Visible;
            }
            //if there is no text rise back to all the items 
            else if (Text.Equals(""))
            {
                CategoryList.Items.Clear();
                foreach (var Item in CategoryItems)
                {
                    CategoryList.Items.Add(Item);
                }
                CategoryList.Visibility = System.Windows.Visibility.Visible;

            }
            //no results mean User have input a new name 
            else
            {
                CategoryList.Visibility = System.Windows.Visibility.Hidden;
                CategoryList.Items.Clear();
            }
        }

        private void ItemList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event raised by clearing the selection below is skipped, so it does not hook
            // the handler once more.
            if (ItemList.Items.Count > 0 && ItemList.SelectedIndex != -1)
            {
                this.ItemAuto.TextChanged -= ItemAuto_TextChanged;
                if (ItemList.SelectedIndex != -1) // selection has changed
                {
                    //assigne to auto text setter
                    ItemAuto.Text = ItemList.SelectedItem.ToString();

                    // The controller gets the picked item's display text; Refresh then rebinds the
                    // grid to the current list, and the summary is recomputed.
                    Controller.ItemList_SelectionChanged(ItemAuto.Text);
                    Refresh();
                    Controller.UpdateSummary();
                    // Reset while the text handler is unhooked, so the item list is not
                    // refiltered.
                    ItemAuto.Text = "";
                    this.ItemList.SelectedItem = null;
                }
                this.ItemAuto.TextChanged += ItemAuto_TextChanged;
            }
        }
        /// <summary>
        /// Rebinds the grid to the working list of the current bill type; unlike the cell-edit
        /// handler it makes no Items.Refresh call.
        /// </summary>
        private void Refresh()
        {
            if (BillType.Equals("Selling"))
            {
                BillGrid.ItemsSource = null;
                BillGrid.ItemsSource = Controller.SellingBillList;

            }
            else if (BillType.Equals("Buying"))
            {
                BillGrid.ItemsSource = null;
                BillGrid.ItemsSource = Controller.BuyingBillList;
            }

        }

        /// <summary>
        /// Same prefix filter as for categories, applied to the items of the selected category,
        /// except that no match leaves the list visible but empty.
        /// </summary>
        private void ItemAuto_TextChanged(object sender, TextChangedEventArgs e)
        {
            string Text = ItemAuto.Text;
            List<Item> List = new List<Item>();
            ItemList.Items.Clear();
            // With no selected category, no item matches.
            List<Item> Items = Controller.LoadItemsByCategory(CategoryList.SelectedItem?.ToString());
            if (!string.IsNullOrWhiteSpace(Text))
            {
                foreach (var Item in Items)
                {
                    if (Item.Name.StartsWith(Text))
                    {
                        List.Add(Item);
                    }
                }
            }
            // populate the picker by my list 
            if (List.Count > 0)
            {
                foreach (var Item in List)
                {
                    ItemList.Items.Add(Item);
                }
                ItemList.Visibility = System.Windows.Visibility.Visible;
            }
            //if there is no text rise back to all the items 
            else if (Text.Equals(""))
            {
                ItemList.Items.Clear();
                foreach (var Item in Items)
                {
                    ItemList.Items.Add(Item);
                }
                ItemList.Visibility = System.Windows.Visibility.Visible;

            }
            //no results mean User have input a new name 
            else
            {
                ItemList.Visibility = System.Windows.Visibility.Visible;
                ItemList.Items.Clear();
            }
        }

        /// <summary>
        /// Right-clicking the category picker resets it to every category name, undoing a typed
        /// filter.
        /// </summary>
        private void CategoryList_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            CategoryList.Items.Clear();
            foreach (Category Item in Controller.GetCategorise())
            {
                CategoryList.Items.Add(Item.Name);

            }
        }

        /// <summary>
        /// The customers window is shown without blocking, so this handler returns at once and the
        /// id changes only when it closes; if nothing was picked, it takes whatever
        /// MainWindow.customerId holds then.
        /// </summary>
        private void AddCustomer_Click(object sender, RoutedEventArgs e)
        {
            CustomersWindow Window = new CustomersWindow();
            // The customer picked there becomes the bill's when that window closes.
            Window.Closed += (s, args) => setCustomerId(MainWindow.customerId);
            Window.Show();
        }
    }
}
