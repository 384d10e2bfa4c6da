/*
 * Declares two navigation callbacks, each taking any number of untyped arguments.
 */
namespace Trend.Interfaces
{
   public interface INavigable
    {
        void OnNavigateTo(params object[] objs);
        void OnNavigateFrom(params object[] objs);
    }
}
