/*
 * Entity Framework migration settings for DataContext: automatic migrations are off, so schema
 * changes need explicit migrations, and Seed adds no data.
 */
namespace Trend.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using Trend.Controllers;

    internal sealed class Configuration : DbMigrationsConfiguration<DataContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(DataContext context)
        {
        }
    }
}
