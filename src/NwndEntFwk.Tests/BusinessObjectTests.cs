/*
 * Checks the Categories, Products and Suppliers business objects against a database whose starting
 * rows include 8 categories and 15 products. Each test calls the static select, count and delete
 * methods or the instance insert and update methods, and asserts the keys, names and counts that
 * come back. Paging is checked with a zero-based start row, filtering with the nullable
 * dynamic-where parameters, and sorting with column-list sort strings and with the name
 * comparisons passed to List.Sort. Every assertion depends on those starting counts, so a new
 * category gets key 9 and a new product key 16.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NwndEntFwkAPI.BusinessObject;
using NwndEntFwkAPI.BusinessObject.Base;

namespace NwndEntFwk.Tests
{
    public class BusinessObjectTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this call runs before each one; the
        /// counts asserted below assume the rows it leaves.
        /// </summary>
        public BusinessObjectTests() => Database.Fresh();

        [Fact]
        public async Task CategoriesSelectAllSortsAndComparesByName()
        {
            // With no sort string the categories come back in key order, 1 to 8.
            var all = await CategoriesBase.SelectAllAsync();
            Assert.Equal(Enumerable.Range(1, 8), all.Select(c => c.CategoryID));
            Assert.Equal("Seafood", (await CategoriesBase.SelectAllAsync("CategoryName desc"))[0].CategoryName);
            // A blank sort string is accepted and still returns all 8 rows.
            Assert.Equal(8, (await CategoriesBase.SelectAllAsync(" ")).Count);
            // The comparison sorts the list in memory by name, with no database call.
            all.Sort(CategoriesBase.ByCategoryName);
            Assert.Equal("Beverages", all[0].CategoryName);
            Assert.Equal("Confections", all[2].CategoryName);
        }

        [Fact]
        public async Task SelectByPrimaryKeyGivesTheRowOrNull()
        {
            Assert.Equal("Cheeses", (await CategoriesBase.SelectByPrimaryKeyAsync(4)).Description);
            // An unknown key gives null rather than throwing, for categories and products alike.
            Assert.Null(await CategoriesBase.SelectByPrimaryKeyAsync(99));
            Assert.Equal("Tofu", (await ProductsBase.SelectByPrimaryKeyAsync(14)).ProductName);
            Assert.Null(await ProductsBase.SelectByPrimaryKeyAsync(99));
            Assert.Equal("Tokyo Traders", (await SuppliersBase.SelectByPrimaryKeyAsync(4)).CompanyName);
        }

        [Fact]
        public async Task DropDownListDataIsOrderedByName()
        {
            // Drop-down data is sorted by name, so the first entry is the smallest name together
            // with its key.
            var categories = await CategoriesBase.SelectCategoriesDropDownListDataAsync();
            Assert.Equal(("Beverages", 1), (categories[0].CategoryName, categories[0].CategoryID));
            var products = await ProductsBase.SelectProductsDropDownListDataAsync();
            Assert.Equal(("Aniseed Syrup", 3), (products[0].ProductName, products[0].ProductID));
            var suppliers = await SuppliersBase.SelectSuppliersDropDownListDataAsync();
            Assert.Equal(("Cooperativa de Quesos 'Las Cabras'", 5), (suppliers[0].CompanyName, suppliers[0].SupplierID));
        }

        [Fact]
        public async Task CategoriesInsertUpdateDelete()
        {
            // InsertAsync returns the generated key, 9 here because eight categories already
            // exist.
            int id = await new Categories { CategoryName = "Snacks", Description = "Chips" }.InsertAsync();
            Assert.Equal(9, id);
            // The update comes from a new object that carries only the key and a name, and the row
            // with key 9 takes that name.
            await new Categories { CategoryID = 9, CategoryName = "Nuts" }.UpdateAsync();
            Assert.Equal("Nuts", (await CategoriesBase.SelectByPrimaryKeyAsync(9)).CategoryName);
            await CategoriesBase.DeleteAsync(9);
            Assert.Equal(8, await CategoriesBase.GetRecordCountAsync());
            // After key 9 is deleted, two more inserts give new keys; the list below repeats the
            // first key, and the count still returns to 8, so a repeated key is tolerated.
            int first = await new Categories { CategoryName = "Snacks" }.InsertAsync();
            int second = await new Categories { CategoryName = "Nuts" }.InsertAsync();
            await CategoriesBase.DeleteMultipleAsync(new List<int> { first, first, second });
            Assert.Equal(8, await CategoriesBase.GetRecordCountAsync());
        }

        [Fact]
        public async Task CategoriesDynamicWhereSkipsEmptyFiltersAndMatchesContainedText()
        {
            // A null key and an empty name both count as no filter, so all 8 match.
            Assert.Equal(8, await CategoriesBase.GetRecordCountDynamicWhereAsync(null, ""));
            // Name matching ignores case and looks for contained text: "cON" occurs in two
            // category names, keys 2 and 3.
            Assert.Equal(2, await CategoriesBase.GetRecordCountDynamicWhereAsync(null, "cON"));
            Assert.Equal(1, await CategoriesBase.GetRecordCountDynamicWhereAsync(3, "cON"));
            Assert.Equal(new[] { 3, 2 }, (await CategoriesBase.SelectAllDynamicWhereAsync(null, "cON", "CategoryID desc")).Select(c => c.CategoryID));
            // One row from zero-based index 1 of [2, 3] in key order gives 3.
            Assert.Equal(new[] { 3 }, (await CategoriesBase.SelectSkipAndTakeDynamicWhereAsync(null, "cON", 1, 1, "CategoryID")).Select(c => c.CategoryID));
        }

        [Fact]
        public async Task SkipAndTakeStartIsZeroBased()
        {
            // Start index 0 takes the first three, and a blank sort string leaves them in key
            // order.
            Assert.Equal(new[] { 1, 2, 3 }, (await CategoriesBase.SelectSkipAndTakeAsync(3, 0, " ")).Select(c => c.CategoryID));
            // Start 6 skips keys 1 to 6 and asks for 3 rows, but only 7 and 8 remain.
            Assert.Equal(new[] { 7, 8 }, (await CategoriesBase.SelectSkipAndTakeAsync(3, 6, "CategoryID asc")).Select(c => c.CategoryID));
            // Skipping 10 of 15 products leaves 11 to 15, fewer than the 10 asked for.
            Assert.Equal(new[] { 11, 12, 13, 14, 15 }, (await ProductsBase.SelectSkipAndTakeAsync(10, 10, "ProductID")).Select(p => p.ProductID));
            // A sort string may list several columns; the two highest prices belong to products 9
            // and 8.
            Assert.Equal(new[] { 9, 8 }, (await ProductsBase.SelectSkipAndTakeAsync(2, 0, "UnitPrice desc, ProductID")).Select(p => p.ProductID));
        }

        [Fact]
        public async Task ProductsSelectAllSortsAndRelatedRowsLoad()
        {
            var all = await ProductsBase.SelectAllAsync();
            Assert.Equal(15, all.Count);
            // Suppliers and Categories on a product are awaited through Value to reach the related
            // row.
            Assert.Equal("Exotic Liquids", (await all[0].Suppliers.Value).CompanyName);
            Assert.Equal("Produce", (await all[13].Categories.Value).CategoryName);
            Assert.Equal(15, (await ProductsBase.SelectAllAsync("ProductID desc"))[0].ProductID);
            all.Sort(ProductsBase.ByProductName);
            Assert.Equal("Aniseed Syrup", all[0].ProductName);
        }

        [Fact]
        public async Task ProductsBySupplierAndCategory()
        {
            // Supplier 1 has three products and category 2 has six.
            Assert.Equal(3, await ProductsBase.GetRecordCountBySupplierIDAsync(1));
            Assert.Equal(6, await ProductsBase.GetRecordCountByCategoryIDAsync(2));
            // Of supplier 1's three products in key order, skipping two leaves only product 3.
            Assert.Equal(new[] { 3 }, (await ProductsBase.SelectSkipAndTakeBySupplierIDAsync(2, 2, "ProductID", 1)).Select(p => p.ProductID));
            // Category 2 sorted by name descending begins with products 8 and 6.
            Assert.Equal(new[] { 8, 6 }, (await ProductsBase.SelectSkipAndTakeByCategoryIDAsync(2, 0, "ProductName desc", 2)).Select(p => p.ProductID));
        }

        [Fact]
        public async Task ProductsDynamicWhereUsesEveryFilter()
        {
            // Empty strings, like nulls, count as no filter, so all 15 products match.
            Assert.Equal(15, await ProductsBase.GetRecordCountDynamicWhereAsync(null, "", null, null, "", null, null, null, null, null));
            // The quantity filter ignores case: four products contain "jars".
            Assert.Equal(4, await ProductsBase.GetRecordCountDynamicWhereAsync(null, null, null, null, "JARS", null, null, null, null, null));
            Assert.Equal(2, await ProductsBase.GetRecordCountDynamicWhereAsync(null, null, null, null, null, null, null, null, null, true));
            // Every filter is set at once and only product 14 passes; the zeros for units on order
            // and reorder level are applied as filters, not skipped.
            Assert.Equal(new[] { 14 }, (await ProductsBase.SelectAllDynamicWhereAsync(null, "o", 6, 7, "pkgs", 23.25m, 35, 0, 0, false)).Select(p => p.ProductID));
            Assert.Equal(new[] { 5 }, (await ProductsBase.SelectAllDynamicWhereAsync(5, null, null, null, null, null, null, null, null, null, "ProductID")).Select(p => p.ProductID));
            // Name, supplier and category combine with AND, and the two matches come back
            // name-descending as 12 then 11.
            Assert.Equal(new[] { 12, 11 }, (await ProductsBase.SelectSkipAndTakeDynamicWhereAsync(null, "queso", 5, 4, null, null, null, null, null, null, 10, 0, "ProductName desc")).Select(p => p.ProductID));
        }

        [Fact]
        public async Task ProductsInsertUpdateDeleteAndForeignKeys()
        {
            // One object is inserted and then updated, which works because InsertAsync stores the
            // new key 16 in ProductID.
            var chai = new Products { ProductName = "Chai", SupplierID = 1, CategoryID = 1, UnitPrice = 18.5m, UnitsInStock = 39 };
            Assert.Equal(16, await chai.InsertAsync());
            chai.UnitPrice = 20m;
            await chai.UpdateAsync();
            Assert.Equal(20m, (await ProductsBase.SelectByPrimaryKeyAsync(16)).UnitPrice);
            await ProductsBase.DeleteAsync(16);
            // The repeated 15 is tolerated; removing 16, 15 and 14 leaves 13 products.
            await ProductsBase.DeleteMultipleAsync(new List<int> { 15, 15, 14 });
            Assert.Equal(13, await ProductsBase.GetRecordCountAsync());
            // A supplier or category key with no matching row makes the insert or update throw;
            // any exception type satisfies the check.
            await Assert.ThrowsAnyAsync<System.Exception>(() => new Products { ProductName = "X", SupplierID = 99 }.InsertAsync());
            await Assert.ThrowsAnyAsync<System.Exception>(() => new Products { ProductID = 1, ProductName = "Chai", CategoryID = 99 }.UpdateAsync());
        }
    }
}
