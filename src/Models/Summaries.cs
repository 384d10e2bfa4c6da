namespace Trend.Models
{
    /// <summary>
    /// Summary sets named by ApplicationContext; nothing reads them.
    /// </summary>
    class MonthSellingSummary { }

    class DaySellingSummary { }

    class YearSellingSummary { }

    class MonthBuyingSummary { }

    class DayBuyingSummary { }

    class YearBuyingSummary { }
}
