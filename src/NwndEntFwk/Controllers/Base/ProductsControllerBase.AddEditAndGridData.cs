/*
 * Handles the Products screens' saves, view model setup and grid paging. Add or edit requests copy
 * view model fields onto a new or loaded Products entity and insert or update it. Form posts parse
 * the stock counts from hidden strings, while list and inline posts take them already typed. The
 * grid action counts all records, fetches one page sorted by an expression built from Products
 * property names, and returns the rows as JSON with an id and an ordered cell array per product.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using NwndEntFwkAPI.BusinessObject;
using NwndEntFwkAPI.BusinessObject.Base;
using NwndEntFwkAPI.Domain;
using NwndEntFwkAPI.ViewModels;

namespace NwndEntFwk.Controllers.Base
{
    public partial class ProductsControllerBase : Controller
    {
        #region "AddEdit member functions"

        /// <summary>
        /// Builds or loads a Products entity, copies the form values onto it and saves it. Any
        /// exception, including a failed stock conversion, becomes a 400 response carrying the
        /// message.
        /// </summary>
        async private Task<IActionResult> AddEditProductsAsync(ProductsViewModel viewModel, CrudOperation operation, bool isForListInlineOrListCrud = false)
        {
            // Derive ModelBase from the viewModel
            var model = viewModel.ProductsModel;

            // Perform Add/Edit
            try
            {
                // Derive objModel from the Model on the viewModel
                Products objProducts;
                // Add starts from a blank entity; any other operation loads the stored row by key,
                // so an edit whose lookup returns null fails on the first assignment below and
                // ends in the catch as a 400.
                if (operation == CrudOperation.Add)
                    objProducts = new Products();
                else
                    objProducts = await ProductsBase.SelectByPrimaryKeyAsync(model.ProductID);

                // ProductID is copied on Add as well as on edit.
                objProducts.ProductID = model.ProductID;
                objProducts.ProductName = model.ProductName;
                objProducts.SupplierID = model.SupplierID;
                objProducts.CategoryID = model.CategoryID;
                objProducts.QuantityPerUnit = model.QuantityPerUnit;
                objProducts.UnitPrice = model.UnitPrice;
                objProducts.Discontinued = model.Discontinued;

                // List and inline posts already carry typed nullable shorts. Form posts carry the
                // same three values as strings, parsed below.
                if (isForListInlineOrListCrud)
                {
                    objProducts.UnitsInStock = model.UnitsInStock;
                    objProducts.UnitsOnOrder = model.UnitsOnOrder;
                    objProducts.ReorderLevel = model.ReorderLevel;
                }
                else
                {
                    // A null or empty string stores null. Anything else goes through
                    // Convert.ToInt16, so text such as "abc" or a value outside -32768..32767,
                    // such as "40000", throws and becomes a 400.
                    if (!string.IsNullOrEmpty(model.UnitsInStockHidden))
                        objProducts.UnitsInStock = Convert.ToInt16(model.UnitsInStockHidden);
                    else
                        objProducts.UnitsInStock = null;
                    if (!string.IsNullOrEmpty(model.UnitsOnOrderHidden))
                        objProducts.UnitsOnOrder = Convert.ToInt16(model.UnitsOnOrderHidden);
                    else
                        objProducts.UnitsOnOrder = null;
                    if (!string.IsNullOrEmpty(model.ReorderLevelHidden))
                        objProducts.ReorderLevel = Convert.ToInt16(model.ReorderLevelHidden);
                    else
                        objProducts.ReorderLevel = null;
                }

                // The operation that chose new versus loaded also chooses insert versus update, so
                // the two always match.
                if (operation == CrudOperation.Add)
                    await objProducts.InsertAsync();
                else
                    await objProducts.UpdateAsync();
                return Ok();
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the client, prefixed with "Error Message: ".
                return BadRequest($"Error Message: {ex.Message}");
            }
        }

        #endregion

        #region "View Model member functions"

        /// <summary>
        /// ProductsModel is left null for the caller to fill. The supplier and category lists are
        /// loaded one after the other for the view's drop-downs.
        /// </summary>
        async private Task<ProductsViewModel> GetViewModelAsync(string actionName)
        {
            ProductsViewModel viewModel = new ProductsViewModel
            {
                ProductsModel = null,
                ViewControllerName = "Products",
                ViewActionName = actionName
            };

            viewModel.SuppliersDropDownListData = await SuppliersBase.SelectSuppliersDropDownListDataAsync();

            viewModel.CategoriesDropDownListData = await CategoriesBase.SelectCategoriesDropDownListDataAsync();

            return viewModel;
        }

        #endregion

        #region "Get Filtered Data member functions"

        /// <summary>
        /// Any non-null number or flag, or any non-empty string, switches to the dynamic-where
        /// query. An empty string counts as no filter, and a false Discontinued still counts as a
        /// filter because only HasValue is checked.
        /// </summary>
        async private Task<System.Collections.Generic.List<Products>> GetFilteredDataAsync(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued, string sidx, string sord, int rows, int startRowIndex, string sortExpression)
        {
            if (productID != null
            || !string.IsNullOrEmpty(productName)
            || supplierID != null
            || categoryID != null
            || !string.IsNullOrEmpty(quantityPerUnit)
            || unitPrice != null
            || unitsInStock != null
            || unitsOnOrder != null
            || reorderLevel != null
            || discontinued.HasValue)
                return await ProductsBase.SelectSkipAndTakeDynamicWhereAsync(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued, rows, startRowIndex, sortExpression);
            else
                return await ProductsBase.SelectSkipAndTakeAsync(rows, startRowIndex, sortExpression);
        }

        #endregion

        #region "Grid members"

        /// <summary>
        /// page is 1-based: page 3 with 10 rows gives startRowIndex 20. The count covers every
        /// record, not only the fetched page.
        /// </summary>
        async public Task<IActionResult> GridData(string sidx, string sord, int page, int rows)
        {
            // Get rowIndex
            var startRowIndex = (page * rows) - rows;

            // Get RecordCount
            var totalRecords = await ProductsBase.GetRecordCountAsync();

            // Get Filtered Records
            var objProductsCol = await ProductsBase.SelectSkipAndTakeAsync(rows, startRowIndex, GetSortExpression(sidx, sord));

            // Rounds up so a partial last page is counted: 25 records at 10 rows gives 2.5, so 3
            // pages.
            var totalPages = (int)Math.Ceiling(totalRecords / (float)rows);

            // A null page collection returns this fixed text instead of the usual object.
            if (objProductsCol == null)
                return Json("{ total = 0, page = 0, records = 0, rows = null }");

            // Property names total, page, records and rows, plus id and cell per row, form the
            // shape the grid reads. Cell order must match the grid's column order.
            var jsonData = new
            {
                total = totalPages,
                page,
                records = totalRecords,
                rows = (from objProducts in objProductsCol
                        select new
                        {
                            // Null nullable values become empty strings so every cell stays a
                            // string.
                            id = objProducts.ProductID,
                            cell = new string[]{
                      objProducts.ProductID.ToString()
                    , objProducts.ProductName
                    , objProducts.SupplierID.HasValue ? objProducts.SupplierID.Value.ToString() : ""
                    , objProducts.CategoryID.HasValue ? objProducts.CategoryID.Value.ToString() : ""
                    , objProducts.QuantityPerUnit
                    , objProducts.UnitPrice.HasValue ? objProducts.UnitPrice.Value.ToString() : ""
                    , objProducts.UnitsInStock.HasValue ? objProducts.UnitsInStock.Value.ToString() : ""
                    , objProducts.UnitsOnOrder.HasValue ? objProducts.UnitsOnOrder.Value.ToString() : ""
                    , objProducts.ReorderLevel.HasValue ? objProducts.ReorderLevel.Value.ToString() : ""
                    , objProducts.Discontinued.ToString()
                }
                        }).ToArray()
            };

            return Json(jsonData);
        }

        /// <summary>
        /// Only a real Products property name can reach the sort text. sidx is matched
        /// case-insensitively and replaced by the property's own casing, and anything else becomes
        /// empty.
        /// </summary>
        private static string GetSortExpression(string sidx, string sord)
        {
            var column = typeof(Products).GetProperties()
                .Select(p => p.Name)
                .FirstOrDefault(n => string.Equals(n, sidx, StringComparison.OrdinalIgnoreCase)) ?? string.Empty;

            // sord is reduced to lowercase asc or desc. Any other value gives an empty direction.
            var direction = string.Equals(sord, "desc", StringComparison.OrdinalIgnoreCase) ? "desc"
                : string.Equals(sord, "asc", StringComparison.OrdinalIgnoreCase) ? "asc"
                : string.Empty;

            // For sidx "productname" and sord "DESC" this yields "ProductName desc". Unknown
            // inputs on both sides yield a single space.
            return column + " " + direction;
        }

        #endregion

    }

}
