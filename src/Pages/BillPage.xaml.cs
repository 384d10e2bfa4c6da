/*
 * Page for viewing bills by day, month or year, whose handlers mostly forward to a BillController
 * built with this page. In the monthly and yearly sections, changing the buying or selling check
 * clears that section's combo boxes and refills the years. Selecting a year fills the months, and
 * selecting a month (monthly) or a year (yearly) loads the matching bills. A context menu on a
 * bill grid either opens details or deletes the bill in the selected row.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Trend.Controllers;

namespace Trend.Pages
{
    /// <summary>
    /// Interaction logic for BillPage.xaml
    /// </summary>
    public partial class BillPage : Page
    {
        BillController Controller { get; set; }

        public BillPage()
        {
            // The controller is created before InitializeComponent, so it already exists if
            // loading the XAML raises a handler that uses it.
            Controller = new BillController(this);
            InitializeComponent();
         

        }


        #region Daily

        private void UpdateDailyBill()
        {
            Controller.UpdateDailyBill();
        }

        private void UpdateBuySummary(string v, List<Models.BuyBill> BuyBillList)
        {
            Controller.UpdateBuySummary( v,  BuyBillList);
        }

        private void UpdateSellSummary(string v, List<Models.SellBill> sellBillList)
        {
            Controller.UpdateSellSummary(v, sellBillList);
        }

        private void DailyDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {

            UpdateDailyBill();


        }

        private void BuyingCheck_Checked(object sender, RoutedEventArgs e)
        {

            // The daily bills are reloaded only once a date has been entered; switching the bill
            // type with an empty date does nothing.
            if (!string.IsNullOrWhiteSpace(DailyDate.Text))
            {
                UpdateDailyBill();
            }


        }

        private void SellingCheck_Checked(object sender, RoutedEventArgs e)
        {

            if (!string.IsNullOrWhiteSpace(DailyDate.Text))
            {
                UpdateDailyBill();
            }


        }
        #endregion

        #region Monthly 

        private void UpdateMonthlyBill()
        {
            Controller.UpdateMonthlyBill();
        }

        private void UpdateYears2Combo()
        {
            Controller.UpdateYears2Combo();
        }

        private void UpdateMonths2Combo()
        {
            Controller.UpdateMonths2Combo();
        }

        private void SellingCheckMonthly_Checked(object sender, RoutedEventArgs e)
        {

            // Both combos are cleared before the years are reloaded, so months of the other bill
            // type do not remain.
            YearsBox2.Items.Clear();
            MonthsBox2.Items.Clear();
            UpdateYears2Combo();

        }

        private void BuyingCheckMonthly_Checked(object sender, RoutedEventArgs e)
        {

            YearsBox2.Items.Clear();
            MonthsBox2.Items.Clear();
            UpdateYears2Combo();

        }

        private void YearsBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Clearing Items raises SelectionChanged with no selected item; the null check ignores
            // that case.
            if (YearsBox2.SelectedItem != null)
            {

                UpdateMonths2Combo();
            }

        }

        private void MonthsBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (MonthsBox2.SelectedItem != null)
            {

                UpdateMonthlyBill();
            }

        }
        #endregion

        #region Annualy

        private void UpdateAnnualyBill()
        {

            Controller.UpdateAnnualyBill();
        }


        private void UpdateYearsAnnualyCombo()
        {
            Controller.UpdateYearsAnnualyCombo();
        }

        private void YearsBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // As with the monthly combos, a selection emptied by clearing the list loads nothing.
            if (YearsBox.SelectedItem != null)
            {

                UpdateAnnualyBill();
            }

        }

        /// <summary>
        /// Same flow for yearly bills, where only the years combo needs clearing.
        /// </summary>
        private void BuyingCheckAnnualy_Checked(object sender, RoutedEventArgs e)
        {

            YearsBox.Items.Clear();
            UpdateYearsAnnualyCombo();

        }

        private void SellingCheckAnnualy_Checked(object sender, RoutedEventArgs e)
        {
            YearsBox.Items.Clear();
            UpdateYearsAnnualyCombo();

        }
        #endregion

        private void ShowDetails(object sender, RoutedEventArgs e)
        {
            Controller.ShowBillDetails(sender, e, this); 
        }

        private void DeleteBill(object sender, RoutedEventArgs e)
        {
            
            // The grid is reached by walking from the clicked menu item to its context menu and
            // then to the control that menu was opened on.
            var ctx = (MenuItem)sender;
            var parentCtx = (ContextMenu)ctx.Parent;
            var dg = (DataGrid)parentCtx.PlacementTarget;
            // With no selected cell nothing is deleted; the row's item is passed on as its
            // ToString text.
            if (dg.SelectedCells.Count == 0) return;
            object bill=dg.SelectedCells[0].Item;
          
            Controller.DeleteBill(sender,  e,  bill.ToString());

        }
        /// <summary>
        /// Public so other code can make the controller reload this page's data.
        /// </summary>
        public void Refresh()
        {
            Controller.RefreshBillPage();
        }
    }
}
