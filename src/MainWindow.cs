/*
 * Hosts the signed-in session. The constructor disables four menu items according to the user
 * name, shows a HomePage in MainFrame and starts a one-second clock. Each menu handler then swaps
 * a freshly built page into that same frame, so no page keeps its state between visits. The static
 * customerId is shared state that other windows read and write, and it is reset to 1 whenever a
 * MainWindow is built.
 */
namespace Trend
{
    using MaterialDesignThemes.Wpf;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Threading;
    using Trend.Pages;
    using Trend.Windows;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private string LoggedUser { get; set; }
        /// <summary>
        /// Process-wide current customer: CustomersWindow writes it and CustomerBillsWindow reads
        /// it, so its value outlives any single window.
        /// </summary>
        public static int customerId;
        public MainWindow(string LoggedUser)
        {
            this.InitializeComponent();
            this.LoadUserPriviliges(LoggedUser);
            customerId = 1;
            this.MainFrame.Content = new HomePage(this);
            // This DispatcherTimer constructor starts the timer at once, so LiveTime is refreshed
            // on the UI thread every second without a separate Start call.
            var DateTimer = new DispatcherTimer(new TimeSpan(0, 0, 1),
                                        DispatcherPriority.Normal,
                                        delegate
                                        {
                                            this.LiveTime.Content = DateTime.Now.ToString();
                                        },
                                        this.Dispatcher);
            // Stopping the timer on Closed keeps it from ticking against a window that has already
            // closed.
            this.Closed += delegate { DateTimer.Stop(); };
        }

        private void LoadUserPriviliges(string User)
        {
            this.LoggedUser = User;
            // This is an exact, case-sensitive match, so every other user name loses the reports,
            // bills, inventory and settings items.
            if (!this.LoggedUser.Equals("المدير"))
            {
                this.ReportsItem.IsEnabled = false;
                this.BillsItem.IsEnabled = false;
                this.InventoryItem.IsEnabled = false;
                this.SettingItem.IsEnabled = false;
            }
        }

        public void RefreshHome()
        {
            this.MainFrame.Content = new HomePage(this);
        }

        private void HomeItem_Selected(object sender, RoutedEventArgs e)
        {
            this.MainFrame.Content = new HomePage(this);
        }

        private void ReportItem_Selected(object sender, RoutedEventArgs e)
        {
            this.MainFrame.Content = new ReportPage();
        }

        private void BillItem_Selected(object sender, RoutedEventArgs e)
        {
            this.MainFrame.Content = new BillPage();
        }

        private void InventoryItem_Selected(object sender, RoutedEventArgs e)
        {
            this.MainFrame.Content = new InventoryPage();
        }

        private void Logout_Click(object sender, RoutedEventArgs e)
        {
            // Login is shown before this window closes, so under WPF's default shutdown mode the
            // application still has an open window and does not exit.
            new Login().Show();
            this.Close();
        }

        private void SettingItem_Selected(object sender, RoutedEventArgs e)
        {
            this.MainFrame.Content = new SettingPage();
        }

        private void AboutItem_Selected(object sender, RoutedEventArgs e)
        {
            this.MainFrame.Content = new AboutPage();
        }
    }
}
