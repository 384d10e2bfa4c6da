/*
 * Sign-in window. It points DataDirectory at the database folder, fills the user list from
 * LoginController, and on a successful check opens MainWindow with the chosen name and closes
 * itself.
 */
namespace Trend.Windows
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Trend.Controllers;

    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : Window
    {
        private LoginController Controller;
        public Login()
        {
            this.InitializeComponent();
            this.Controller = new LoginController();
            this.SetDataDirectory();
        }

        /// <summary>
        /// Goes two levels up from the working directory and appends Database, so a run from
        /// ...\bin\Debug resolves to a Database folder beside bin. Connection strings that use
        /// |DataDirectory| then resolve to that folder.
        /// </summary>
        private void SetDataDirectory()
        {
            var path = Directory.GetCurrentDirectory();
            path = Directory.GetParent(path).ToString();
            path = Directory.GetParent(path).ToString();
            path = path + "\\Database";
            AppDomain.CurrentDomain.SetData("DataDirectory", path);
        }

        private void LogButton_Click(object sender, RoutedEventArgs e)
        {
            // If no user is selected or the check fails, nothing happens and no message is shown.
            if (this.UserBox.SelectedItem != null && this.Controller.Login(this.UserBox.SelectedItem.ToString(), this.PasswordBox.Password.ToString()))
            {
                new MainWindow(this.UserBox.SelectedItem.ToString()).Show();
                this.Close();
            }
        }

        private void LoadUsers(object sender, RoutedEventArgs e)
        {
            foreach (var User in this.Controller.GetUsers())
            {
                this.UserBox.Items.Add(User.Name);
            }
        }
    }
}
