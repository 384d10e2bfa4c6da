/*
 * Fills the report page with sales totals per item for a chosen day, month or year. Each report
 * runs a raw SQL query that joins sale lines to their sale headers, filters by date parts, groups
 * by item name and orders by summed amount. It then binds the rows to a read-only grid and writes
 * the row count and total amount to that period's labels. The year combo boxes are filled from the
 * distinct years on sale headers, and choosing a year fills the month combo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Trend.Models;
using Trend.Pages;

namespace Trend.Controllers
{
    class ReportController
    {
        public DataContext _Context;
        private ReportPage Page;

        public ReportController(ReportPage ReportPage)
        {
            this.Page = ReportPage;
            _Context = new DataContext();
        }

        public void UpdateDailyReport()
        {
            // The date text is checked before SelectedDate.Value is read. With no date, a message
            // box asks for the bill date instead.
            if (!String.IsNullOrWhiteSpace(Page.DailyDate.Text))
            {
                int MonthBox = Page.DailyDate.SelectedDate.Value.Month;
                int DayBox = Page.DailyDate.SelectedDate.Value.Day;
                int YearsBox = Page.DailyDate.SelectedDate.Value.Year;
                // The {0}, {1} and {2} placeholders are passed to SqlQuery as parameters and are
                // not joined into the SQL text.
                List<Report> ReportList = _Context.Database.SqlQuery<Report>(" SELECT distinct (Item_Name) as ItemName ,sum(Amount) as Amount FROM SellingBills join SellBills on SellingBills.SellBill_Id = SellBills.Id where Year = {0} and  Month = {1} and Day = {2} group by (Item_Name) order by (Amount) desc", YearsBox, MonthBox, DayBox).ToList();
                Page.DailyGrid.ItemsSource = ReportList;
                Page.DailyGrid.IsReadOnly = true;
                this.UpdateReportSummary("Daily",ReportList);
            }
            else
            {
                MessageBox.Show(" قم بادخال تاريخ الفاتورة \n");
            } 
        }

        /// <summary>
        /// The first argument picks which labels receive the figures: "Daily", "Monthly" or
        /// "Annualy". Any other value computes the totals but shows nothing. TotalGross is the sum
        /// of item amounts, so rows of 4 and 6 give 2 items and 10.
        /// </summary>
        public void UpdateReportSummary(string v , List<Report> ReportList)
        {
            int NumberOfItems = 0;
            float TotalGross = 0;
            foreach (Report item in ReportList)
            {
                NumberOfItems++;
                TotalGross += item.Amount;
            }
            if (v.Equals("Daily"))
            {
                Page.NumberOfItemsDay.Content = NumberOfItems.ToString();
                Page.TotalGrossDay.Content = TotalGross.ToString();
            }
            else if (v.Equals("Monthly"))
            {
                Page.NumberOfItemsMon.Content = NumberOfItems.ToString();
                Page.TotalGrossMon.Content = TotalGross.ToString();
            }
            else if (v.Equals("Annualy"))
            {
                Page.NumberOfItemsAnn.Content = NumberOfItems.ToString();
                Page.TotalGrossAnn.Content = TotalGross.ToString();
            }
        }

        public void UpdateMonthlyReport()
        {
            // The combo items hold years and months as text, so they are parsed back to numbers.
            // Both combos need a selection.
            int MonthBox = int.Parse(Page.MonthsBox2.SelectedItem.ToString());
            int YearsBox = int.Parse(Page.YearsBox2.SelectedItem.ToString());
            List<Report> ReportList = _Context.Database.SqlQuery<Report>(" SELECT distinct (Item_Name) as ItemName ,sum(Amount) as Amount FROM SellingBills join SellBills on SellingBills.SellBill_Id = SellBills.Id where Year = {0} and  Month = {1} group by (Item_Name) order by (Amount) desc", YearsBox, MonthBox).ToList();
            Page.MonthlyGrid.ItemsSource = ReportList;
            Page.MonthlyGrid.IsReadOnly = true;
            this.UpdateReportSummary("Monthly", ReportList);
        }

        public void UpdateYears2Combo()
        {
            // Clearing the grid drops results that belong to an earlier year or month choice.
            this.Page.MonthlyGrid.ItemsSource = null;
            var Years = _Context.SellBills.Select(t => t.Year).Distinct();
            List<int> YearsList = Years.ToList();
            Page.YearsBox2.Items.Clear();
            foreach (int item in YearsList)
            {
                Page.YearsBox2.Items.Add(item.ToString());
            }
        }

        public void UpdateMonths2Combo()
        {
            this.Page.MonthlyGrid.ItemsSource = null;
            var Months = _Context.SellBills.Where(p => p.Year.ToString() == Page.YearsBox2.SelectedItem.ToString()).Select(p => p.Month).Distinct();
            // When the selected year has no sales, the month list is left as it was.
            if(Months.Count() > 0)
            {
                List<int> MonthsList = Months.ToList();
                Page.MonthsBox2.Items.Clear();
                foreach (int item in MonthsList)
                {
                    Page.MonthsBox2.Items.Add(item.ToString());
                }
            }
           
        }

        public void UpdateAnnualyReport()
        {
            int YearsBox = int.Parse(Page.YearsBox.SelectedItem.ToString());
            List<Report> ReportList = _Context.Database.SqlQuery<Report>(" SELECT distinct (Item_Name) as ItemName ,sum(Amount) as Amount FROM SellingBills join SellBills on SellingBills.SellBill_Id = SellBills.Id where Year = {0} group by (Item_Name) order by (Amount) desc", YearsBox).ToList();
            Page.AnnualyGrid.ItemsSource = null;
            Page.AnnualyGrid.ItemsSource = ReportList;
            Page.AnnualyGrid.IsReadOnly = true;
            this.UpdateReportSummary("Annualy",ReportList);
        }

        public void UpdateYearsAnnualyCombo()
        {
            this.Page.AnnualyGrid.ItemsSource = null;
            var Years = _Context.SellBills.Select(t => t.Year).Distinct();
            List<int> YearsList = Years.ToList();
            Page.YearsBox.Items.Clear();
            foreach (int item in YearsList)
            {
                Page.YearsBox.Items.Add(item.ToString());
            }
        }
    }
}
