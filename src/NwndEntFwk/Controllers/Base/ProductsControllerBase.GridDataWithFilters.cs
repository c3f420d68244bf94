/*
 * Serves one page of product rows to a grid as JSON in the id/cell shape, filtered by an optional
 * rules list and sorted by a whitelisted column. GridDataWithFilters turns each filter rule into
 * one typed parameter and asks the ProductsBase business layer for the matching count. It then
 * asks for a skip-and-take page and derives the page total from the count.
 * BuildProductsSortExpression turns the requested sort column and order into the sort string that
 * only the page query receives; both queries get the same filter values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NwndEntFwkAPI.BusinessObject;

namespace NwndEntFwk.Controllers.Base
{
    public partial class ProductsControllerBase : Controller

    {
        #region GridDataWithFilters
        public async Task<IActionResult> GridDataWithFilters(string _search, string nd, int rows, int page, string sidx, string sord, string filters= "")
        {
            int intInvalidValue = -1;
            // Every filter starts unset: nullable numbers and the flag start null, text fields
            // start empty, and each stays so unless a rule names its field.
            int? productID = null;
            string productName = string.Empty;
            int? supplierID = null;
            int? categoryID = null;
            string quantityPerUnit = string.Empty;
            decimal? unitPrice = null;
            short? unitsInStock = null;
            short? unitsOnOrder = null;
            short? reorderLevel = null;
            bool? discontinued = null;

            if (!String.IsNullOrEmpty(filters))
            {
                // The filter text is a JSON object whose "rules" array holds objects with "field"
                // and "data"; Json.NET yields JToken values, so rule["data"].Value is the raw JSON
                // scalar. If the object has no "rules" key, the dictionary indexer throws
                // KeyNotFoundException.
                Dictionary<string, dynamic> jsonResult = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(filters);

                foreach (var rule in jsonResult["rules"])
                {
                    // Field names match case-insensitively through ToLower, unknown fields are
                    // ignored, and when two rules name the same field the later one wins. Data
                    // goes through Convert, so "42" and 42 both give 42, while non-numeric text
                    // throws FormatException.
                    if (((string)rule["field"]).ToLower() == "productid")
                    {
                        productID = Convert.ToInt32(rule["data"].Value);
                    }

                    if (((string)rule["field"]).ToLower() == "productname")
                    {
                        productName = (string)rule["data"].Value;
                    }

                    if (((string)rule["field"]).ToLower() == "supplierid")
                    {
                        supplierID = Convert.ToInt32(rule["data"].Value);
                    }

                    if (((string)rule["field"]).ToLower() == "categoryid")
                    {
                        categoryID = Convert.ToInt32(rule["data"].Value);
                    }

                    if (((string)rule["field"]).ToLower() == "quantityperunit")
                    {
                        quantityPerUnit = (string)rule["data"].Value;
                    }

                    if (((string)rule["field"]).ToLower() == "unitprice")
                    {
                        unitPrice = Convert.ToDecimal(rule["data"].Value);
                    }

                    if (((string)rule["field"]).ToLower() == "unitsinstock")
                    {
                        unitsInStock = Convert.ToInt16(rule["data"].Value);
                    }

                    if (((string)rule["field"]).ToLower() == "unitsonorder")
                    {
                        unitsOnOrder = Convert.ToInt16(rule["data"].Value);
                    }

                    if (((string)rule["field"]).ToLower() == "reorderlevel")
                    {
                        reorderLevel = Convert.ToInt16(rule["data"].Value);
                    }

                    if (((string)rule["field"]).ToLower() == "discontinued")
                    {
                        // Convert.ToBoolean takes "true" or "false" in any letter case; other text
                        // such as "1" throws FormatException.
                        discontinued = Convert.ToBoolean(rule["data"].Value);
                    }
                }

                // A numeric value of -1 means no filter: a rule {"field":"supplierID","data":"-1"}
                // sets supplierID to -1 above and back to null here. Text fields and discontinued
                // have no such value.
                if (productID == intInvalidValue) productID = null;
                if (supplierID == intInvalidValue) supplierID = null;
                if (categoryID == intInvalidValue) categoryID = null;
                // The int is widened to decimal for this comparison, so a price of -1.00 is
                // cleared too.
                if (unitPrice == intInvalidValue) unitPrice = null;
                if (unitsInStock == intInvalidValue) unitsInStock = null;
                if (unitsOnOrder == intInvalidValue) unitsOnOrder = null;
                if (reorderLevel == intInvalidValue) reorderLevel = null;
            }

            // Pages count from 1: page 3 with rows 10 gives 30 - 10 = 20 rows skipped.
            int startRowIndex = (page * rows) - rows;

            int totalRecords = await NwndEntFwkAPI.BusinessObject.Base.ProductsBase.GetRecordCountDynamicWhereAsync(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued);
            List<Products> objProductsCol = await NwndEntFwkAPI.BusinessObject.Base.ProductsBase.SelectSkipAndTakeDynamicWhereAsync(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued, rows, startRowIndex, BuildProductsSortExpression(sidx, sord)) ;
            // Rounds up so a partial last page counts: 25 records at 10 rows gives ceil(2.5) = 3
            // pages.
            int totalPages = (int)Math.Ceiling((float)totalRecords / rows);

            // When the page query gives null, a fixed placeholder is returned instead of the row
            // array.
            if (objProductsCol == null) return Json("{ total = 0, page = 0, records = 0, rows = null }");

            var jsonData = new
            {
                total = totalPages,
                page = page,
                records = totalRecords,
                rows = (from objProducts in objProductsCol
                        select new
                        {
                            // Each row carries its key as id and a cell array of strings in the
                            // grid's column order; null values become empty strings rather than
                            // null.
                            id = objProducts.ProductID,
                            cell = new string[] {   objProducts.ProductID.ToString(), 
                                                    objProducts.ProductName,
                                                    objProducts.SupplierID == null ? "" : objProducts.SupplierID.Value.ToString(), 
                                                    objProducts.CategoryID == null ? "" : objProducts.CategoryID.Value.ToString(), 
                                                    objProducts.QuantityPerUnit,
                                                    objProducts.UnitPrice == null ? "" : objProducts.UnitPrice.Value.ToString(), 
                                                    objProducts.UnitsInStock == null ? "" : objProducts.UnitsInStock.Value.ToString(), 
                                                    objProducts.UnitsOnOrder == null ? "" : objProducts.UnitsOnOrder.Value.ToString(), 
                                                    objProducts.ReorderLevel == null ? "" : objProducts.ReorderLevel.Value.ToString(), 
                                                    objProducts.Discontinued.ToString()}
                        }).ToArray()
            };

            return Json(jsonData);
        }

        private static string BuildProductsSortExpression(string sidx, string sord)
        {
            // Only these names can reach the sort string, so the caller's column text never goes
            // into the query's sort expression as given.
            string[] columns = { "ProductID", "ProductName", "SupplierID", "CategoryID", "QuantityPerUnit", "UnitPrice", "UnitsInStock", "UnitsOnOrder", "ReorderLevel", "Discontinued" };
            string column = String.IsNullOrWhiteSpace(sidx) ? string.Empty : sidx.Trim();

            // Matching ignores case and returns the listed spelling; a non-blank unknown column
            // falls back to ProductID, while a blank one stays empty.
            if (column.Length > 0)
                column = columns.FirstOrDefault(c => c.Equals(column, StringComparison.OrdinalIgnoreCase)) ?? "ProductID";

            // Any order other than desc, such as "ASC" or "up", becomes asc, and a blank order
            // gives an empty direction.
            string direction = String.IsNullOrWhiteSpace(sord) ? string.Empty : (sord.Trim().Equals("desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc");

            // For example, sidx " unitprice " with sord "DESC" gives "UnitPrice desc", and both
            // blank give a single space.
            return column + " " + direction;
        }
        #endregion
    }
}
