/*
 * Main window that builds one bill page, one inventory page and one setting page at construction
 * and shows one of them in MainFrame when its menu entry is selected, so each page keeps its state
 * between visits. It keeps a static reference to the most recently created window. It also turns
 * mouse wheel motion over the tab panel into horizontal scrolling.
 */
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Trend.Data.Context;
using Trend.Pages;

namespace Trend
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private BillPage billPage { get; set; }
        private InventoryPage inventoryPage { get; set; }
        private SettingPage settingPage { get; set; }
        /// <summary>
        /// With CreateNew true a new window always replaces the stored one; otherwise a window is
        /// created only when none is stored. Because the constructor also assigns singleton, both
        /// branches leave it pointing at the newest window.
        /// </summary>
        public MainWindow GetSingleton(bool CreateNew)
        {
            if (CreateNew)
            {
                return singleton = new MainWindow();
            }
            else
            {
                if(singleton==null)
                return singleton = new MainWindow();
                else
                {
                    return singleton;
                }
            }
          
        }
        /// <summary>
        /// Deselects all three menu entries, so selecting any of them afterwards raises its
        /// Selected event again.
        /// </summary>
        public void refreshMainWindow()
        {
            BillsItem.IsSelected = false;
            SettingItem.IsSelected = false;
            InventoryItem.IsSelected = false;
        }
        public static MainWindow singleton = null;
        public MainWindow()
        {
            singleton = this;
            InitializeComponent();
            billPage = new BillPage();
            inventoryPage = new InventoryPage();
            settingPage = new SettingPage();

        }

  

        /// <summary>
        /// The wheel delta is subtracted from the horizontal offset: an upward notch with Delta 120
        /// at offset 300 moves the view to 180.
        /// </summary>
        private void UIElement_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scr = FindVisualChild<ScrollViewer>(this.ListViewTabPanel);
            if (null != scr)
            {
                scr.ScrollToHorizontalOffset(scr.HorizontalOffset - e.Delta);
            }
        }

        /// <summary>
        /// Depth-first search that returns the first descendant of type T, testing each child
        /// before searching its subtree, or null when there is none.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject depenObj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depenObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depenObj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    var childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;
        }

        private void BillSelectedIndex_Selected(object sender, RoutedEventArgs e)
        {
    
            MainFrame.Navigate(billPage);
        }

        private void inventorySelectedIndex_Selected(object sender, RoutedEventArgs e)
        {
            MainFrame.Navigate(inventoryPage);
        }

        private void SettingSelectedIndex_Selected(object sender, RoutedEventArgs e)
        {
            MainFrame.Navigate(settingPage);
        }
    }
}
