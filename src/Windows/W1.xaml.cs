/*
 * Code-behind for a window that builds its markup and closes itself when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trend.Windows
{
    /// <summary>
    /// Interaction logic for W1.xaml
    /// </summary>
    public partial class W1 : Window
    {
        public W1()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
