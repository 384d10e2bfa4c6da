/*
 * Lets the user look up a customer by id prefix, pick one from the suggestion list and make that
 * customer current in MainWindow.customerId. It can also add a new customer or open the current
 * customer's bills. Picking fills the name label and typing clears it, and Select accepts only
 * while a name is shown. Each keystroke reloads every customer from the controller's context.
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
    /// Interaction logic for CustomersWindow.xaml
    /// </summary>
    public partial class CustomersWindow : Window
    {
        private HomeController Controller;
        public CustomersWindow()
        {
            InitializeComponent();
            this.Controller = new HomeController();
        }

        private void AddTo_Click(object sender, RoutedEventArgs e)
        {
            // Resetting first means a rejected attempt leaves customer 1 as the current customer.
            MainWindow.customerId = 1;
            if (!String.IsNullOrWhiteSpace(this.CustomerAuto.Text) && this.CustomerName.Content != null)
            {
                // A shown name means the text was set from the picked list item, so it parses to
                // that customer's id.
                MainWindow.customerId = Int32.Parse(this.CustomerAuto.Text);
                MessageBox.Show(" تم اختيار العميل " + this.CustomerName.Content.ToString());
                this.Close();
            }
            else
            {
                MessageBox.Show("  خطأ فى رقم العميل هذا الرقم غير صحيح  ");
            }
        }

        private void AddNewCustomer_Click(object sender, RoutedEventArgs e)
        {
            this.Controller.AddNewCustomer(this.NewCustomerName.Text,this.NewCustomerMobile.Text);
            // The boxes are cleared whatever AddNewCustomer did with the input.
            this.NewCustomerName.Text = null;
            this.NewCustomerMobile.Text = null;
        }

        private void CustomerAuto_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typed text is no longer the picked customer, so Select refuses until one is picked.
            this.CustomerName.Content = null;
            string criteria = this.CustomerAuto.Text;
            List<Customer> auto = new List<Customer>();
            this.CustomerList.Items.Clear();
            var AllCustomers = this.Controller._Context.Customers.ToList();

            if (!String.IsNullOrWhiteSpace(criteria))
            {
                foreach (var customer in AllCustomers)
                {
                    // This is a prefix match on the id's digits: typing 1 matches 1, 10 and 12,
                    // but not 21.
                    if (customer.Id.ToString().StartsWith(criteria))
                    {
                        auto.Add(customer);
                    }
                }
            }
            if (auto.Count > 0)
            {
                foreach (var customer in auto)
                {
                    this.CustomerList.Items.Add(customer);
                }
                this.CustomerList.Visibility = Visibility.Visible;
            }
            else if (criteria.Equals(""))
            {
                this.CustomerList.Items.Clear();
                foreach (var customer in AllCustomers)
                {
                    this.CustomerList.Items.Add(customer);
                }
                this.CustomerList.Visibility = Visibility.Visible;
            }
            else
            {
                this.CustomerList.Visibility = Visibility.Hidden;
                this.CustomerList.Items.Clear();
            }
        }

        private void CustomerList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items.Clear in the text handler also raises this event with an empty list, and this
            // guard ignores that case.
            if (this.CustomerList.Items.Count > 0)
            {        
                this.CustomerList.Visibility = Visibility.Hidden;
                // The handler is detached while the text is set, so the new text does not clear
                // the name label or rebuild the list.
                this.CustomerAuto.TextChanged -= CustomerAuto_TextChanged;
                if (this.CustomerList.SelectedIndex != -1)
                {
                    // SelectedItem.ToString() must yield the bare id, because the result is parsed
                    // as an int next.
                    this.CustomerAuto.Text = this.CustomerList.SelectedItem.ToString();
                    MainWindow.customerId = Int32.Parse(this.CustomerAuto.Text);
                    Customer customer = this.Controller.GetCustomerInfo(Int32.Parse(this.CustomerAuto.Text));
                    this.CustomerName.Content = customer.Name;
                    this.CustomerMobile.Content = customer.MobileNumber;
                }
                else
                {
                    // A selection that is cleared while the list still has items falls back to
                    // customer 1.
                    MainWindow.customerId = 1;
                }
                this.CustomerAuto.TextChanged += CustomerAuto_TextChanged;

            }
        }

        private void ShowBills_Click(object sender, RoutedEventArgs e)
        {
            // The new window reads MainWindow.customerId when it is built, so it shows whichever
            // customer is current at this moment.
            new CustomerBillsWindow().Show();
        }
    }
}
