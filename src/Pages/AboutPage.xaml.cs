/*
 * Code-behind for an about page that builds its markup and, when a hyperlink on it requests
 * navigation, starts a process for that link's absolute address.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
namespace Trend.Pages
{
    /// <summary>
    /// Interaction logic for AboutPage.xaml
    /// </summary>
    public partial class AboutPage : Page
    {
        public AboutPage()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
        }
    }
}
