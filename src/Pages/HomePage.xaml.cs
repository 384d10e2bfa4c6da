/*
 * Drives the selling screen by forwarding clicks and grid edits to a HomeController built with
 * this page, and binding the bill grid to the controller's SingleSellingBill. Picking goes in two
 * steps: a category chosen in CategoryList fills ItemList with that category's items, and picking
 * an item hands its name to the controller before the grid and summary are refreshed. Typing in
 * either text box narrows its list to names starting with the typed text. The selection handlers
 * detach the text-changed handlers while they write and clear the text boxes, so those writes
 * don't rebuild the lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Trend.Controllers;
using Trend.Models;
using Trend.Windows;

namespace Trend.Pages
{
    /// <summary>
    /// Interaction logic for HomePage.xaml
    /// </summary>
    public partial class HomePage : Page
    {
        #region Properties
        /// <summary>
        /// The hosting window; Save_Click asks it to refresh the home view once a bill is saved.
        /// </summary>
        private MainWindow Main { get; set; }
        private int CustomerId { get; set; }
        private HomeController Controller { get; set; }
        #endregion

        #region Home Page Methods
        public HomePage(MainWindow Window)
        {
            InitializeComponent();

            Main = Window;
            // The sale starts with customer 1 until setCustomerId replaces it.
            CustomerId = 1;

            Controller = new HomeController(this);

            Controller.UpdateTodayBills();
            // The grid shows the controller's collection itself, so the handlers below refresh or
            // rebind the grid after the controller changes it.
            SellingBillGrid.ItemsSource = Controller.SingleSellingBill;

            //Load Categories
            foreach (var i in Controller.GetCategorise())
            {
                // Only names go in here, while CategoryAuto_TextChanged adds Category objects, so
                // CategoryList can hold either and the selection handler reads SelectedItem
                // through ToString().
                CategoryList.Items.Add(i.Name);
            }
        }

        public void setCustomerId(int Id)
        {
            CustomerId = Id;
        }
        #endregion

        #region Selling A Bill Event Handlers
        //Save Selling Bill
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            Controller.Save();
            Main.RefreshHome();
        }

        //Detect any change in Selling Bill 
        private void SellingBillGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Unbinding and rebinding makes the grid rebuild every row, so values changed by
            // UpdateSummary become visible.
            SellingBillGrid.ItemsSource = null;
            Controller.UpdateSummary();
            SellingBillGrid.ItemsSource = Controller.SingleSellingBill;
        }

        //Detect any change in Selling Bill 
        private void SellingBillGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // Fires when a row leaves the grid, such as after a deletion; here the summary is
            // refreshed without rebinding.
            Controller.UpdateSummary();
        }
        #endregion

        #region Auto Complete Event handlers
        //Category List Changed
        private void CategoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the list is empty, as right after Items.Clear(), there is nothing to select and
            // the handler does nothing.
            if (CategoryList.Items.Count > 0)
            {
                // Detached so the two writes to CategoryAuto.Text below don't rerun the filter and
                // clear CategoryList while its selection is being read.
                CategoryAuto.TextChanged -= CategoryAuto_TextChanged;
                if (CategoryList.SelectedIndex != -1)
                {
                    CategoryAuto.Text = CategoryList.SelectedItem.ToString();
                    ItemList.Items.Clear();
                    foreach (var i in Controller.LoadItemsByCategory(CategoryAuto.Text))
                    {
                        ItemList.Items.Add(i);
                    }
                    // Clearing the box leaves CategoryList's selection in place, and
                    // ItemAuto_TextChanged reads that selection to know which category to search.
                    CategoryAuto.Text = "";
                }
                CategoryAuto.TextChanged += CategoryAuto_TextChanged;
            }
        }

        //Category Text Box Changed
        private void CategoryAuto_TextChanged(object sender, TextChangedEventArgs e)
        {
            //Get Text
            string selectedText = CategoryAuto.Text;

            //Prepare Auto Complete List
            List<Category> selectedCat = new List<Category>();
            // Clearing may raise CategoryList_SelectionChanged, which returns at once because the
            // list is then empty.
            CategoryList.Items.Clear();

            //Get List
            List<Category> CatList = Controller.GetCategorise().ToList();


            //Check is CATEGORY Text Box is Empty
            if (!string.IsNullOrWhiteSpace(selectedText))
            {
                foreach (Category cat in CatList)
                {
                    // StartsWith is case-sensitive here, so typing "ab" does not match a category
                    // named "Abc".
                    if (cat.Name.StartsWith(selectedText))
                    {
                        selectedCat.Add(cat);
                    }
                }
            }
            // Matches are shown; an empty box lists every category; text that matches nothing
            // hides the list.
            if (selectedCat.Count > 0)
            {
                //Update List
                foreach (var i in selectedCat)
                {
                    CategoryList.Items.Add(i);
                }
                CategoryList.Visibility = System.Windows.Visibility.Visible;
            }
            else if (selectedText.Equals(""))
            {
                CategoryList.Items.Clear();
                //Update List
                foreach (var i in CatList)
                {
                    CategoryList.Items.Add(i);
                }
                CategoryList.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Also reached for whitespace-only text, which skips the filter above and is not
                // equal to the empty string.
                CategoryList.Visibility = System.Windows.Visibility.Hidden;
                CategoryList.Items.Clear();
            }
        }

        //Item List Changed
        private void ItemList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event raised by clearing the selection below is skipped, so it does not attach
            // the handler once more.
            if (ItemList.Items.Count > 0 && ItemList.SelectedIndex != -1)
            {
                // Detached so writing and clearing ItemAuto.Text below does not rebuild ItemList
                // while its selected item is in use.
                ItemAuto.TextChanged -= ItemAuto_TextChanged;

                if (ItemList.SelectedIndex != -1)
                {
                    // Item.ToString returns the name, so the text box receives the selected item's
                    // name.
                    ItemAuto.Text = ItemList.SelectedItem.ToString();

                    Controller.ItemList_SelectionChanged(ItemAuto.Text);

                    // Refreshed after the controller call so rows it changed in SingleSellingBill
                    // show up.
                    SellingBillGrid.Items.Refresh();

                    //Call This Function
                    Controller.UpdateSummary();
                    ItemAuto.Text = "";

                    //To Be Able To Select Another Item
                    ItemList.SelectedItem = null;
                }

                ItemAuto.TextChanged += ItemAuto_TextChanged;
            }
        }

        //Item Text Box Changed
        private void ItemAuto_TextChanged(object sender, TextChangedEventArgs e)
        {
            //Get Text
            string selectedText = ItemAuto.Text;

            //Prepare Auto Complete List
            List<Item> selectedItem = new List<Item>();
            ItemList.Items.Clear();

            //Get List; with no category selected, no item matches
            List<Item> CategoryItems = Controller.LoadItemsByCategory(CategoryList.SelectedItem?.ToString());


            //Check is Item Text Box is Empty
            if (!string.IsNullOrWhiteSpace(selectedText))
            {
                foreach (Item item in CategoryItems)
                {
                    if (item.Name.StartsWith(selectedText))
                    {
                        selectedItem.Add(item);
                    }
                }
            }
            if (selectedItem.Count > 0)
            {
                //Update List
                foreach (var i in selectedItem)
                {
                    ItemList.Items.Add(i);
                }
                ItemList.Visibility = System.Windows.Visibility.Visible;
            }
            else if (selectedText.Equals(""))
            {
                ItemList.Items.Clear();
                //Update List
                foreach (var i in CategoryItems)
                {
                    ItemList.Items.Add(i);
                }
                ItemList.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Unlike the category search, text that matches nothing keeps ItemList visible but
                // empty.
                ItemList.Visibility = System.Windows.Visibility.Visible;
                ItemList.Items.Clear();
            }
        }
        #endregion

        #region Add Item Logic
        //Refresh Category List
        private void CategoryList_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Reloads every category as a plain name, dropping any filter typed into CategoryAuto.
            CategoryList.Items.Clear();
            foreach (var i in Controller.GetCategorise())
            {
                CategoryList.Items.Add(i.Name);
            }
        }
        #endregion

        #region Add new Customer
        private void AddCustomer_Click(object sender, RoutedEventArgs e)
        {
            // Show returns at once, so the customers window stays open beside the page, and each
            // click opens another one.
            CustomersWindow newCust = new CustomersWindow();
            newCust.Show();
        }
        #endregion

        #region Today's Bills Method
        //Show today's bills Details
        private void ShowDetails(object sender, System.Windows.RoutedEventArgs e)
        {
            Controller.ShowBillDetails(sender, e, this);
        }
        //Delete a bill from Today's bills
        private void DeleteBill(object sender, System.Windows.RoutedEventArgs e)
        {
            Controller.DeleteBill(sender, e);
            // Today's bills are reloaded only after the controller's delete returns.
            Refresh();
            
        }
        //Refreshes ToDay's bill
        internal void Refresh()
        {
            Controller.Refresh();
        }
        #endregion
    }
}
