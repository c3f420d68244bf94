/*
 * Serves pages of product rows as JSON for a grid: total pages, current page, record count, and
 * rows that each hold an id and an array of string cells. Each action builds a sort expression
 * from sidx and sord and checks it against SortExpressionPattern. It then turns the one-based page
 * into a start row, fetches a record count and one page of products from ProductsBase, and
 * projects each product into string cells, with null values written as empty strings. The grouped
 * actions first strip a group-by clause from sidx and add a supplier or category name as an
 * eleventh cell. The By actions count and page only products with the given supplier or category
 * ID.
 */
using System;
using System.Linq; 
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using NwndEntFwkAPI.BusinessObject.Base;
namespace NwndEntFwk.Controllers.Base {
	public partial class ProductsControllerBase : Controller {
		/// <summary>
		/// Matches empty or whitespace-only input, or a comma-separated list of identifiers that
		/// may be dotted (Categories.CategoryName), each optionally followed by asc or desc in any
		/// case. The \z anchor needs the match to reach the true end of the string, so a trailing
		/// newline fails. "ProductName desc, UnitPrice" matches; "ProductName asc)" does not.
		/// </summary>
		private static readonly Regex SortExpressionPattern = new Regex(
			@"^\s*(?:[A-Za-z_][A-Za-z0-9_]*(?:\.[A-Za-z_][A-Za-z0-9_]*)*(?:\s+(?:asc|desc))?\s*(?:,\s*[A-Za-z_][A-Za-z0-9_]*(?:\.[A-Za-z_][A-Za-z0-9_]*)*(?:\s+(?:asc|desc))?\s*)*)?\z",
			RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
		/// <summary>
		/// Returns false for null; otherwise the whole string must fit the pattern, not just a part
		/// of it.
		/// </summary>
		private static bool IsValidSortExpression(string sortExpression) {
			return sortExpression != null && SortExpressionPattern.IsMatch(sortExpression);
		}
		public async Task<IActionResult> GridDataWithTotals(string sidx, string sord, int page, int rows) {
			// The check runs on exactly the string later passed to SelectSkipAndTakeAsync, so any
			// text that fails the pattern never reaches the data layer.
			if (!IsValidSortExpression(sidx + " " + sord))
				return BadRequest();
			// Page is one-based: page 3 with 10 rows gives a start index of 20, and page 1 gives
			// 0.
			int startRowIndex = page * rows - rows;
			// This counts every product, so records and total describe the whole table, not just
			// the returned page.
			int totalRecords = await ProductsBase.GetRecordCountAsync();
			var objProductsCol = await ProductsBase.SelectSkipAndTakeAsync(rows, startRowIndex, sidx + " " + sord);
			// Float division followed by ceiling rounds a partial last page up: 77 records at 10
			// rows gives 7.7, so the result is 8 pages.
			int totalPages = (int)Math.Ceiling((float)totalRecords / rows);
			// Json here serializes the literal text as a JSON string, so the client receives a
			// quoted string rather than an object with total, page, records and rows fields.
			if (objProductsCol == null)
				return Json("{ total = 0, page = 0, records = 0, rows = null }");

			// The cell order is fixed: id, name, supplier, category, quantity per unit, price, in
			// stock, on order, reorder level, discontinued. The grid's column model must list its
			// columns in this same order.
			var jsonData = new {
				total = totalPages,
				page = page,
				records = totalRecords,
				rows = objProductsCol.Select(objProducts => new {
					id = objProducts.ProductID,
					cell = new[] {
						objProducts.ProductID.ToString(),
						objProducts.ProductName,
						objProducts.SupplierID==null?"":objProducts.SupplierID.Value.ToString(),
						objProducts.CategoryID==null?"":objProducts.CategoryID.Value.ToString(),
						objProducts.QuantityPerUnit,
						objProducts.UnitPrice==null?"":objProducts.UnitPrice.Value.ToString(),
						objProducts.UnitsInStock==null?"":objProducts.UnitsInStock.Value.ToString(),
						objProducts.UnitsOnOrder==null?"":objProducts.UnitsOnOrder.Value.ToString(),
						objProducts.ReorderLevel==null?"":objProducts.ReorderLevel.Value.ToString(),
						objProducts.Discontinued.ToString()
					}
				}).ToArray()
			};
			// The anonymous object is serialized with property names as shown, which are the
			// fields the grid reads.
			return Json(jsonData);
		}
		/// <summary>
		/// The response shape matches GridDataWithTotals, plus a supplier company name as an
		/// eleventh cell.
		/// </summary>
		public async Task<IActionResult> GridDataGroupedBySupplierID(string sidx, string sord, int page, int rows) {
			string groupBy = "CompanyName asc, ";
			// String.Replace is case-sensitive and removes every occurrence, so "CompanyName asc,
			// ProductName" becomes "ProductName". Only the remaining columns go into the
			// data-layer sort. A null sidx throws here, before validation runs.
			sidx = sidx.Replace(groupBy, "");
			if (!IsValidSortExpression(sidx + " " + sord))
				return BadRequest();
			int startRowIndex = page * rows - rows;
			// The count covers all products, not one group, so paging spans the whole table.
			int totalRecords = await ProductsBase.GetRecordCountAsync();
			var objProductsCol = await ProductsBase.SelectSkipAndTakeAsync(rows, startRowIndex, sidx + " " + sord);
			int totalPages = (int)Math.Ceiling((float)totalRecords / rows);
			if (objProductsCol == null)
				return Json("{ total = 0, page = 0, records = 0, rows = null }");

			// The last cell reads Suppliers.Value and then blocks on .Result once for each row
			// whose SupplierID is set. This is a synchronous wait inside the projection.
			var jsonData = new {
				total = totalPages,
				page = page,
				records = totalRecords,
				rows = objProductsCol.Select(objProducts => new {
					id = objProducts.ProductID,
					cell = new[] {
						objProducts.ProductID.ToString(),
						objProducts.ProductName,
						objProducts.SupplierID==null?"":objProducts.SupplierID.Value.ToString(),
						objProducts.CategoryID==null?"":objProducts.CategoryID.Value.ToString(),
						objProducts.QuantityPerUnit,
						objProducts.UnitPrice==null?"":objProducts.UnitPrice.Value.ToString(),
						objProducts.UnitsInStock==null?"":objProducts.UnitsInStock.Value.ToString(),
						objProducts.UnitsOnOrder==null?"":objProducts.UnitsOnOrder.Value.ToString(),
						objProducts.ReorderLevel==null?"":objProducts.ReorderLevel.Value.ToString(),
						objProducts.Discontinued.ToString(),
						objProducts.SupplierID==null?"":objProducts.Suppliers.Value.Result.CompanyName
					}
				}).ToArray()
			};
			return Json(jsonData);
		}
		/// <summary>
		/// This action follows GridDataGroupedBySupplierID, but the group-by clause is
		/// "CategoryName asc, " and the eleventh cell is the category name.
		/// </summary>
		public async Task<IActionResult> GridDataGroupedByCategoryID(string sidx, string sord, int page, int rows) {
			string groupBy = "CategoryName asc, ";
			// Removes every exact, case-sensitive "CategoryName asc, " so "CategoryName asc,
			// UnitPrice" becomes "UnitPrice". A null sidx throws here.
			sidx = sidx.Replace(groupBy, "");
			if (!IsValidSortExpression(sidx + " " + sord))
				return BadRequest();
			int startRowIndex = page * rows - rows;
			int totalRecords = await ProductsBase.GetRecordCountAsync();
			var objProductsCol = await ProductsBase.SelectSkipAndTakeAsync(rows, startRowIndex, sidx + " " + sord);
			int totalPages = (int)Math.Ceiling((float)totalRecords / rows);
			if (objProductsCol == null)
				return Json("{ total = 0, page = 0, records = 0, rows = null }");

			// The final cell blocks on Categories.Value.Result for each row that has a CategoryID.
			// Rows without one get an empty string and skip the lookup.
			var jsonData = new {
				total = totalPages,
				page = page,
				records = totalRecords,
				rows = objProductsCol.Select(objProducts => new {
					id = objProducts.ProductID,
					cell = new[] {
						objProducts.ProductID.ToString(),
						objProducts.ProductName,
						objProducts.SupplierID==null?"":objProducts.SupplierID.Value.ToString(),
						objProducts.CategoryID==null?"":objProducts.CategoryID.Value.ToString(),
						objProducts.QuantityPerUnit,
						objProducts.UnitPrice==null?"":objProducts.UnitPrice.Value.ToString(),
						objProducts.UnitsInStock==null?"":objProducts.UnitsInStock.Value.ToString(),
						objProducts.UnitsOnOrder==null?"":objProducts.UnitsOnOrder.Value.ToString(),
						objProducts.ReorderLevel==null?"":objProducts.ReorderLevel.Value.ToString(),
						objProducts.Discontinued.ToString(),
						objProducts.CategoryID==null?"":objProducts.Categories.Value.Result.CategoryName
					}
				}).ToArray()
			};
			return Json(jsonData);
		}
		/// <summary>
		/// The body is identical to GridDataGroupedBySupplierID: the same stripping, validation,
		/// count over all products, and eleven cells.
		/// </summary>
		public async Task<IActionResult> GridDataTotalsGroupedBySupplierID(string sidx, string sord, int page, int rows) {
			string groupBy = "CompanyName asc, ";
			sidx = sidx.Replace(groupBy, "");
			if (!IsValidSortExpression(sidx + " " + sord))
				return BadRequest();
			int startRowIndex = page * rows - rows;
			int totalRecords = await ProductsBase.GetRecordCountAsync();
			var objProductsCol = await ProductsBase.SelectSkipAndTakeAsync(rows, startRowIndex, sidx + " " + sord);
			int totalPages = (int)Math.Ceiling((float)totalRecords / rows);
			if (objProductsCol == null)
				return Json("{ total = 0, page = 0, records = 0, rows = null }");

			var jsonData = new {
				total = totalPages,
				page = page,
				records = totalRecords,
				rows = objProductsCol.Select(objProducts => new {
					id = objProducts.ProductID,
					cell = new[] {
						objProducts.ProductID.ToString(),
						objProducts.ProductName,
						objProducts.SupplierID==null?"":objProducts.SupplierID.Value.ToString(),
						objProducts.CategoryID==null?"":objProducts.CategoryID.Value.ToString(),
						objProducts.QuantityPerUnit,
						objProducts.UnitPrice==null?"":objProducts.UnitPrice.Value.ToString(),
						objProducts.UnitsInStock==null?"":objProducts.UnitsInStock.Value.ToString(),
						objProducts.UnitsOnOrder==null?"":objProducts.UnitsOnOrder.Value.ToString(),
						objProducts.ReorderLevel==null?"":objProducts.ReorderLevel.Value.ToString(),
						objProducts.Discontinued.ToString(),
						objProducts.SupplierID==null?"":objProducts.Suppliers.Value.Result.CompanyName
					}
				}).ToArray()
			};
			return Json(jsonData);
		}
		/// <summary>
		/// The body is identical to GridDataGroupedByCategoryID, with the category name as the
		/// eleventh cell.
		/// </summary>
		public async Task<IActionResult> GridDataTotalsGroupedByCategoryID(string sidx, string sord, int page, int rows) {
			string groupBy = "CategoryName asc, ";
			sidx = sidx.Replace(groupBy, "");
			if (!IsValidSortExpression(sidx + " " + sord))
				return BadRequest();
			int startRowIndex = page * rows - rows;
			int totalRecords = await ProductsBase.GetRecordCountAsync();
			var objProductsCol = await ProductsBase.SelectSkipAndTakeAsync(rows, startRowIndex, sidx + " " + sord);
			int totalPages = (int)Math.Ceiling((float)totalRecords / rows);
			if (objProductsCol == null)
				return Json("{ total = 0, page = 0, records = 0, rows = null }");

			var jsonData = new {
				total = totalPages,
				page = page,
				records = totalRecords,
				rows = objProductsCol.Select(objProducts => new {
					id = objProducts.ProductID,
					cell = new[] {
						objProducts.ProductID.ToString(),
						objProducts.ProductName,
						objProducts.SupplierID==null?"":objProducts.SupplierID.Value.ToString(),
						objProducts.CategoryID==null?"":objProducts.CategoryID.Value.ToString(),
						objProducts.QuantityPerUnit,
						objProducts.UnitPrice==null?"":objProducts.UnitPrice.Value.ToString(),
						objProducts.UnitsInStock==null?"":objProducts.UnitsInStock.Value.ToString(),
						objProducts.UnitsOnOrder==null?"":objProducts.UnitsOnOrder.Value.ToString(),
						objProducts.ReorderLevel==null?"":objProducts.ReorderLevel.Value.ToString(),
						objProducts.Discontinued.ToString(),
						objProducts.CategoryID==null?"":objProducts.Categories.Value.Result.CategoryName
					}
				}).ToArray()
			};
			return Json(jsonData);
		}
		/// <summary>
		/// No group-by clause is stripped here, so sidx must already be a valid sort list.
		/// supplierID is passed on unchanged, including null.
		/// </summary>
		public async Task<IActionResult> GridDataBySupplierID(string sidx, string sord, int page, int rows, int? supplierID) {
			if (!IsValidSortExpression(sidx + " " + sord))
				return BadRequest();
			int startRowIndex = page * rows - rows;
			// The count is restricted to the supplier, so total and records describe the filtered
			// set: 3 matching products at 10 rows give 1 page.
			int totalRecords = await ProductsBase.GetRecordCountBySupplierIDAsync(supplierID);
			// The same supplierID filter is applied to the page query, which keeps the rows
			// consistent with the count above.
			var objProductsCol = await ProductsBase.SelectSkipAndTakeBySupplierIDAsync(rows, startRowIndex, sidx + " " + sord, supplierID);
			int totalPages = (int)Math.Ceiling((float)totalRecords / rows);
			if (objProductsCol == null)
				return Json("{ total = 0, page = 0, records = 0, rows = null }");

			var jsonData = new {
				total = totalPages,
				page = page,
				records = totalRecords,
				rows = objProductsCol.Select(objProducts => new {
					id = objProducts.ProductID,
					cell = new[] {
						objProducts.ProductID.ToString(),
						objProducts.ProductName,
						objProducts.SupplierID==null?"":objProducts.SupplierID.Value.ToString(),
						objProducts.CategoryID==null?"":objProducts.CategoryID.Value.ToString(),
						objProducts.QuantityPerUnit,
						objProducts.UnitPrice==null?"":objProducts.UnitPrice.Value.ToString(),
						objProducts.UnitsInStock==null?"":objProducts.UnitsInStock.Value.ToString(),
						objProducts.UnitsOnOrder==null?"":objProducts.UnitsOnOrder.Value.ToString(),
						objProducts.ReorderLevel==null?"":objProducts.ReorderLevel.Value.ToString(),
						objProducts.Discontinued.ToString()
					}
				}).ToArray()
			};
			return Json(jsonData);
		}
		/// <summary>
		/// This mirrors GridDataBySupplierID, but the count and the page are both restricted by
		/// categoryID.
		/// </summary>
		public async Task<IActionResult> GridDataByCategoryID(string sidx, string sord, int page, int rows, int? categoryID) {
			if (!IsValidSortExpression(sidx + " " + sord))
				return BadRequest();
			int startRowIndex = page * rows - rows;
			// Counting by category keeps totalPages in step with the filtered rows returned below.
			int totalRecords = await ProductsBase.GetRecordCountByCategoryIDAsync(categoryID);
			var objProductsCol = await ProductsBase.SelectSkipAndTakeByCategoryIDAsync(rows, startRowIndex, sidx + " " + sord, categoryID);
			int totalPages = (int)Math.Ceiling((float)totalRecords / rows);
			if (objProductsCol == null)
				return Json("{ total = 0, page = 0, records = 0, rows = null }");

			// Only the ten base cells are sent; no category name is added even though the rows are
			// filtered by category.
			var jsonData = new {
				total = totalPages,
				page = page,
				records = totalRecords,
				rows = objProductsCol.Select(objProducts => new {
					id = objProducts.ProductID,
					cell = new[] {
						objProducts.ProductID.ToString(),
						objProducts.ProductName,
						objProducts.SupplierID==null?"":objProducts.SupplierID.Value.ToString(),
						objProducts.CategoryID==null?"":objProducts.CategoryID.Value.ToString(),
						objProducts.QuantityPerUnit,
						objProducts.UnitPrice==null?"":objProducts.UnitPrice.Value.ToString(),
						objProducts.UnitsInStock==null?"":objProducts.UnitsInStock.Value.ToString(),
						objProducts.UnitsOnOrder==null?"":objProducts.UnitsOnOrder.Value.ToString(),
						objProducts.ReorderLevel==null?"":objProducts.ReorderLevel.Value.ToString(),
						objProducts.Discontinued.ToString()
					}
				}).ToArray()
			};
			return Json(jsonData);
		}
	}
}
