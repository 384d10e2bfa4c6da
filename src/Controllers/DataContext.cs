using System.Data.Entity;
using System.Linq;
using Trend.Models;
using System.Data.Entity.Infrastructure;
using System.Windows;

namespace Trend.Controllers
{
    /// <summary>
    /// Entity Framework context for the shop database, opened through the TrendConnection
    /// connection string.
    /// </summary>
    class DataContext : DbContext
    {

        public DbSet<User> Users { get; set; }
        public DbSet<Item> Items { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<Inventory> Inventory { get; set; }
        public DbSet<BuyBill> BuyBills { get; set; }
        public DbSet<BuyingBill> BuyingBills { get; set; }
        public DbSet<SellBill> SellBills { get; set; }
        public DbSet<SellingBill> SellingBills { get; set; }
        public DbSet<Customer> Customers { get; set; }

        public DataContext() : base("name=TrendConnection")
        {
        }
        /// <summary>
        /// Adds an amount to the stock row with this item name and buying price, making that row
        /// with these prices when there is none: a sale emptied and removed it, or a purchase's
        /// buying price was edited to one no row has.
        /// </summary>
        internal void AddToStock(string ItemName, float BuyingPrice, float SellingPrice, int Amount)
        {
            Inventory Row = Inventory.Where(p => p.Item_Name == ItemName && p.BuyingPrice == BuyingPrice).FirstOrDefault();
            if (Row == null)
            {
                Row = new Inventory() { Item_Name = ItemName, BuyingPrice = BuyingPrice, SellingPrice = SellingPrice };
                Inventory.Add(Row);
            }
            Row.Amount += Amount;
        }
        /// <summary>
        /// Discards local state for every tracked entity and reloads it from the database, so rows
        /// changed outside this long-lived context show current values.
        /// </summary>
        internal void Refresh()
        {
            var context = ((IObjectContextAdapter)this).ObjectContext;

            // Added entries are left out: they have no database row to reload.
            var refreshableObjects = (from entry in context.ObjectStateManager.GetObjectStateEntries(
                                                                               System.Data.Entity.EntityState.Deleted |
                                                                               System.Data.Entity.EntityState.Modified |
                                                                               System.Data.Entity.EntityState.Unchanged)
                                      where entry.EntityKey != null
                                      select entry.Entity).ToList();
            // StoreWins overwrites pending local edits with database values.
            context.Refresh(System.Data.Entity.Core.Objects.RefreshMode.StoreWins, refreshableObjects);

        }
    }
}
