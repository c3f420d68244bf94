/*
 * Opens the products pages over HTTP, checks that each holds the links, form fields, grid script
 * calls and drop-down options it needs, and posts the forms to see what gets stored. Every form
 * post goes through PostFormAsync, which first loads the page to take the antiforgery token from
 * its hidden field. Stored values are read back through ProductsBase; the counts assume 15
 * starting products, so a new product gets key 16. A successful post answers with a redirect to
 * the posted returnUrl, while a refused one returns a page carrying the error text.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NwndEntFwkAPI.BusinessObject.Base;

namespace NwndEntFwk.Tests
{
    public class ProductsViewTests
    {
        private readonly HttpClient client = Database.Client();

        /// <summary>
        /// Opens the form page for its antiforgery token, then posts the fields to it.
        /// </summary>
        private async Task<HttpResponseMessage> PostFormAsync(string url, Dictionary<string, string> fields)
        {
            // The GET must come first because the token only exists in the returned form; the POST
            // then goes to the same URL.
            string html = await client.GetStringAsync(url);
            // The token is added to the caller's dictionary, so the call changes the dictionary it
            // was given.
            fields["__RequestVerificationToken"] = Regex.Match(html, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            return await client.PostAsync(url, new FormUrlEncodedContent(fields));
        }

        /// <summary>
        /// Each case names a page under /Products and the texts its HTML must contain; the params
        /// array lets cases give different numbers of texts.
        /// </summary>
        [Theory]
        [InlineData("Index", "href=\"/Products/ListMasterDetailSubGridByCategoryID\"", "href=\"/Products/Unbound\"")]
        [InlineData("Add", "action=\"/Products/Add\"", "name=\"ProductsModel.UnitsInStockHidden\"", "<option value=\"4\">Tokyo Traders</option>", "<option value=\"8\">Seafood</option>")]
        [InlineData("Update/14", "action=\"/Products/Update/14\"", "value=\"Tofu\"", "<option selected=\"selected\" value=\"7\">Produce</option>", "name=\"ProductsModel.ReorderLevelHidden\" value=\"0\"")]
        [InlineData("Details/14", "<dd>Mayumi&#x27;s</dd>", "<dd>Produce</dd>", "href=\"/Products/Update/14\"", "href=\"/Products/ListCrudRedirect\">Back")]
        [InlineData("Unbound", "action=\"/Products/Unbound\"", "name=\"returnUrl\" value=\"/Home\"", "name=\"ProductsModel.SupplierID\"")]
        [InlineData("ListReadOnly", "productsGrid('#grid', '/Products/GridData')", "/lib/free-jqgrid/dist/jquery.jqgrid.min.js")]
        [InlineData("ListCrudRedirect", "'/Products/GridData'", "'/Products/Delete/'", "href=\"/Products/Add\"")]
        [InlineData("ListBySupplierID", "/Products/GridDataBySupplierID?supplierID=", "<option value=\"4\">Tokyo Traders</option>")]
        [InlineData("ListByCategoryID", "/Products/GridDataByCategoryID?categoryID=", "<option value=\"8\">Seafood</option>")]
        [InlineData("ListCrud", "'/Products/GridData'", "'/Products/ListCrud'", "'/Products/Delete/'", "<option value=\"4\">Tokyo Traders</option>")]
        [InlineData("ListInline", "'/Products/GridData'", "'/Products/ListInlineAdd'", "'/Products/ListInlineUpdate'", "4:Tokyo Traders")]
        [InlineData("ListSearch", "'/Products/GridDataWithFilters'", "filterToolbar", "8:Seafood")]
        [InlineData("ListTotals", "'/Products/GridDataWithTotals'", "footerrow: true")]
        [InlineData("ListScrollLoad", "'/Products/GridData'", "scroll: 1")]
        [InlineData("ListMultipleDelete", "'/Products/GridData'", "'/Products/DeleteMultiple'", "multiselect: true")]
        [InlineData("ListGroupedBySupplierID", "'/Products/GridDataGroupedBySupplierID', 'CompanyName', 'SupplierID')")]
        [InlineData("ListGroupedByCategoryID", "'/Products/GridDataGroupedByCategoryID', 'CategoryName', 'CategoryID')")]
        [InlineData("ListTotalsGroupedBySupplierID", "'/Products/GridDataTotalsGroupedBySupplierID', 'CompanyName', 'SupplierID', true)")]
        [InlineData("ListTotalsGroupedByCategoryID", "'/Products/GridDataTotalsGroupedByCategoryID', 'CategoryName', 'CategoryID', true)")]
        [InlineData("ListMasterDetailGridBySupplierID", "\"companyName\":\"Tokyo Traders\"", "'/Products/GridDataBySupplierID?supplierID=', '#detail'")]
        [InlineData("ListMasterDetailGridByCategoryID", "\"categoryName\":\"Seafood\"", "'/Products/GridDataByCategoryID?categoryID=', '#detail'")]
        [InlineData("ListMasterDetailSubGridBySupplierID", "\"companyName\":\"Tokyo Traders\"", "'/Products/GridDataBySupplierID?supplierID=')")]
        [InlineData("ListMasterDetailSubGridByCategoryID", "\"categoryName\":\"Seafood\"", "'/Products/GridDataByCategoryID?categoryID=')")]
        public async Task PageOpensWithWhatMakesItWork(string page, params string[] expected)
        {
            // Each expected text only has to appear somewhere in the page; order is not checked.
            string html = await client.GetStringAsync("/Products/" + page);
            foreach (string text in expected)
                Assert.Contains(text, html);
        }

        [Fact]
        public async Task LayoutScriptsAreServed()
        {
            (await client.GetAsync("/lib/free-jqgrid/dist/jquery.jqgrid.min.js")).EnsureSuccessStatusCode();
            (await client.GetAsync("/lib/jquery/dist/jquery.min.js")).EnsureSuccessStatusCode();
            // The shared script defines productsGrid, which the grid pages call.
            Assert.Contains("function productsGrid", await client.GetStringAsync("/js/products.js"));
        }

        [Fact]
        public async Task AddSavesAndRedirectsAndAnEmptyNameOrBadStockSavesNothing()
        {
            // An empty name is refused with the required-field message and no product is added.
            var empty = await PostFormAsync("/Products/Add", new Dictionary<string, string> { ["ProductsModel.ProductName"] = "", ["returnUrl"] = "/Products/ListCrudRedirect" });
            Assert.Contains("The ProductName field is required.", await empty.Content.ReadAsStringAsync());
            Assert.Equal(15, await ProductsBase.GetRecordCountAsync());

            // Text in the stock field yields a format error message, and again nothing is stored.
            var badStock = await PostFormAsync("/Products/Add", new Dictionary<string, string> { ["ProductsModel.ProductName"] = "Pavlova", ["ProductsModel.UnitsInStockHidden"] = "abc", ["returnUrl"] = "/Products/ListCrudRedirect" });
            Assert.Contains("was not in a correct format", await badStock.Content.ReadAsStringAsync());
            Assert.Equal(15, await ProductsBase.GetRecordCountAsync());

            var response = await PostFormAsync("/Products/Add", new Dictionary<string, string>
            {
                ["ProductsModel.ProductName"] = "Pavlova", ["ProductsModel.SupplierID"] = "1", ["ProductsModel.UnitPrice"] = "17.45",
                ["ProductsModel.UnitsInStockHidden"] = "29", ["ProductsModel.Discontinued"] = "true", ["returnUrl"] = "/Products/ListCrudRedirect"
            });
            // A valid post redirects to returnUrl and stores the values, with stock taken from
            // UnitsInStockHidden.
            Assert.Equal("/Products/ListCrudRedirect", response.Headers.Location.ToString());
            var added = await ProductsBase.SelectByPrimaryKeyAsync(16);
            Assert.Equal(("Pavlova", 17.45m, (short?)29, true), (added.ProductName, added.UnitPrice, added.UnitsInStock, added.Discontinued));
        }

        [Fact]
        public async Task UpdateChangesTheRow()
        {
            // Only the key, name, category and reorder level are posted.
            var response = await PostFormAsync("/Products/Update/14", new Dictionary<string, string>
            {
                ["ProductsModel.ProductID"] = "14", ["ProductsModel.ProductName"] = "Tofu", ["ProductsModel.CategoryID"] = "7",
                ["ProductsModel.ReorderLevelHidden"] = "3", ["returnUrl"] = "/Products/ListCrudRedirect"
            });
            Assert.Equal("/Products/ListCrudRedirect", response.Headers.Location.ToString());
            var updated = await ProductsBase.SelectByPrimaryKeyAsync(14);
            // Fields that were not posted come back null, so the update writes the whole form over
            // the row.
            Assert.Equal(((short?)3, (short?)null, (int?)null), (updated.ReorderLevel, updated.UnitsInStock, updated.SupplierID));
        }

        [Fact]
        public async Task UnboundRedirectsToItsReturnUrlOnlyWhenValid()
        {
            // An empty name keeps the page with its message, while a named product redirects to
            // returnUrl.
            var invalid = await PostFormAsync("/Products/Unbound", new Dictionary<string, string> { ["ProductsModel.ProductName"] = "", ["returnUrl"] = "/Home" });
            Assert.Contains("The ProductName field is required.", await invalid.Content.ReadAsStringAsync());
            var valid = await PostFormAsync("/Products/Unbound", new Dictionary<string, string> { ["ProductsModel.ProductName"] = "Chai", ["returnUrl"] = "/Home" });
            Assert.Equal("/Home", valid.Headers.Location.ToString());
        }

        [Fact]
        public async Task ListForeachPagesFromTheFirstRowAndSorts()
        {
            // Page 2 begins at product 11, which means ten rows per page, and the Previous link
            // keeps the default ProductID ascending sort.
            string page2 = await client.GetStringAsync("/Products/ListForeach?page=2");
            Assert.Matches("<tr>\\s*<td>11</td>\\s*<td>Queso Cabrales</td>", page2);
            Assert.Contains("href=\"?sidx=ProductID&amp;sord=asc&amp;page=1\">Previous", page2);

            string sorted = await client.GetStringAsync("/Products/ListForeach?sidx=ProductName&sord=asc");
            // Sorting by name ascending puts product 3 first.
            Assert.Matches("<tr>\\s*<td>3</td>\\s*<td>Aniseed Syrup</td>", sorted);
            // The header of the current sort column links to the opposite direction, other headers
            // link to ascending, and both go back to page 1; the page links keep the current sort.
            Assert.Contains("href=\"?sidx=ProductName&sord=desc&page=1\">Product Name", sorted);
            Assert.Contains("href=\"?sidx=UnitPrice&sord=asc&page=1\">Unit Price", sorted);
            Assert.Contains("href=\"?sidx=ProductName&amp;sord=asc&amp;page=2\">2", sorted);
        }
    }
}
