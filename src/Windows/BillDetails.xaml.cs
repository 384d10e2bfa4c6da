/*
 * Shows the line items of one selling or buying bill in a grid with totals, and hands off to
 * EditBill. Each constructor stores the id, the type string and the page that opened it, then
 * loads the bill at once from its own DataContext. LoadBillDetails fills the grid and calls
 * UpdateSummary, which reads the rows back from the grid. The type passed to UpdateSummary must
 * therefore match the kind of rows that were loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Trend.Controllers;
using Trend.Models;
using Trend.Pages;

namespace Trend.Windows
{
    /// <summary>
    /// Interaction logic for BillDetails.xaml
    /// </summary>
    public partial class BillDetails : Window
    {
        private DataContext _Context;

        private int BillId;
        private string BillType;

        /// <summary>
        /// Only one of BillPage and HomePage is set, depending on which constructor was used;
        /// EditButton_Click checks HomePage first.
        /// </summary>
        private BillPage BillPage;
        private HomePage HomePage;

        public BillDetails(string Type,int Id, BillPage Page)
        {
            InitializeComponent();
            BillId = Id;
            BillType = Type;
            this.BillPage = Page;
            _Context = new DataContext();
            LoadBillDetails();
        }
        public BillDetails(string Type, int Id, HomePage Page)
        {
            InitializeComponent();
            BillId = Id;
            BillType = Type;
            this.HomePage = Page;
            _Context = new DataContext();
            LoadBillDetails();
        }
        private void LoadBillDetails()
        {
            BillIdLabel.Content = "    فاتورة رقم    " + BillId;

            // Only "Selling" and "Buying" are handled; any other type leaves both the grid and the
            // summary labels untouched.
            if (BillType.Equals("Selling"))
            {
                // Clearing first keeps a repeated load from appending the same rows twice.
                BillDetailsGrid.Items.Clear();
                var Bills = _Context.SellingBills.Where(t => t.SellBill_Id.Equals(BillId));
                List<SellingBill> BillsList = Bills.ToList();
                foreach (var item in BillsList)
                {
                    BillDetailsGrid.Items.Add(item);
                }
                UpdateSummary(BillType);
            }
            else if (BillType.Equals("Buying"))
            {
                BillDetailsGrid.Items.Clear();
                var Bills = _Context.BuyingBills.Where(t => t.BuyBill_Id.Equals(BillId));
                List<BuyingBill> BillsList = Bills.ToList();
                foreach (var item in BillsList)
                {
                    BillDetailsGrid.Items.Add(item);
                }
                UpdateSummary(BillType);
            }
        }

        /// <summary>
        /// Sums over the rows currently in the grid. With rows (Amount 3, BuyingPrice 5,
        /// SellingPrice 8) and (Amount 1, BuyingPrice 4, SellingPrice 6), the labels show 2 rows,
        /// buying total 19, selling total 30 and 4 pieces. Each foreach casts every row, so a grid
        /// holding the other bill type throws.
        /// </summary>
        public void UpdateSummary(string Type)
        {
            int NumItems = 0;
            float totalBuying = 0;
            float totalSellingPrice = 0;
            int totalItem = 0;
            if (Type.Equals("Selling"))
            {
                foreach (SellingBill row in BillDetailsGrid.Items)
                {
                    NumItems++;
                    totalBuying = totalBuying + (row.BuyingPrice * row.Amount);
                    totalSellingPrice = totalSellingPrice + (row.SellingPrice * row.Amount);
                    totalItem = totalItem + row.Amount;
                }
            }
            else if (Type.Equals("Buying"))
            {
                foreach (BuyingBill row in BillDetailsGrid.Items)
                {
                    NumItems++;
                    totalBuying = totalBuying + (row.BuyingPrice * row.Amount);
                    totalSellingPrice = totalSellingPrice + (row.SellingPrice * row.Amount);
                    totalItem = totalItem + row.Amount;
                }
            }
            NumberOfItems.Content = NumItems.ToString();
            TotalBuyingPrice.Content = totalBuying.ToString();
            TotalSellingPrice.Content = totalSellingPrice.ToString();
            TotalItemsNumber.Content = totalItem.ToString();
        }
        /// <summary>
        /// The new EditBill receives the same page this window was given, and this window then
        /// closes; if neither page is set, nothing happens.
        /// </summary>
        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (HomePage != null)
            {
                new EditBill(BillId, BillType, HomePage).Show();
                this.Close();
            }
            else if (BillPage != null)
            {
                new EditBill(BillId, BillType, BillPage).Show();
                this.Close();
            }

        }
    }
}
