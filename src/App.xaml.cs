namespace Trend
{
    using System.Windows;

    public partial class App : Application
    {
    }
}
