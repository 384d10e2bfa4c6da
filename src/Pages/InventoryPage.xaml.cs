/*
 * Page for entering a buying bill. The user narrows categories by typing, picks a category to list
 * its items, and picks an item to add it to the bill grid through the InventoryController; the
 * totals are recomputed after each change. Saving requires a date and a valid bill, stores the
 * bill with its displayed totals, then resets the bill grid and reloads the inventory grid. Edits
 * in the inventory grid are passed to the controller as selling price updates. The controller is
 * built after InitializeComponent and loads the categories and inventory once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Trend.Controllers;
using Trend.Models;

namespace Trend.Pages
{
    /// <summary>
    /// Interaction logic for InventoryPage.xaml
    /// </summary>
    public partial class InventoryPage : Page
    {
        InventoryController Controller { get; set; }
        public InventoryPage()
        {
            InitializeComponent();

            Controller = new InventoryController(this);
            Controller.LoadCategorises();
            Controller.LoadInventoryList();
            
        }

 
 

        /// <summary>
        /// Totals are recomputed whenever a bill cell edit ends.
        /// </summary>
        private void BuyingBillGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            Controller.UpdateSummary();
        }

       
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // A missing date stops saving before validation; CheckBillValidation returns an empty
            // string for a valid bill and otherwise the text shown to the user.
            if (!string.IsNullOrWhiteSpace(BuyingBillDate.Text))
            {
                string errors = Controller.CheckBillValidation();
               
                if (errors.Length==0)
                {
                    // The totals are taken from the labels as their displayed text, recomputed
                    // first: a cell edit ending on the Save click reaches the bill only after its
                    // CellEditEnding has summed.
                    Controller.UpdateSummary();
                    Controller.Save(TotalBuyingPrice.Content.ToString(), TotalSellingPrice.Content.ToString());
                    // A new empty list replaces the saved bill and is bound to the grid, so the
                    // grid starts empty for the next bill.
                    Controller.SingleBuyingBill = new List<BuyingBill>();
                    BuyingBillGrid.ItemsSource = Controller.SingleBuyingBill;
                    InventoryGrid.ItemsSource = null;
                    Controller.LoadInventoryList();
                    ItemList.Items.Clear();
                    // Recomputed after the reset, so the labels show the totals of the now empty
                    // bill.
                    Controller.UpdateSummary();
                    MessageBox.Show("تم اضافة فاتورة الشراء");
                }
                else
                {
                    MessageBox.Show(errors);
                }
               
               
            }
            else
            {
                MessageBox.Show(" قم بادخال تاريخ الفاتورة \n");
            }


        }

     

        private void InventoryGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // CellEditEnding comes before the edit is written to the row, so the prices are saved
            // once it is.
            Dispatcher.BeginInvoke(new Action(Controller.UpdateSellingPrice));
        }

        /// <summary>
        /// Removing a bill row also changes the totals, so they are recomputed here.
        /// </summary>
        private void BuyingBillGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {

            Controller.UpdateSummary();
        }


        private void CategoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (CategoryList.Items.Count>0)
            {
                // TextChanged is detached while the box text is set and cleared, so the filter
                // does not rebuild CategoryList in the middle of this selection handler.
                CategoryAuto.TextChanged -= CategoryAuto_TextChanged;
                if (CategoryList.SelectedIndex!= - 1)
                {
                    // The category text goes into the box only to load that category's items, and
                    // is cleared again afterwards.
                    CategoryAuto.Text = CategoryList.SelectedItem.ToString();
                    ItemList.Items.Clear();
                    foreach (var item in Controller.LoadItemsByCategory(CategoryAuto.Text))
                        ItemList.Items.Add(item);
                    CategoryAuto.Text = "";

                }

                CategoryAuto.TextChanged += CategoryAuto_TextChanged;

            }
        }
        /// <summary>
        /// Filters categories by prefix. If any categories match, they are listed. An empty box
        /// lists all categories. Whitespace, or text that matches nothing, hides and empties the
        /// list; for example, text of two spaces skips the matching loop and is not equal to "", so
        /// the list is hidden.
        /// </summary>
        private void CategoryAuto_TextChanged(object sender, TextChangedEventArgs e)
        {

            string txt = CategoryAuto.Text;

            List<Category> tempItem = new List<Category>();
            CategoryList.Items.Clear();
            List<Category> list = Controller.GetCategorise().ToList();

            if (!string.IsNullOrWhiteSpace(txt))
            {
                foreach (Category item in list)
                {

                    // This StartsWith overload compares case-sensitively using the current
                    // culture.
                    if (item.Name.StartsWith(txt))
                    {
                        tempItem.Add(item);
                    }
                }
            }

            if (tempItem.Count > 0)
            {
                foreach (Category item in tempItem)
                {
                    CategoryList.Items.Add(item);
                }
                CategoryList.Visibility = Visibility.Visible;
            }
            else if (txt.Equals(""))
            {
                CategoryList.Items.Clear();
                foreach (Category item in list)
                {
                    CategoryList.Items.Add(item);
                }
                CategoryList.Visibility = Visibility.Visible;
            }

            else
            {
                CategoryList.Visibility = Visibility.Hidden;
                CategoryList.Items.Clear();
            }
        }

        private void ItemList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // The event raised by clearing the selection below is skipped, so it does not attach
            // the handler once more.
            if (ItemList.Items.Count > 0 && ItemList.SelectedIndex != -1)
            {
                // The same detachment for ItemAuto keeps its text changes from refiltering
                // ItemList while the selection is handled.
                ItemAuto.TextChanged -= ItemAuto_TextChanged;
                if (ItemList.SelectedIndex != -1)
                {
                    // The controller receives the item's ToString text; the bill grid's view is
                    // then refreshed and the totals recomputed.
                    Controller.ItemList_SelectionChanged(ItemList.SelectedItem.ToString());
                    ItemAuto.Text = ItemList.SelectedItem.ToString();
                    BuyingBillGrid.Items.Refresh();
                   Controller.UpdateSummary();
                    ItemAuto.Text = "";
                    // Resetting the selection lets the same item be chosen again. The resulting
                    // event is ignored by the SelectedIndex check above.
                    ItemList.SelectedItem = null;
                   
                    
                }

                ItemAuto.TextChanged += ItemAuto_TextChanged;

            }
        }
        /// <summary>
        /// Prefix filter like the category one, but over the items of the selected category; text
        /// with no match leaves ItemList visible and empty rather than hidden.
        /// </summary>
        private void ItemAuto_TextChanged(object sender, TextChangedEventArgs e)
        {

            string txt = ItemAuto.Text;

            List<Item> tempItem = new List<Item>();
            ItemList.Items.Clear();
            // With no category selected in CategoryList, no item matches.
            List<Item> list = Controller.LoadItemsByCategory(CategoryList.SelectedItem?.ToString());

            if (!string.IsNullOrWhiteSpace(txt))
            {
                foreach (Item item in list)
                {

                    if (item.Name.StartsWith(txt))
                    {
                        tempItem.Add(item);
                    }
                }
            }

            if (tempItem.Count > 0)
            {
                foreach (Item item in tempItem)
                {
                    ItemList.Items.Add(item);
                }
                ItemList.Visibility = Visibility.Visible;
            }
            else if (txt.Equals(""))
            {
                ItemList.Items.Clear();
                foreach (Item item in list)
                {
                    ItemList.Items.Add(item);
                }
                ItemList.Visibility = Visibility.Visible;
            }

            else
            {
                ItemList.Visibility = Visibility.Visible;
                ItemList.Items.Clear();
            }
        }

        /// <summary>
        /// A right click refills CategoryList with category names as strings rather than Category
        /// objects.
        /// </summary>
        private void CategoryList_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

            CategoryList.Items.Clear();
            foreach (var cat in Controller.GetCategorise())
            {
                CategoryList.Items.Add(cat.Name);
            }
        }
    }
}
