/*
 * Drives the products web endpoints over HTTP, checking the JSON grid data, the home page links
 * and the posts that add, update and delete products. Grid endpoints take jqGrid-style query
 * parameters (sidx, sord, page, rows and, for searches, filters) and answer with the page count,
 * the record count and rows whose cell array holds the column values as strings. The write tests
 * post form or JSON bodies, then read the database back through ProductsBase to see what was
 * stored. Assertions assume 15 starting products, so a new product gets key 16.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using NwndEntFwkAPI.BusinessObject.Base;

namespace NwndEntFwk.Tests
{
    public class ProductsControllerTests
    {
        private readonly HttpClient client = Database.Client();

        /// <summary>
        /// Returns one grid row's cells as strings; in product rows index 0 is the key and index 1
        /// the name.
        /// </summary>
        private static string[] Cells(JsonElement data, int row)
        {
            return data.GetProperty("rows")[row].GetProperty("cell").EnumerateArray().Select(c => c.GetString()).ToArray();
        }

        [Fact]
        public async Task HomePageLinksTheProductsScreens()
        {
            // The home page links the products screens and no Categories screen, and /Home serves
            // the same HTML.
            string html = await client.GetStringAsync("/");
            Assert.Contains("href=\"/Products/ListCrud\"", html);
            Assert.Contains("href=\"/Products/ListMasterDetailSubGridBySupplierID\"", html);
            Assert.DoesNotContain("/Categories/", html);
            Assert.Equal(html, await client.GetStringAsync("/Home"));
        }

        [Fact]
        public async Task GridDataGivesRowsWithIdAndCells()
        {
            // The sort column is given in lower case and still applies; 15 records at 10 per page
            // make 2 pages, and the highest-priced product, 9, comes first.
            var data = await client.GetJsonAsync("/Products/GridData?sidx=unitprice&sord=desc&page=1&rows=10");
            Assert.Equal((2, 15), (data.GetProperty("total").GetInt32(), data.GetProperty("records").GetInt32()));
            Assert.Equal(9, data.GetProperty("rows")[0].GetProperty("id").GetInt32());
            // Cells follow the column order: key, name, supplier, category, quantity, price, in
            // stock, on order, reorder level, discontinued.
            Assert.Equal(new[] { "9", "Mishi Kobe Niku", "4", "6", "18 - 500 g pkgs.", "97", "29", "0", "0", "True" }, Cells(data, 0));
            // An unknown sort column and direction still return page 2 beginning at product 11, as
            // in key-ascending order.
            var page2 = await client.GetJsonAsync("/Products/GridData?sidx=x&sord=up&page=2&rows=10");
            Assert.Equal("11", Cells(page2, 0)[0]);
        }

        [Fact]
        public async Task GridDataWithFiltersAppliesTheRules()
        {
            // The rules combine with AND: name containing "cH" in any case, supplier 2 and
            // discontinued; the CategoryID rule of -1 does not drop the matching row.
            string filters = "{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"ProductName\",\"op\":\"cn\",\"data\":\"cH\"},{\"field\":\"SupplierID\",\"op\":\"eq\",\"data\":\"2\"},{\"field\":\"CategoryID\",\"op\":\"eq\",\"data\":\"-1\"},{\"field\":\"Discontinued\",\"op\":\"eq\",\"data\":\"true\"}]}";
            var data = await client.GetJsonAsync("/Products/GridDataWithFilters?_search=true&rows=10&page=1&sidx=ProductID&sord=asc&filters=" + System.Uri.EscapeDataString(filters));
            Assert.Equal(1, data.GetProperty("records").GetInt32());
            Assert.Equal("Chef Anton's Gumbo Mix", Cells(data, 0)[1]);
            // Without a search, empty sort fields still page all 15 products, which leaves 5 on
            // page 2.
            var all = await client.GetJsonAsync("/Products/GridDataWithFilters?_search=false&rows=10&page=2&sidx=&sord=");
            Assert.Equal((15, 5), (all.GetProperty("records").GetInt32(), all.GetProperty("rows").GetArrayLength()));
        }

        [Fact]
        public async Task GridDataWithTotalsPagesAndRejectsBadSort()
        {
            var data = await client.GetJsonAsync("/Products/GridDataWithTotals?sidx=ProductName&sord=asc&page=1&rows=5");
            // Five rows per page over 15 products make 3 pages.
            Assert.Equal((3, "Aniseed Syrup"), (data.GetProperty("total").GetInt32(), Cells(data, 0)[1]));
            // A sort value holding a semicolon is answered with status 400.
            var response = await client.GetAsync("/Products/GridDataWithTotals?sidx=ProductName;drop&sord=asc&page=1&rows=5");
            Assert.Equal(400, (int)response.StatusCode);
        }

        [Theory]
        [InlineData("GridDataGroupedBySupplierID", "CompanyName", "Exotic Liquids")]
        [InlineData("GridDataTotalsGroupedBySupplierID", "CompanyName", "Exotic Liquids")]
        [InlineData("GridDataGroupedByCategoryID", "CategoryName", "Beverages")]
        [InlineData("GridDataTotalsGroupedByCategoryID", "CategoryName", "Beverages")]
        public async Task GroupedGridDataEndsEachRowWithTheGroupName(string action, string group, string firstName)
        {
            // The sort string names the group column and then ProductID, escaped so its spaces and
            // comma survive the query string.
            var data = await client.GetJsonAsync($"/Products/{action}?sidx={System.Uri.EscapeDataString(group + " asc, ProductID")}&sord=asc&page=1&rows=10");
            // Index 10 is the cell after the ten product columns and holds the supplier or
            // category name.
            Assert.Equal(firstName, Cells(data, 0)[10]);
            Assert.Equal(10, data.GetProperty("rows").GetArrayLength());
        }

        [Fact]
        public async Task GridDataBySupplierAndCategoryFilterTheRows()
        {
            // Supplier 1 has three products, and descending key order puts product 3 first.
            var bySupplier = await client.GetJsonAsync("/Products/GridDataBySupplierID?sidx=ProductID&sord=desc&page=1&rows=10&supplierID=1");
            Assert.Equal((3, "3"), (bySupplier.GetProperty("records").GetInt32(), Cells(bySupplier, 0)[0]));
            // Category 2 has six products, so 4 per page make 2 pages, and page 2 holds the last
            // two by key, 8 and 15.
            var byCategory = await client.GetJsonAsync("/Products/GridDataByCategoryID?sidx=ProductID&sord=asc&page=2&rows=4&categoryID=2");
            Assert.Equal((6, 2), (byCategory.GetProperty("records").GetInt32(), byCategory.GetProperty("total").GetInt32()));
            Assert.Equal(new[] { "8", "15" }, Enumerable.Range(0, 2).Select(i => Cells(byCategory, i)[0]));
        }

        [Fact]
        public async Task ListCrudAddsAndUpdatesAndReportsAFailedSave()
        {
            // serializedData carries the product as JSON and inputSubmit picks the action; the new
            // product gets key 16.
            var add = new Dictionary<string, string> { ["inputSubmit"] = "Add", ["serializedData"] = "{\"ProductName\":\"Pavlova\",\"SupplierID\":1,\"CategoryID\":3,\"UnitPrice\":17.45,\"UnitsInStock\":29}" };
            (await client.PostAsync("/Products/ListCrud", new FormUrlEncodedContent(add))).EnsureSuccessStatusCode();
            var added = await ProductsBase.SelectByPrimaryKeyAsync(16);
            Assert.Equal(("Pavlova", 17.45m, (short?)29), (added.ProductName, added.UnitPrice, added.UnitsInStock));

            // The update JSON names only some columns, and UnitsInStock becomes 5.
            var update = new Dictionary<string, string> { ["inputSubmit"] = "Update", ["serializedData"] = "{\"ProductID\":16,\"ProductName\":\"Pavlova\",\"UnitsInStock\":5}" };
            (await client.PostAsync("/Products/ListCrud", new FormUrlEncodedContent(update))).EnsureSuccessStatusCode();
            Assert.Equal((short?)5, (await ProductsBase.SelectByPrimaryKeyAsync(16)).UnitsInStock);

            // A product with no name is refused with 400, the response shows no stack trace, and
            // the count stays at 16.
            var unnamed = new Dictionary<string, string> { ["inputSubmit"] = "Add", ["serializedData"] = "{\"SupplierID\":1}" };
            var failed = await client.PostAsync("/Products/ListCrud", new FormUrlEncodedContent(unnamed));
            Assert.Equal(400, (int)failed.StatusCode);
            Assert.DoesNotContain("Stack Trace", await failed.Content.ReadAsStringAsync());
            Assert.Equal(16, await ProductsBase.GetRecordCountAsync());
        }

        [Fact]
        public async Task ListInlineAddsAndUpdatesFromAJsonStringAndReportsAFailedSave()
        {
            (await client.PostAsync("/Products/ListInlineAdd", JsonContent.Create("\"ProductName\":\"Alice Mutton\",\"SupplierID\":\"6\",\"CategoryID\":\"6\",\"UnitPrice\":\"39\",\"Discontinued\":\"true\""))).EnsureSuccessStatusCode();
            // The body posted above is a JSON string of name-value pairs with every value quoted,
            // yet the values come back typed: price 39 as a decimal and Discontinued as true.
            var added = await ProductsBase.SelectByPrimaryKeyAsync(16);
            Assert.Equal(("Alice Mutton", 39m, true), (added.ProductName, added.UnitPrice, added.Discontinued));

            (await client.PostAsync("/Products/ListInlineUpdate", JsonContent.Create("\"ProductID\":\"1\",\"ProductName\":\"Chai Tea\",\"SupplierID\":\"1\",\"ReorderLevel\":\"12\""))).EnsureSuccessStatusCode();
            // CategoryID was not posted and reads back null, so the inline update writes every
            // column from what is sent.
            var updated = await ProductsBase.SelectByPrimaryKeyAsync(1);
            Assert.Equal(("Chai Tea", (short?)12, (int?)null), (updated.ProductName, updated.ReorderLevel, updated.CategoryID));

            // Posting only the key, with no name, fails with 400.
            var failed = await client.PostAsync("/Products/ListInlineUpdate", JsonContent.Create("\"ProductID\":\"2\""));
            Assert.Equal(400, (int)failed.StatusCode);
        }

        [Fact]
        public async Task DeleteAndDeleteMultipleRemoveTheRows()
        {
            (await client.PostAsync("/Products/Delete/3", null)).EnsureSuccessStatusCode();
            (await client.PostAsync("/Products/DeleteMultiple", new FormUrlEncodedContent(new Dictionary<string, string> { ["ids"] = "4, 5,4" }))).EnsureSuccessStatusCode();
            // Product 3, then 4 and 5 from a comma list with spaces and a repeated 4, are removed,
            // so 15 less 3 leaves 12.
            Assert.Equal(12, await ProductsBase.GetRecordCountAsync());
            Assert.Null(await ProductsBase.SelectByPrimaryKeyAsync(4));
        }
    }
}
