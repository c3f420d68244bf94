/*
 * Maps the Category, Supplier and Product tables and seeds them on first creation. It also gives
 * the business objects generic, short-lived data access. Each shared query opens its own context,
 * runs one statement and disposes the context, so no tracked state survives between calls.
 * CreateDatabase must run before any query so that the tables exist. Keys are found through the
 * model rather than named by callers, so one set of methods serves every entity whose single key
 * is an int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using NwndEntFwkAPI.BusinessObject;

namespace NwndEntFwkAPI
{
    /// <summary>
    /// The Northwind tables in SQLite, which stands in for the SQL Server Northwind database.
    /// The business objects are static, so the connection string is a static setting.
    /// </summary>
    public class NorthwindContext : DbContext
    {
        /// <summary>
        /// Every context the shared queries create reads this at configuration time, so a change
        /// affects only contexts created afterwards.
        /// </summary>
        public static string ConnectionString { get; set; } = "Data Source=Northwind.db";

        public DbSet<Categories> Categories { get; set; }
        public DbSet<Suppliers> Suppliers { get; set; }
        public DbSet<Products> Products { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite(ConnectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Categories>().HasKey(c => c.CategoryID);
            modelBuilder.Entity<Categories>().Property(c => c.CategoryName).IsRequired();
            modelBuilder.Entity<Suppliers>().HasKey(s => s.SupplierID);
            modelBuilder.Entity<Suppliers>().Property(s => s.CompanyName).IsRequired();

            var products = modelBuilder.Entity<Products>();
            products.HasKey(p => p.ProductID);
            products.Property(p => p.ProductName).IsRequired();
            // SQLite cannot order or compare decimals, so the price is stored as REAL.
            products.Property(p => p.UnitPrice).HasConversion<double?>();
            // The navigation properties are left out of the model. The two relationships below use
            // no navigations and only set the foreign keys and their constraint names.
            products.Ignore(p => p.Suppliers).Ignore(p => p.Categories);
            products.HasOne<Suppliers>().WithMany().HasForeignKey(p => p.SupplierID).HasConstraintName("FK_Products_Suppliers");
            products.HasOne<Categories>().WithMany().HasForeignKey(p => p.CategoryID).HasConstraintName("FK_Products_Categories");
        }

        /// <summary>
        /// Creates the schema and, when the tables are new, seeds the Northwind sample rows.
        /// </summary>
        public static void CreateDatabase()
        {
            using var context = new NorthwindContext();
            // EnsureCreated returns false when the database already exists, so seeding runs only
            // on first creation and an existing schema is never altered.
            if (!context.Database.EnsureCreated())
                return;

            string[,] categories = {
                { "Beverages", "Soft drinks, coffees, teas, beers, and ales" },
                { "Condiments", "Sweet and savory sauces, relishes, spreads, and seasonings" },
                { "Confections", "Desserts, candies, and sweet breads" },
                { "Dairy Products", "Cheeses" },
                { "Grains/Cereals", "Breads, crackers, pasta, and cereal" },
                { "Meat/Poultry", "Prepared meats" },
                { "Produce", "Dried fruit and bean curd" },
                { "Seafood", "Seaweed and fish" }
            };
            // Keys are assigned explicitly, starting at 1, so the supplier and category numbers in
            // the product rows below match them. For example, Seafood gets 8.
            for (int i = 0; i < categories.GetLength(0); i++)
                context.Categories.Add(new Categories { CategoryID = i + 1, CategoryName = categories[i, 0], Description = categories[i, 1] });

            string[] suppliers = { "Exotic Liquids", "New Orleans Cajun Delights", "Grandma Kelly's Homestead", "Tokyo Traders", "Cooperativa de Quesos 'Las Cabras'", "Mayumi's" };
            for (int i = 0; i < suppliers.Length; i++)
                context.Suppliers.Add(new Suppliers { SupplierID = i + 1, CompanyName = suppliers[i] });

            // ProductName, SupplierID, CategoryID, QuantityPerUnit, UnitPrice, UnitsInStock, UnitsOnOrder, ReorderLevel, Discontinued
            object[,] products = {
                { "Chai", 1, 1, "10 boxes x 20 bags", 18.00m, 39, 0, 10, false },
                { "Chang", 1, 1, "24 - 12 oz bottles", 19.00m, 17, 40, 25, false },
                { "Aniseed Syrup", 1, 2, "12 - 550 ml bottles", 10.00m, 13, 70, 25, false },
                { "Chef Anton's Cajun Seasoning", 2, 2, "48 - 6 oz jars", 22.00m, 53, 0, 0, false },
                { "Chef Anton's Gumbo Mix", 2, 2, "36 boxes", 21.35m, 0, 0, 0, true },
                { "Grandma's Boysenberry Spread", 3, 2, "12 - 8 oz jars", 25.00m, 120, 0, 25, false },
                { "Uncle Bob's Organic Dried Pears", 3, 7, "12 - 1 lb pkgs.", 30.00m, 15, 0, 10, false },
                { "Northwoods Cranberry Sauce", 3, 2, "12 - 12 oz jars", 40.00m, 6, 0, 0, false },
                { "Mishi Kobe Niku", 4, 6, "18 - 500 g pkgs.", 97.00m, 29, 0, 0, true },
                { "Ikura", 4, 8, "12 - 200 ml jars", 31.00m, 31, 0, 0, false },
                { "Queso Cabrales", 5, 4, "1 kg pkg.", 21.00m, 22, 30, 30, false },
                { "Queso Manchego La Pastora", 5, 4, "10 - 500 g pkgs.", 38.00m, 86, 0, 0, false },
                { "Konbu", 6, 8, "2 kg box", 6.00m, 24, 0, 5, false },
                { "Tofu", 6, 7, "40 - 100 g pkgs.", 23.25m, 35, 0, 0, false },
                { "Genen Shouyu", 6, 2, "24 - 250 ml bottles", 15.50m, 39, 0, 5, false }
            };
            // The stock columns hold boxed ints, so Convert.ToInt16 turns them into shorts, where
            // a direct (short) unboxing cast would throw. The prices carry the m suffix, so the
            // (decimal) cast unboxes them directly.
            for (int i = 0; i < products.GetLength(0); i++)
                context.Products.Add(new Products
                {
                    ProductID = i + 1,
                    ProductName = (string)products[i, 0],
                    SupplierID = (int)products[i, 1],
                    CategoryID = (int)products[i, 2],
                    QuantityPerUnit = (string)products[i, 3],
                    UnitPrice = (decimal)products[i, 4],
                    UnitsInStock = Convert.ToInt16(products[i, 5]),
                    UnitsOnOrder = Convert.ToInt16(products[i, 6]),
                    ReorderLevel = Convert.ToInt16(products[i, 7]),
                    Discontinued = (bool)products[i, 8]
                });
            context.SaveChanges();
        }

        #region Shared queries of the business objects

        /// <summary>
        /// Reads only the first key property, for example "ProductID" for Products. Callers
        /// therefore assume a single-column key.
        /// </summary>
        private static string KeyName<T>(NorthwindContext context)
        {
            return context.Model.FindEntityType(typeof(T)).FindPrimaryKey().Properties[0].Name;
        }

        /// <summary>
        /// Rows that pass the filter, sorted by "Column [asc|desc], ..." (blank: by key), from the
        /// zero-based start index; all rows when take is null.
        /// </summary>
        internal static async Task<List<T>> SelectAsync<T>(Func<IQueryable<T>, IQueryable<T>> filter, string sortBy, int? take = null, int skip = 0) where T : class
        {
            using var context = new NorthwindContext();
            // The filter runs before sorting and paging. The rows come back untracked, so changes
            // to them are only saved through UpdateAsync.
            var query = filter(context.Set<T>().AsNoTracking());
            // Uses the dynamic LINQ string syntax, such as "UnitPrice desc, ProductName". Falling
            // back to the key keeps the order fixed, so pages neither overlap nor skip rows.
            query = query.OrderBy(string.IsNullOrWhiteSpace(sortBy) ? KeyName<T>(context) : sortBy.Trim());
            // With skip 20 and take 10 this returns the 21st to 30th sorted rows. When take is
            // null, skip is ignored as well.
            if (take != null)
                query = query.Skip(skip).Take(take.Value);
            return await query.ToListAsync();
        }

        internal static async Task<int> CountAsync<T>(Func<IQueryable<T>, IQueryable<T>> filter) where T : class
        {
            using var context = new NorthwindContext();
            return await filter(context.Set<T>()).CountAsync();
        }

        internal static async Task<T> FindAsync<T>(int id) where T : class
        {
            using var context = new NorthwindContext();
            // Looks up by key value and yields null when no row matches.
            return await context.Set<T>().FindAsync(id);
        }

        /// <summary>
        /// Inserts the row and gives its new key.
        /// </summary>
        internal static async Task<int> InsertAsync<T>(T row) where T : class
        {
            using var context = new NorthwindContext();
            context.Add(row);
            await context.SaveChangesAsync();
            // The database generates a key for an int key left at 0, and SaveChanges writes it
            // back into the entry. After the seed, the next product gets 16.
            return (int)context.Entry(row).Property(KeyName<T>(context)).CurrentValue;
        }

        /// <summary>
        /// Writes every column of the row found by its key.
        /// </summary>
        internal static async Task UpdateAsync<T>(T row) where T : class
        {
            using var context = new NorthwindContext();
            // Marks every column modified, so null fields of the passed row overwrite stored
            // values.
            context.Update(row);
            await context.SaveChangesAsync();
        }

        internal static async Task DeleteAsync<T>(IEnumerable<int> ids) where T : class
        {
            using var context = new NorthwindContext();
            string keyName = KeyName<T>(context);
            // Runs one DELETE statement without loading rows. An empty list deletes nothing, and
            // unknown or duplicate ids are harmless.
            await context.Set<T>().Where(row => ids.Contains(EF.Property<int>(row, keyName))).ExecuteDeleteAsync();
        }

        #endregion
    }
}
