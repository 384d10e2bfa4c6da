/*
 * Guards a delete on the SettingPage it was given behind a password. The entered password is
 * checked against the stored password of the same user name that MainWindow grants full access.
 * Type decides whether DeleteCategory or DeleteItem runs.
 */
namespace Trend.Windows
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Trend.Controllers;
    using Trend.Pages;

    /// <summary>
    /// Interaction logic for DeleteWindow.xaml
    /// </summary>
    public partial class DeleteWindow : Window
    {
        private InventoryController Controller;
        public String Type { get; set; }
        public SettingPage InventoryPage { get; set; }
        public DeleteWindow(string DelType, SettingPage SettPage)
        {
            this.InitializeComponent();
            this.Controller = new InventoryController();
            this.Type = DelType;
            this.InventoryPage = SettPage;
        }

        private void Delete(object sender, RoutedEventArgs e)
        {
            string EnteredCode = this.PasswordBox.Password.ToString();
            // Single throws unless exactly one user has this name.
            string RealCode = this.Controller._Context.Users.Single(t => t.Name.Equals("المدير")).Password;
            if (EnteredCode.Equals(RealCode))
            {
                // With the right password but a Type other than "Category" or "Item", nothing is
                // deleted and the window stays open.
                if (this.Type.Equals("Category"))
                {
                    InventoryPage.DeleteCategory();
                    this.Close();
                }
                else if(this.Type.Equals("Item"))
                {
                    InventoryPage.DeleteItem();
                    this.Close();
                }
            }
            else
            {
                MessageBox.Show(" كلمة السر غير صحيحة ");
            }
        }
    }
}
