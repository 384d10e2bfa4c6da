/*
 * Lists the selling bills of the customer held in MainWindow.customerId at construction time,
 * together with the bill count and the total selling price, and passes detail requests on to
 * HomeController.
 */
namespace Trend.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Trend.Controllers;
    using Trend.Models;

    /// <summary>
    /// Interaction logic for CustomerBillsWindow.xaml
    /// </summary>
    public partial class CustomerBillsWindow : Window
    {
        private HomeController Controller;

        private int CustomerId;
        public CustomerBillsWindow()
        {
            this.InitializeComponent();
            this.CustomerId = MainWindow.customerId;
            this.Controller = new HomeController();
            this.LoadBills();
        }

        private void LoadBills()
        {
            this.CustomerBillsGrid.ItemsSource = null;
            int C_Id = this.CustomerId;

            // Appends the customer's name to the existing header text; Single throws if no
            // customer has this id.
            this.Header.Content = this.Header.Content + this.Controller._Context.Customers.Single(t => t.Id.Equals(C_Id)).Name;
            var bills = this.Controller._Context.SellBills.Where(t => t.Customer_Id.Equals(C_Id)).ToList();
            this.CustomerBillsGrid.ItemsSource = bills;
            this.UpdateSummary(bills);
        }
        /// <summary>
        /// Counts the bills and adds up TotalSellPrice; an empty list shows 0 and 0.
        /// </summary>
        private void UpdateSummary(List<SellBill> List)
        {
            int NumItems = 0;
            float totalPrice = 0;
            foreach (var row in List)
            {
                NumItems++;
                totalPrice = totalPrice + row.TotalSellPrice;

            }
            this.NumberOfItems.Content = NumItems;
            this.TotalSellingPrice.Content = totalPrice;
        }

        private void ShowDetails(object sender, RoutedEventArgs e)
        {
            // The work is handed entirely to HomeController.GetCustomerBillDetails, along with the
            // original sender and event args.
            this.Controller.GetCustomerBillDetails(sender, e);
        }
    }
}
