/*
 * Serves the Products screens: add, update and details forms, a set of list views, a server-paged
 * table, an unbound form and deletes. Add, Update and the grid posts (ListCrud, ListInlineAdd,
 * ListInlineUpdate) all pass a ProductsViewModel and a CrudOperation to AddEditProductsAsync. A
 * BadRequestObjectResult from it is a failure: form posts turn it into a model error and redisplay
 * the form, while grid posts send it back as the response. GetAddViewModelAsync and
 * GetUpdateViewModelAsync build the form for both the first GET and a failed post, so the supplier
 * and category dropdown data is reloaded on every render. Data comes from static ProductsBase,
 * SuppliersBase and CategoriesBase calls, and the pager arithmetic comes from Functions.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using NwndEntFwkAPI;
using NwndEntFwkAPI.BusinessObject;
using NwndEntFwkAPI.BusinessObject.Base;
using NwndEntFwkAPI.Domain;
using NwndEntFwkAPI.Models;
using NwndEntFwkAPI.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace NwndEntFwk.Controllers.Base
{
    public partial class ProductsControllerBase : Controller
    {
        #region CrudControllerActions

        public async Task<IActionResult> Index()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> Add()
        {
            return await GetAddViewModelAsync();
        }

        /// <summary>
        /// Form post for a new product. Invalid model state skips saving and goes straight to
        /// redisplaying the form with its validation errors.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public async Task<IActionResult> Add(ProductsViewModel viewModel, string returnUrl)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    var result = await AddEditProductsAsync(viewModel, CrudOperation.Add);
                    // A BadRequestObjectResult is turned into an exception so that the catch below
                    // records its message as a page-level model error. This gives it the same path
                    // as any thrown failure.
                    if (result is BadRequestObjectResult badRequest) throw new InvalidOperationException((string)badRequest.Value);
                    // A returnUrl is followed only when it is local. Any other value, including
                    // null, falls back to the CRUD list.
                    if (Url.IsLocalUrl(returnUrl)) return Redirect(returnUrl);
                    return RedirectToAction("ListCrudRedirect", "Products");
                }
                catch (Exception ex)
                {
                    // When an inner exception exists, its message is the one shown, because it
                    // usually carries the more specific cause.
                    if (ex.InnerException != null)
                        ModelState.AddModelError("", ex.InnerException.Message);
                    else
                        ModelState.AddModelError("", ex.Message);
                }
            }
            // Reached on invalid input or after a caught failure. The form is rebuilt with fresh
            // dropdown data, and the model errors added above still belong to this request, so the
            // view can show them.
            return await GetAddViewModelAsync();
        }

        public async Task<IActionResult> Update(int id)
        {
            return await GetUpdateViewModelAsync(id);
        }

        /// <summary>
        /// The id route value is used only to reload the form if the save fails. The save itself
        /// goes by the posted viewModel.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public async Task<IActionResult> Update(int id, ProductsViewModel viewModel, string returnUrl)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    var result = await AddEditProductsAsync(viewModel, CrudOperation.Update);
                    if (result is BadRequestObjectResult badRequest) throw new InvalidOperationException((string)badRequest.Value);
                    if (Url.IsLocalUrl(returnUrl)) return Redirect(returnUrl);
                    return RedirectToAction("ListCrudRedirect", "Products");
                }
                catch (Exception ex)
                {
                    if (ex.InnerException != null)
                        ModelState.AddModelError("", ex.InnerException.Message);
                    else
                        ModelState.AddModelError("", ex.Message);
                }
            }
            return await GetUpdateViewModelAsync(id);
        }

        /// <summary>
        /// Read-only view of one product. It copies the same fields into a ProductsModel that
        /// GetUpdateViewModelAsync builds, but sets no Operation or post target.
        /// </summary>
        public async Task<IActionResult> Details(int id)
        {
            //Objects needed for view.
            Products objProducts = await ProductsBase.SelectByPrimaryKeyAsync(id);

            // Each Hidden field holds the string form of its nullable count, or null when there is
            // no value. For example, UnitsInStock 39 gives "39".
            var model = new ProductsModel() 
            {
                ProductID = objProducts.ProductID,
                ProductName = objProducts.ProductName,
                SupplierID = objProducts.SupplierID,
                CategoryID = objProducts.CategoryID,
                QuantityPerUnit = objProducts.QuantityPerUnit,
                UnitPrice = objProducts.UnitPrice,
                UnitsInStock = objProducts.UnitsInStock,
                UnitsInStockHidden = objProducts.UnitsInStock.HasValue ? objProducts.UnitsInStock.Value.ToString() : null,
                UnitsOnOrder = objProducts.UnitsOnOrder,
                UnitsOnOrderHidden = objProducts.UnitsOnOrder.HasValue ? objProducts.UnitsOnOrder.Value.ToString() : null,
                ReorderLevel = objProducts.ReorderLevel,
                ReorderLevelHidden = objProducts.ReorderLevel.HasValue ? objProducts.ReorderLevel.Value.ToString() : null,
                Discontinued = objProducts.Discontinued
            };

            var viewModel = new ProductsViewModel()
            {
                ProductsModel = model,
                SuppliersDropDownListData = await SuppliersBase.SelectSuppliersDropDownListDataAsync(),
                CategoriesDropDownListData = await CategoriesBase.SelectCategoriesDropDownListDataAsync(),
                ViewReturnUrl = "/Products/ListCrudRedirect",
                URLReferrer = Request.Headers["Referer"].ToString(),
            };
            return View(viewModel);
        }

        //This logic is to encapsulate the postback from pagers to the ListCrudRedirect URL, as this URL does not support posts otherwise.
        public async Task<IActionResult> ListCrudRedirect()
        {
            return await Task.Run(() => View());
        }

        //This logic is to encapsulate the postback from pagers to the ListReadOnly URL, as this URL does not support posts otherwise.
        public async Task<IActionResult> ListReadOnly()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListCrud()
        {
            var viewModel = await GetViewModelAsync("ListCrud");
            return View(viewModel);
        }

        /// <summary>
        /// jqGrid form post. The row arrives as a JSON string and bypasses model binding of the
        /// product fields.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> ListCrud(string inputSubmit, string serializedData)
        {
            //Note: we want to miss the whole Model infrastructure all together as that is not meant for the
            //jqGrid functions, so here we are just deserializing the data into a Products object and making
            //that into our Model to send to the base code.
            var objProducts = JsonConvert.DeserializeObject<Products>(serializedData);
            var viewModel = new ProductsViewModel()
            {
                ProductsModel = (ProductsModel)objProducts
            };

            if (ModelState.IsValid)
            {
                CrudOperation operation = CrudOperation.Add;
                // Only the exact string "Update" selects an update. Any other value, including
                // null, adds a new product.
                if (inputSubmit == "Update")
                    operation = CrudOperation.Update;
                // A BadRequestObjectResult is returned to the grid unchanged so that the client
                // receives the error. Otherwise the method falls through to Json(true).
                try { var result = await AddEditProductsAsync(viewModel, operation, true); if (result is BadRequestObjectResult) return result; }
                catch (Exception ex) { ModelState.AddModelError("", ex.Message); }
            }
            return Json(true);
        }

        public async Task<IActionResult> ListTotals()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListSearch()
        {
            var viewModel = await GetViewModelAsync("ListSearch");
            return View(viewModel);
        }

        public async Task<IActionResult> ListScrollLoad()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListInline()
        {
            var viewModel = await GetViewModelAsync("ListInline");
            return View(viewModel);
        }

        /// <summary>
        /// Inline grid add. The body holds the field pairs without their enclosing braces, so they
        /// are wrapped here before deserializing. For example, "ProductName":"Tea","UnitPrice":4
        /// becomes {"ProductName":"Tea","UnitPrice":4}.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> ListInlineAdd([FromBody] string modelString)
        {
            var viewModel = new ProductsViewModel()
            {
                ProductsModel = JsonConvert.DeserializeObject<ProductsModel>("{" + modelString + "}")
            };
            var result = await AddEditProductsAsync(viewModel, CrudOperation.Add, true);
            if (result is BadRequestObjectResult) return result;
            return Json(true);
        }

        [HttpPost]
        public async Task<IActionResult> ListInlineUpdate([FromBody] string modelString)
        {
            var viewModel = new ProductsViewModel()
            {
                ProductsModel = JsonConvert.DeserializeObject<ProductsModel>("{" + modelString + "}")
            };
            var result = await AddEditProductsAsync(viewModel, CrudOperation.Update, true);
            if (result is BadRequestObjectResult) return result;
            return Json(true);
        }

        /// <summary>
        /// Server-rendered paged table. sidx is the sort column, sord is the direction and page is
        /// 1-based.
        /// </summary>
        public async Task<IActionResult> ListForeach(string sidx, string sord, int? page)
        {
            // sidx and sord are joined into the order text passed to SelectSkipAndTakeAsync. Only
            // a plain identifier for the column, and asc or desc in any case for the direction,
            // are kept; anything else becomes null and falls back to the default sort.
            if (!string.IsNullOrEmpty(sidx) && !Regex.IsMatch(sidx, "^[A-Za-z_][A-Za-z0-9_]*$")) sidx = null;
            if (!string.IsNullOrEmpty(sord) && !Regex.IsMatch(sord, "^(?i:asc|desc)$")) sord = null;

            //need to retain values for display
            int rows = Functions.GetGridNumberOfRows();
            int numberOfPagesToShow = Functions.GetGridNumberOfPagesToShow();
            int currentPage = page ?? 1;
            // Page 3 with 10 rows skips 20 rows, so startRowIndex is 20.
            int startRowIndex = currentPage * rows - rows;
            int totalRecords = await ProductsBase.GetRecordCountAsync();
            // The float division is rounded up so that a partial last page counts. For example, 77
            // records at 10 rows give 8 pages, and 0 records give 0 pages.
            int totalPages = (int)Math.Ceiling((float)totalRecords / rows);
            // With neither sidx nor sord set, the order text is a single space.
            List<Products> objProductsCol = await ProductsBase.SelectSkipAndTakeAsync(rows, startRowIndex, sidx + " " + sord);
            //NOTE: the following dictionary with all the fieldnames is created to accommodate the column Header templates,
            //which need to be easily identified by their column names.
#pragma warning disable IDE0028 // Simplify collection initialization
            string[,] fieldNames = {
                { "ProductID", "Product ID" },
                { "ProductName", "Product Name" },
                { "SupplierID", "Supplier ID" },
                { "CategoryID", "Category ID" },
                { "QuantityPerUnit", "Quantity Per Unit" },
                { "UnitPrice", "Unit Price" },
                { "UnitsInStock", "Units In Stock" },
                { "UnitsOnOrder", "Units On Order" },
                { "ReorderLevel", "Reorder Level" },
                { "Discontinued", "Discontinued" }
            };
#pragma warning restore IDE0028 // Simplify collection initialization

            //Grid needed database objects
            var viewModel = new ProductsForeachViewModel()
            {
                //Objects needed for view.
                ProductsData = objProductsCol,
                ProductsFieldNames = fieldNames,
                TotalPages = totalPages,
                CurrentPage = currentPage,
                FieldToSort = (string.IsNullOrEmpty(sidx)) ? "ProductID" : sidx,
                FieldSortOrder = (string.IsNullOrEmpty(sord)) ? "asc" : sord,
                FieldToSortWithOrder = (string.IsNullOrEmpty(sidx)) ? "ProductID" : (sidx + " " + sord).Trim(),
                NumberOfPagesToShow = numberOfPagesToShow,
                StartPage = Functions.GetPagerStartPage(currentPage, numberOfPagesToShow)
            };
            // The end page depends on the start page, so it is set after the initializer. Page 3
            // of 8 with 10 pages to show starts at 1 and ends at min(10, 8) = 8. With 0 total
            // pages, EndPage is 0.
            viewModel.EndPage = Functions.GetPagerEndPage(viewModel.StartPage, numberOfPagesToShow, totalPages);

            return View(viewModel);
        }

        public async Task<IActionResult> ListMasterDetailGridBySupplierID()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListMasterDetailGridByCategoryID()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListMasterDetailSubGridBySupplierID()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListMasterDetailSubGridByCategoryID()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListMultipleDelete()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListGroupedBySupplierID()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListGroupedByCategoryID()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListTotalsGroupedBySupplierID()
        {
            return await Task.Run(() => View());
        }

        public async Task<IActionResult> ListTotalsGroupedByCategoryID()
        {
            return await Task.Run(() => View());
        }

        /// <summary>
        /// Filtered list that needs only the supplier dropdown. The view model carries no product.
        /// </summary>
        public async Task<IActionResult> ListBySupplierID()
        {
            var viewModel = new ProductsViewModel()
            {
                SuppliersDropDownListData = await SuppliersBase.SelectSuppliersDropDownListDataAsync()
            };
            return await Task.Run(() => View(viewModel));
        }

        public async Task<IActionResult> ListByCategoryID()
        {
            var viewModel = new ProductsViewModel()
            {
                CategoriesDropDownListData = await CategoriesBase.SelectCategoriesDropDownListDataAsync()
            };
            return await Task.Run(() => View(viewModel));
        }

        //NOTE: unbound views process on postback, and do not have a regular CRUD
        //infrastructure
        public IActionResult Unbound()
        {
            //create empty view model
            var viewModel = GetUnboundViewModel();
            return View(viewModel);
        }

        /// <summary>
        /// Unbound posts store nothing. A valid post only redirects, to a local returnUrl or
        /// otherwise to Home.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public IActionResult Unbound(ProductsViewModel viewModel, string returnUrl)
        {
            if (ModelState.IsValid)
            {
                if (Url.IsLocalUrl(returnUrl)) return Redirect(returnUrl);
                return RedirectToAction("Index", "Home");
            }

            // On invalid input, the posted values are replaced with a fresh empty view model
            // before redisplaying.
            viewModel = GetUnboundViewModel();
            return View(viewModel);
        }

        /// <summary>
        /// Returns Json(true) once the delete has completed. Any exception from DeleteAsync
        /// propagates instead.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Delete(int id)
        {
            await ProductsBase.DeleteAsync(id);
            return Json(true);
        }

        [HttpPost]
        public async Task<IActionResult> DeleteMultiple(string ids)
        {
            // ids is a comma-separated list such as "3,7,9", which becomes [3, 7, 9]. ToList
            // parses every entry before the delete call, so a non-numeric or empty entry makes
            // int.Parse throw and nothing is deleted.
            var productIDList = ids.Split(",").Select(int.Parse).ToList();

            await ProductsBase.DeleteMultipleAsync(productIDList);
            return Json(true);
        }
        #endregion
        #region CrudUtilityFunctionsAsync

        /// <summary>
        /// Builds the empty Add form. ViewControllerName and ViewActionName tell the view where to
        /// post. The supplier list holds only SupplierID and CompanyName.
        /// </summary>
        private async Task<IActionResult> GetAddViewModelAsync()
        {
            //create empty view model
            var viewModel = new ProductsViewModel()
            {
                ProductsModel = null,
                Operation = CrudOperation.Add,
                ViewControllerName = "Products",
                ViewActionName = "Add",
                SuppliersDropDownListData = await SuppliersBase.SelectSuppliersDropDownListDataAsync(),
                CategoriesDropDownListData = await CategoriesBase.SelectCategoriesDropDownListDataAsync(),
                ViewReturnUrl = "/Products/ListCrudRedirect"
            };

            return await Task.Run(() => View(viewModel));
        }

        /// <summary>
        /// Loads the product by id and fills the Update form. It is used for both the GET and a
        /// failed Update post, so the form always shows the stored values and fresh dropdown data.
        /// </summary>
        private async Task<IActionResult> GetUpdateViewModelAsync(int id)
        {
            //Objects needed for view.
            Products objProducts = await ProductsBase.SelectByPrimaryKeyAsync(id);

            var model = new ProductsModel()
            {
                ProductID = objProducts.ProductID,
                ProductName = objProducts.ProductName,
                SupplierID = objProducts.SupplierID,
                CategoryID = objProducts.CategoryID,
                QuantityPerUnit = objProducts.QuantityPerUnit,
                UnitPrice = objProducts.UnitPrice,
                UnitsInStock = objProducts.UnitsInStock,
                UnitsInStockHidden = objProducts.UnitsInStock.HasValue ? objProducts.UnitsInStock.Value.ToString() : null,
                UnitsOnOrder = objProducts.UnitsOnOrder,
                UnitsOnOrderHidden = objProducts.UnitsOnOrder.HasValue ? objProducts.UnitsOnOrder.Value.ToString() : null,
                ReorderLevel = objProducts.ReorderLevel,
                ReorderLevelHidden = objProducts.ReorderLevel.HasValue ? objProducts.ReorderLevel.Value.ToString() : null,
                Discontinued = objProducts.Discontinued
            };

            var viewModel = new ProductsViewModel()
            {
                ProductsModel = model,
                Operation = CrudOperation.Update,
                ViewControllerName = "Products",
                ViewActionName = "Update",
                SuppliersDropDownListData = await SuppliersBase.SelectSuppliersDropDownListDataAsync(),
                CategoriesDropDownListData = await CategoriesBase.SelectCategoriesDropDownListDataAsync(),
                ViewReturnUrl = "/Products/ListCrudRedirect",
                URLReferrer = Request.Headers["Referer"].ToString()
            };

            return View(viewModel);
        }

        /// <summary>
        /// Empty unbound form whose return target is /Home. It loads no dropdown data.
        /// </summary>
        private ProductsViewModel GetUnboundViewModel()
        {
            //create empty view model
            var viewModel = new ProductsViewModel()
            {
                ProductsModel = null,
                ViewControllerName = "Products",
                ViewActionName = "Unbound",
                ViewReturnUrl = "/Home"
            };
            return viewModel;
        }
        #endregion
    }
}
