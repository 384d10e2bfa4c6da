/*
 * Drives a bill-report page from one DataContext: it loads buy and sell bills filtered by day,
 * month and year, or year alone, binds one list to that tab's grid, and writes bill count, buying
 * and selling totals and gross into the tab's labels. Each tab tests its selling check box before
 * its buying one. Context-menu handlers read the clicked grid's selected row to open or delete it;
 * a delete reverses the bill's stock effect, saves, then re-runs the current tab's query.
 * Combo-filling methods list years and months that have bills, and the monthly and annual loads
 * need a selection there first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Trend.Models;
using Trend.Pages;
using Trend.Windows;

namespace Trend.Controllers
{
    class BillController
    {
        /// <summary>
        /// Shared by every query and save in this controller; entities it has loaded stay tracked
        /// in it, and the refresh methods reload those from the database before the grids are
        /// re-queried.
        /// </summary>
        public DataContext _Context;
        /// <summary>
        /// Hold the last queried bills; each Update*Bill call replaces both with new lists, and the
        /// grid is bound to whichever one its check box selects.
        /// </summary>
        List<BuyBill> BuyBillList { get; set; }
        List<SellBill> SellBillList { get; set; }
        /// <summary>
        /// Only one of these two page references is set, depending on which constructor ran.
        /// </summary>
        BillPage BillPage;
        HomePage HPage;
        /// <summary>
        /// Constructor for the bill page; BillPage is set and HPage stays null.
        /// </summary>
        public BillController(BillPage Page)
        {
            BillPage = Page;
            _Context = new DataContext();
            BuyBillList = new List<BuyBill>();
            SellBillList = new List<SellBill>();
        }
        /// <summary>
        /// Leaves BillPage null, so an instance built here only suits RefreshHomePage; the grid and
        /// summary methods read BillPage.
        /// </summary>
        public BillController(HomePage Page)
        {
            HPage = Page;
            _Context = new DataContext();
            BuyBillList = new List<BuyBill>();
            SellBillList = new List<SellBill>();
        }
        public void RefreshHomePage()
        {

            // Reloads tracked entities with database values, the store winning over any unsaved
            // local edits.
            _Context.Refresh();

        }
        /// <summary>
        /// Reloads the context, then re-runs the query of the first tab, in daily, monthly, annual
        /// order, that has either check box ticked; with none ticked only the reload happens.
        /// </summary>
        public void RefreshBillPage()
        {
            _Context.Refresh();
            if (BillPage.SellingCheck.IsChecked == true || BillPage.BuyingCheck.IsChecked == true)
                UpdateDailyBill();
            else if (BillPage.SellingCheckMonthly.IsChecked == true || BillPage.BuyingCheckMonthly.IsChecked == true)
                UpdateMonthlyBill();
            else if (BillPage.SellingCheckAnnualy.IsChecked == true || BillPage.BuyingCheckAnnualy.IsChecked == true)
                UpdateAnnualyBill();

        }
        /// <summary>
        /// Context menu handler: walks from the clicked item to the grid it was opened on. The grid
        /// name picks the tab, and that tab's check box decides whether the selected row is a
        /// SellBill or a BuyBill. Only the first selected cell's row is used; with no selection,
        /// nothing opens.
        /// </summary>
        public void ShowBillDetails(object sender, RoutedEventArgs e, BillPage Page)
        {
            // Walks from the clicked menu item to the grid the context menu was opened on; the
            // casts throw InvalidCastException if the handler is wired to anything else.
            MenuItem item = (MenuItem)sender;
            ContextMenu menu = (ContextMenu)item.Parent;
            DataGrid source = (DataGrid)menu.PlacementTarget;
            if (source.SelectedCells.Count == 0) return;
            if (source.Name.Equals("DailyGrid"))
            {
                if (Page.SellingCheck.IsChecked == true)
                {

                    // The cast holds because the daily grid was bound to SellBillList under this
                    // same check box in UpdateDailyBill.
                    SellBill selectedBill = (SellBill)source.SelectedCells[0].Item;
                    BillDetails bD = new BillDetails("Selling", selectedBill.Id, Page);
                    bD.Show();
                }
                else if (Page.BuyingCheck.IsChecked == true)
                {

                    BuyBill selectedBill = (BuyBill)source.SelectedCells[0].Item;
                    BillDetails bD = new BillDetails("Buying", selectedBill.Id, Page);
                    bD.Show();
                }
            }
            else if (source.Name.Equals("MonthlyGrid"))
            {
                if (Page.SellingCheckMonthly.IsChecked == true)
                {

                    SellBill selectedBill = (SellBill)source.SelectedCells[0].Item;
                    BillDetails bD = new BillDetails("Selling", selectedBill.Id, Page);
                    bD.Show();
                }
                else if (Page.BuyingCheckMonthly.IsChecked == true)
                {

                    BuyBill selectedBill = (BuyBill)source.SelectedCells[0].Item;
                    BillDetails bD = new BillDetails("Buying", selectedBill.Id, Page);
                    bD.Show();
                }
            }
            else if (source.Name.Equals("AnnualyGrid"))
            {
                if (Page.SellingCheckAnnualy.IsChecked == true)
                {

                    SellBill selectedBill = (SellBill)source.SelectedCells[0].Item;
                    BillDetails bD = new BillDetails("Selling", selectedBill.Id, Page);
                    bD.Show();
                }
                else if (Page.BuyingCheckAnnualy.IsChecked == true)
                {

                    BuyBill selectedBill = (BuyBill)source.SelectedCells[0].Item;
                    BillDetails bD = new BillDetails("Buying", selectedBill.Id, Page);
                    bD.Show();
                }
            }
        }
        /// <summary>
        /// Asks for confirmation, then deletes the bill on the clicked grid's first selected row;
        /// Id only appears in the confirmation text, and the row's own Id is the one deleted.
        /// </summary>
        public void DeleteBill(object sender, RoutedEventArgs e, string Id)
        {
            MenuItem item = (MenuItem)sender;
            ContextMenu menu = (ContextMenu)item.Parent;
            DataGrid source = (DataGrid)menu.PlacementTarget;
            // Custom Yes and No button content for the toolkit message box, applied through this
            // style.
            Style messageBoxStyle = new Style();

            messageBoxStyle.Setters.Add(new Setter(Xceed.Wpf.Toolkit.MessageBox.YesButtonContentProperty, " نعم "));
            messageBoxStyle.Setters.Add(new Setter(Xceed.Wpf.Toolkit.MessageBox.NoButtonContentProperty, " لا "));
            // The default result is Yes; the result is compared as the text "Yes", so choosing No
            // or closing the box deletes nothing.
            if (Xceed.Wpf.Toolkit.MessageBox.Show("تأكيد حذف الفاتورة رقم " + Id + "  ؟  ", "حذف فاتورة بيع", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes, messageBoxStyle).ToString().Equals("Yes"))
            {
                if (source.Name.Equals("DailyGrid"))
                {
                    // As in ShowBillDetails, the grid name picks the tab and its check box picks
                    // the row type, so the cast matches the list bound there.
                    if (BillPage.SellingCheck.IsChecked == true)
                    {

                        SellBill selectedBill = (SellBill)source.SelectedCells[0].Item;
                        DeleteBillById("Selling", selectedBill.Id);
                    }
                    else
                    if (BillPage.BuyingCheck.IsChecked == true)
                    {

                        BuyBill selectedBill = (BuyBill)source.SelectedCells[0].Item;
                        DeleteBillById("Buying", selectedBill.Id);
                    }
                }
                else if (source.Name.Equals("MonthlyGrid"))
                {
                    if (BillPage.SellingCheckMonthly.IsChecked == true)
                    {

                        SellBill selectedBill = (SellBill)source.SelectedCells[0].Item;
                        DeleteBillById("Selling", selectedBill.Id);
                    }
                    else if (BillPage.BuyingCheckMonthly.IsChecked == true)
                    {

                        BuyBill selectedBill = (BuyBill)source.SelectedCells[0].Item;
                        DeleteBillById("Buying", selectedBill.Id);
                    }
                }
                else if (source.Name.Equals("AnnualyGrid"))
                {
                    if (BillPage.SellingCheckAnnualy.IsChecked == true)
                    {

                        SellBill selectedBill = (SellBill)source.SelectedCells[0].Item;
                        DeleteBillById("Selling", selectedBill.Id);
                    }
                    else if (BillPage.BuyingCheckAnnualy.IsChecked == true)
                    {

                        BuyBill selectedBill = (BuyBill)source.SelectedCells[0].Item;
                        DeleteBillById("Buying", selectedBill.Id);
                    }
                }
            }
        }
        /// <summary>
        /// Undoes a bill's effect on stock, then removes the bill. Selling bills give each line's
        /// amount back through AddToStock; buying bills take each line's amount out of the stock
        /// row with the same item name and buying price, so a purchased line of 5 units lowers a
        /// row holding 12 to 7. Stock changes and the removal are written by one SaveChanges, and
        /// the page is then reloaded.
        /// </summary>
        private void DeleteBillById(string Type, int BillId)
        {
            if (Type.Equals("Selling"))
            {
                // Lines are loaded by bill id before the header is removed.
                List<SellingBill> SellingBills = _Context.SellingBills.Where(c => c.SellBill_Id.Equals(BillId)).ToList();
                foreach (SellingBill SB in SellingBills)
                {
                    // A stock row is made again when none matches the name and price; if several
                    // match, only the first one is adjusted.
                    _Context.AddToStock(SB.Item_Name, SB.BuyingPrice, SB.SellingPrice, SB.Amount);
                }
                // Single throws unless exactly one header has this id, and then nothing is saved.
                SellBill selectedBill = _Context.SellBills.Single(c => c.Id.Equals(BillId));
                _Context.SellBills.Remove(selectedBill);
                _Context.SaveChanges();
            }
            else if (Type.Equals("Buying"))
            {
                List<BuyingBill> SellingBills = _Context.BuyingBills.Where(c => c.BuyBill_Id.Equals(BillId)).ToList();
                foreach (BuyingBill SB in SellingBills)
                {
                    // Needs at least one stock row with this name and buying price; with none,
                    // ElementAt throws before anything is saved. Only the first match is lowered.
                    Inventory inventory = _Context.Inventory.Where(p => (p.Item_Name.Equals(SB.Item_Name)) && (p.BuyingPrice.Equals(SB.BuyingPrice))).ToList().ElementAt(0);
                    inventory.Amount -= SB.Amount;
                }
                BuyBill selectedBill = _Context.BuyBills.Single(c => c.Id.Equals(BillId));
                _Context.BuyBills.Remove(selectedBill);
                _Context.SaveChanges();

            }
            // Re-runs the current tab so the deleted bill and its totals leave the grid and
            // labels.
            RefreshBillPage();

        }

        /// <summary>
        /// Needs a date in the picker; the date's day, month and year are matched against each
        /// bill's separate Day, Month and Year fields. Both bill lists are queried, and the check
        /// box decides which is shown and summarized.
        /// </summary>
        public void UpdateDailyBill()
        {
            if (!String.IsNullOrWhiteSpace(BillPage.DailyDate.Text))
            {
                int Month = BillPage.DailyDate.SelectedDate.Value.Month;
                int Day = BillPage.DailyDate.SelectedDate.Value.Day;
                int Year = BillPage.DailyDate.SelectedDate.Value.Year;
                var Q = _Context.BuyBills.Where(p => (p.Day == Day) && (p.Month == Month) && (p.Year == Year));
                BuyBillList = Q.ToList();
                var Q2 = _Context.SellBills.Where(p => (p.Day == Day) && (p.Month == Month) && (p.Year == Year));
                SellBillList = Q2.ToList();
                if (BillPage.SellingCheck.IsChecked == true)
                {
                    // Clearing first drops the old rows before the freshly queried list is bound.
                    BillPage.DailyGrid.ItemsSource = null;
                    BillPage.DailyGrid.ItemsSource = SellBillList;
                    UpdateSellSummary("Daily", SellBillList);
                }
                else if (BillPage.BuyingCheck.IsChecked == true)
                {
                    BillPage.DailyGrid.ItemsSource = null;
                    BillPage.DailyGrid.ItemsSource = BuyBillList;
                    UpdateBuySummary("Daily", BuyBillList);
                }
            }
            else
            {
                // With no date nothing is queried, so the grid keeps its previous rows.
                MessageBox.Show(" قم بادخال تاريخ الفاتورة \n");
            }

        }
        /// <summary>
        /// Counts the bills and sums their TotalBuyPrice and TotalSellPrice as floats; gross is
        /// selling minus buying. For example, bills with buy totals 100 and 50 and sell totals 130
        /// and 60 give 2, 150, 190 and 40. The v text picks the Daily, Monthly or Annualy labels;
        /// any other text computes but writes nothing, and an empty list writes zeros.
        /// </summary>
        public void UpdateBuySummary(string v, List<BuyBill> BuyBillList)
        {
            int Number = 0;
            float BuyingPrice = 0;
            float SellingPrice = 0;
            float Gross = 0;
            foreach (BuyBill item in BuyBillList)
            {
                Number++;
                BuyingPrice += item.TotalBuyPrice;
                SellingPrice += item.TotalSellPrice;
            }
            Gross = SellingPrice - BuyingPrice;
            if (v.Equals("Daily"))
            {
                BillPage.NumberOfItemsDay.Content = Number.ToString();
                BillPage.TotalBuyingPriceDay.Content = BuyingPrice.ToString();
                BillPage.TotalSellingPriceDay.Content = SellingPrice.ToString();
                BillPage.TotalGrossDay.Content = Gross.ToString();
            }
            else if (v.Equals("Monthly"))
            {
                BillPage.NumberOfItemsMon.Content = Number.ToString();
                BillPage.TotalBuyingPriceMon.Content = BuyingPrice.ToString();
                BillPage.TotalSellingPriceMon.Content = SellingPrice.ToString();
                BillPage.TotalGrossMon.Content = Gross.ToString();
            }
            else if (v.Equals("Annualy"))
            {
                BillPage.NumberOfItemsAnn.Content = Number.ToString();
                BillPage.TotalBuyingPriceAnn.Content = BuyingPrice.ToString();
                BillPage.TotalSellingPriceAnn.Content = SellingPrice.ToString();
                BillPage.TotalGrossAnn.Content = Gross.ToString();
            }
        }

        /// <summary>
        /// Same totals and label choice as UpdateBuySummary, summed over the sell bills held in
        /// SellBillList by the last load.
        /// </summary>
        public void UpdateSellSummary(string v, List<SellBill> sellBillList)
        {
            int Number = 0;
            float BuyingPrice = 0;
            float SellingPrice = 0;
            float Gross = 0;
            foreach (SellBill item in SellBillList)
            {
                Number++;
                BuyingPrice += item.TotalBuyPrice;
                SellingPrice += item.TotalSellPrice;
            }
            Gross = SellingPrice - BuyingPrice;
            if (v.Equals("Daily"))
            {
                BillPage.NumberOfItemsDay.Content = Number.ToString();
                BillPage.TotalBuyingPriceDay.Content = BuyingPrice.ToString();
                BillPage.TotalSellingPriceDay.Content = SellingPrice.ToString();
                BillPage.TotalGrossDay.Content = Gross.ToString();
            }
            else if (v.Equals("Monthly"))
            {
                BillPage.NumberOfItemsMon.Content = Number.ToString();
                BillPage.TotalBuyingPriceMon.Content = BuyingPrice.ToString();
                BillPage.TotalSellingPriceMon.Content = SellingPrice.ToString();
                BillPage.TotalGrossMon.Content = Gross.ToString();
            }
            else if (v.Equals("Annualy"))
            {
                BillPage.NumberOfItemsAnn.Content = Number.ToString();
                BillPage.TotalBuyingPriceAnn.Content = BuyingPrice.ToString();
                BillPage.TotalSellingPriceAnn.Content = SellingPrice.ToString();
                BillPage.TotalGrossAnn.Content = Gross.ToString();
            }
        }

        /// <summary>
        /// Both combo boxes must have a selection: SelectedItem is converted to text and parsed,
        /// which works for the number strings the combo-filling methods add, and a null selection
        /// throws.
        /// </summary>
        public void UpdateMonthlyBill()
        {

            int Month = Int32.Parse(BillPage.MonthsBox2.SelectedItem.ToString());
            int Year = Int32.Parse(BillPage.YearsBox2.SelectedItem.ToString());

            var Q = _Context.BuyBills.Where(p => (p.Month == Month) && (p.Year == Year));
            BuyBillList = Q.ToList();
            var Q2 = _Context.SellBills.Where(p => (p.Month == Month) && (p.Year == Year));
            SellBillList = Q2.ToList();
            if (BillPage.SellingCheckMonthly.IsChecked == true)
            {
                BillPage.MonthlyGrid.ItemsSource = null;
                BillPage.MonthlyGrid.ItemsSource = SellBillList;
                UpdateSellSummary("Monthly", SellBillList);
            }
            else if (BillPage.BuyingCheckMonthly.IsChecked == true)
            {
                BillPage.MonthlyGrid.ItemsSource = null;
                BillPage.MonthlyGrid.ItemsSource = BuyBillList;
                UpdateBuySummary("Monthly", BuyBillList);
            }
        }
        /// <summary>
        /// Clears the monthly grid, then refills the monthly tab's year box with the distinct years
        /// of sell or buy bills, per its check box; with neither ticked the box keeps its items. No
        /// ordering is applied to the years.
        /// </summary>
        public void UpdateYears2Combo()
        {

            BillPage.MonthlyGrid.ItemsSource = null;
            if (BillPage.SellingCheckMonthly.IsChecked == true)
            {
                var Q = _Context.SellBills.Select(t => t.Year).Distinct();
                List<int> Years = Q.ToList();
                BillPage.YearsBox2.Items.Clear();
                foreach (var item in Years)
                {
                    BillPage.YearsBox2.Items.Add(item.ToString());
                }

            }
            else if (BillPage.BuyingCheckMonthly.IsChecked == true)
            {
                var Q = _Context.BuyBills.Select(t => t.Year).Distinct();
                List<int> Years = Q.ToList();
                BillPage.YearsBox2.Items.Clear();
                foreach (var item in Years)
                {
                    BillPage.YearsBox2.Items.Add(item.ToString());
                }

            }
        }
        /// <summary>
        /// Refills the month box with the distinct months of bills in the year selected in
        /// YearsBox2, so a year must be selected first.
        /// </summary>
        public void UpdateMonths2Combo()
        {

            BillPage.MonthlyGrid.ItemsSource = null;
            if (BillPage.SellingCheckMonthly.IsChecked == true)
            {
                var Q = _Context.SellBills.Where(p => p.Year.ToString() == BillPage.YearsBox2.SelectedItem.ToString()).Select(p => p.Month).Distinct();
                // If the year has no bills the month box is not cleared and keeps its earlier
                // months.
                if (Q.Count() > 0)
                {
                    List<int> Months = Q.ToList();
                    BillPage.MonthsBox2.Items.Clear();
                    foreach (var item in Months)
                    {
                        BillPage.MonthsBox2.Items.Add(item.ToString());
                    }
                }
            }
            else if (BillPage.BuyingCheckMonthly.IsChecked == true)
            {
                var Q = _Context.BuyBills.Where(p => p.Year.ToString() == BillPage.YearsBox2.SelectedItem.ToString()).Select(p => p.Month).Distinct();
                if (Q.Count() > 0)
                {
                    List<int> Months = Q.ToList();
                    BillPage.MonthsBox2.Items.Clear();
                    foreach (var item in Months)
                    {
                        BillPage.MonthsBox2.Items.Add(item.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Like UpdateMonthlyBill, filtered on year only; YearsBox needs a selection, else reading
        /// it throws.
        /// </summary>
        public void UpdateAnnualyBill()
        {

            int Year = Int32.Parse(BillPage.YearsBox.SelectedItem.ToString());

            var Q = _Context.BuyBills.Where(p => (p.Year == Year));
            BuyBillList = Q.ToList();
            var Q2 = _Context.SellBills.Where(p => (p.Year == Year));
            SellBillList = Q2.ToList();
            if (BillPage.SellingCheckAnnualy.IsChecked == true)
            {
                BillPage.AnnualyGrid.ItemsSource = null;
                BillPage.AnnualyGrid.ItemsSource = SellBillList;
                UpdateSellSummary("Annualy", SellBillList);
            }
            else if (BillPage.BuyingCheckAnnualy.IsChecked == true)
            {
                BillPage.AnnualyGrid.ItemsSource = null;
                BillPage.AnnualyGrid.ItemsSource = BuyBillList;
                UpdateBuySummary("Annualy", BuyBillList);
            }
        }
        /// <summary>
        /// Same as UpdateYears2Combo, for the annual tab's grid and YearsBox.
        /// </summary>
        public void UpdateYearsAnnualyCombo()
        {

            BillPage.AnnualyGrid.ItemsSource = null;
            if (BillPage.SellingCheckAnnualy.IsChecked == true)
            {
                var Q = _Context.SellBills.Select(t => t.Year).Distinct();
                List<int> Years = Q.ToList();
                BillPage.YearsBox.Items.Clear();
                foreach (var item in Years)
                {
                    BillPage.YearsBox.Items.Add(item.ToString());
                }

            }
            else if (BillPage.BuyingCheckAnnualy.IsChecked == true)
            {
                var Q = _Context.BuyBills.Select(t => t.Year).Distinct();
                List<int> Years = Q.ToList();
                BillPage.YearsBox.Items.Clear();
                foreach (var item in Years)
                {
                    BillPage.YearsBox.Items.Add(item.ToString());
                }

            }
        }

    }
}
