/*
 * Hosts a daily, a monthly and an annual report, each run through a ReportController built with
 * this page. The constructor fills the year lists for the monthly and annual reports. Picking a
 * year in YearsBox2 fills the month list, and picking a month then runs the monthly report;
 * picking a year in YearsBox runs the annual report, and a date change runs the daily one. The
 * selection handlers ignore a null selection, such as when a list is cleared.
 */
using System.Windows;
using System.Windows.Controls;
using Trend.Controllers;
using Trend.Models;

namespace Trend.Pages
{
    /// <summary>
    /// Interaction logic for ReportPage.xaml
    /// </summary>
    public partial class ReportPage : Page
    {
        ReportController Controller { get; set; }

        #region Report Page Methods
        public ReportPage()
        {
            InitializeComponent();
            // Created before the two combo updates below, which both go through it.
            Controller = new ReportController(this);
            UpdateYears2Combo();
            UpdateYearsAnnualyCombo();
        }
        #endregion

        #region Daily Report Methods
        private void UpdateDailyReport()
        {
            Controller.UpdateDailyReport();
        }
        private void DailyDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDailyReport();
        }
        #endregion

        #region Monthly Report Methods
        private void UpdateMonthlyReport()
        {
            Controller.UpdateMonthlyReport();
        }

        private void UpdateYears2Combo()
        {
            Controller.UpdateYears2Combo();
        }

        private void UpdateMonths2Combo()
        {
            Controller.UpdateMonths2Combo();
        }
        private void YearsBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Without a chosen year there are no months to list, so nothing is loaded.
            if (YearsBox2.SelectedItem != null)
            {
                UpdateMonths2Combo();
            }
        }

        private void MonthsBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MonthsBox2.SelectedItem != null)
            {
                UpdateMonthlyReport();
            }
        }
        #endregion

        #region Annualy Report Methods
        private void UpdateAnnualyReport()
        {
            Controller.UpdateAnnualyReport();
        }
        private void UpdateYearsAnnualyCombo()
        {
            Controller.UpdateYearsAnnualyCombo();
        }
        private void YearsBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (YearsBox.SelectedItem != null)
            {
                UpdateAnnualyReport();
            }
        }
        #endregion
    }
}
