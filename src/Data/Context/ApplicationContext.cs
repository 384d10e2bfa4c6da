/*
 * Entity Framework context that maps the application's category, item, bill and summary models to
 * tables in a MySQL database, with one DbSet per model.
 */
using MySql.Data.Entity;
using System.Data.Entity;
using Trend.Models;

namespace Trend.Data.Context
{
    /// <summary>
    /// The attribute makes Entity Framework use the MySQL provider configuration for this context.
    /// </summary>
    [DbConfigurationType(typeof(MySqlEFConfiguration))]
    class ApplicationContext: DbContext
    {


        /// <summary>
        /// Every instance connects with the same fixed connection string passed to the base
        /// constructor.
        /// </summary>
        public ApplicationContext() : base(@"server=localhost;userid=root;database=trendDB")
        {

        }
        public DbSet<Category> Categories { get; set; }
        public DbSet<Item> Items { get; set; }
        public DbSet<SellBill> SellBills { get; set; }
        public DbSet<SellingBill> SellingBills { get; set; }
        public DbSet<BuyBill> BuyBills { get; set; }
        public DbSet<BuyingBill> BuyingBill { get; set; }
        public DbSet<MonthSellingSummary> MonthSellingSummary { get; set; }
        public DbSet<DaySellingSummary> DaySellingSummary { get; set; }
        public DbSet<YearSellingSummary> YearSellingSummary { get; set; }
        public DbSet<MonthBuyingSummary> MonthBuyingSummary { get; set; }
        public DbSet<DayBuyingSummary> DayBuyingSummary { get; set; }
        public DbSet<YearBuyingSummary> YearBuyingSummary { get; set; }

    }
}
