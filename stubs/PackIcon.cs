// Stand-in for MaterialDesignThemes.Wpf.PackIcon (Material Design in XAML), which no package
// registry here serves. It holds only the kinds the program's XAML names; the icon's art is a
// blank placeholder.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        Logout,
        Account,
        AccountPlus
    }

    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register("Kind", typeof(PackIconKind), typeof(PackIcon));

        public PackIconKind Kind
        {
            get { return (PackIconKind)GetValue(KindProperty); }
            set { SetValue(KindProperty, value); }
        }
    }
}
