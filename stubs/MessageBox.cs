// Stand-in for Xceed.Wpf.Toolkit.MessageBox (Extended WPF Toolkit), which no package registry
// here serves. Show asks the user through System.Windows.MessageBox and returns the answer
// given; the style with the button captions is accepted but not applied.
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class MessageBox : Control
    {
        public static readonly DependencyProperty YesButtonContentProperty =
            DependencyProperty.Register("YesButtonContent", typeof(object), typeof(MessageBox));

        public static readonly DependencyProperty NoButtonContentProperty =
            DependencyProperty.Register("NoButtonContent", typeof(object), typeof(MessageBox));

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button,
            MessageBoxImage icon, MessageBoxResult defaultResult, Style messageBoxStyle)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon, defaultResult);
        }
    }
}
