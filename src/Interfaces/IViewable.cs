using System.Windows.Controls;

namespace Trend.Interfaces
{
    /// <summary>
    /// Interface for the viewable instances
    /// </summary>
    public interface IViewable
    {
        /// <summary>
        /// Returns the page associated with this instance.
        /// </summary>
        Page GetPage();

        /// <summary>
        /// Returns the title associated with this instance.
        /// </summary>
        string GetTitle();
    }
}
