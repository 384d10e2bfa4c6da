/*
 * Page for maintaining categories and items: adding, renaming and deleting them, and editing
 * selling prices in the inventory grid, with the work done by a SettingController. After a change
 * it shows a message, calls Refresh and, where a category combo had a selection, selects that
 * category again so its item list reloads. The delete buttons open a DeleteWindow that is given
 * this page and the word Item or Category; the public DeleteItem and DeleteCategory methods act on
 * the current selections of the delete combos.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Trend.Controllers;
using Trend.Models;
using Trend.Windows;

namespace Trend.Pages
{
    /// <summary>
    /// Interaction logic for SettingPage.xaml
    /// </summary>
    public partial class SettingPage : Page
    {
        SettingController Controller;
        public SettingPage()
        {
            InitializeComponent();
            Controller = new SettingController(this);
            Controller.LoadCategorises();
           
            Controller.LoadInventoryList();


        }

        private void AddCategory(object sender, RoutedEventArgs e)
        {

             // AddCategory reports success as a bool; only on success is the box cleared and
             // Refresh called, but the categories are reloaded in both cases.
             if(Controller.AddCategory(CategoryBox.Text))
            {
                MessageBox.Show("تم اضافة قسم  "+ CategoryBox.Text);
                CategoryBox.Text = null;
                Controller.Refresh();
            }
            else
            {
                MessageBox.Show(" خطا فى الاسم برجاء ادخال اسم صحيح ");
            }
            Controller.LoadCategorises();
          
        }

        private void AddItem(object sender, RoutedEventArgs e)
        {

            // With no category selected in CategoryCombo, the error below is shown.
            if(CategoryCombo.SelectedItem != null && Controller.AddItem(ItemBox.Text, CategoryCombo.SelectedItem.ToString()))
            {
                MessageBox.Show("تم اضافة صنف "+ ItemBox.Text);
                ItemBox.Text = null;
                
                // The chosen category is read before Refresh and selected again after it; the cast
                // means CategoryCombo has to hold Category objects, not strings.
                var index=(Category)CategoryCombo.SelectedItem;
                
                Controller.Refresh();
                CategoryCombo.SelectedItem = index;
            }
            else
            {
                MessageBox.Show(" خطا فى الاسم برجاء ادخال اسم صحيح ");
            }


        }

        private void InventoryGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            Controller.UpdateSellingPrice();

        }

        private void DeleteCategoryCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadDeleteComboBox();
        }

        private void LoadDeleteComboBox()
        {
            LoadItemsCombo(DeleteCategoryCombo, DeleteItemCombo);
        }

        /// <summary>
        /// Fills ItemsCombo with the items of the category chosen in CategoriesCombo.
        /// </summary>
        private void LoadItemsCombo(ComboBox CategoriesCombo, ComboBox ItemsCombo)
        {
            // With no category selected, the items combo is left as it is.
            if(CategoriesCombo.SelectedItem!=null)
            {
                ItemsCombo.Items.Clear();

                // The category is passed by its ToString text, and the items are added in the
                // order the controller returns them.
                foreach (var item in Controller.LoadItemsByCategory(CategoriesCombo.SelectedItem.ToString()) )
                {
                    ItemsCombo.Items.Add(item);
                }
            }
        }

        private void DeleteItemAction(object sender, RoutedEventArgs e)
        {
            // Show opens the window without blocking, so this page stays usable while it is open.
            new DeleteWindow("Item",this).Show();            
        }

        private void DeleteCategoryAction(object sender, RoutedEventArgs e)
        {
            new DeleteWindow("Category", this).Show();
        }

        public void DeleteItem()
        {
            // With no item selected there is nothing to delete.
            if (DeleteItemCombo.SelectedItem == null) return;
          // As in AddItem, the category is kept across Refresh; the message reads the deleted
          // item's text before the item selection is cleared.
          var index=  (Category)DeleteCategoryCombo.SelectedItem;
            Controller.DeleteItem(DeleteItemCombo.SelectedItem.ToString());
            MessageBox.Show("  تم حذف الصنف  " + DeleteItemCombo.SelectedItem.ToString());
            DeleteItemCombo.SelectedItem = null;
            Controller.Refresh();
            DeleteCategoryCombo.SelectedItem = index;
           
        }
        public void DeleteCategory()
        {
          
            // With no category selected there is nothing to delete.
            if (DeleteCategCombo.SelectedItem == null) return;
            // The category is passed as its text; unlike DeleteItem, no category selection is
            // restored afterwards.
            Controller.DeleteCategory(DeleteCategCombo.SelectedItem.ToString());
            

            MessageBox.Show(" تم حذف القسم  " + DeleteCategCombo.SelectedItem.ToString());
            DeleteCategCombo.SelectedItem = null;

            Controller.Refresh();

        }

        /// <summary>
        /// Selecting a category to edit fills ItemComboEdit through the shared LoadItemsCombo.
        /// </summary>
        private void CategoryComboEdit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadComboEditBox();
        }

        private void LoadComboEditBox()
        {
            LoadItemsCombo(CategoryComboEdit, ItemComboEdit);
        }

        /// <summary>
        /// EditItem gets the new name from EditItemBox and the current item's text; a false result
        /// shows the same error as a failed add.
        /// </summary>
        private void EditItem(object sender, RoutedEventArgs e)
        {
            // With no item selected in ItemComboEdit, the error below is shown.
            if (ItemComboEdit.SelectedItem != null && Controller.EditItem(EditItemBox.Text, ItemComboEdit.SelectedItem.ToString()))
            {
                MessageBox.Show("تم تعديل الصنف " + EditItemBox.Text);
                EditItemBox.Text = null;

                // The selected category is kept across Refresh and restored afterwards, which
                // reloads its items under their new names.
                var index = (Category)CategoryComboEdit.SelectedItem;
                Controller.Refresh();
                CategoryComboEdit.SelectedItem = index;
            }
            else
            {
                MessageBox.Show(" خطا فى الاسم برجاء ادخال اسم صحيح ");
            }
        }
    }
}
