using System.Collections.Generic;
using NwndEntFwkAPI.BusinessObject;

namespace NwndEntFwkAPI.ViewModels
{
    /// <summary>
    /// One page of products for the server-rendered table, with its sort and pager state.
    /// </summary>
    public class ProductsForeachViewModel
    {
        public List<Products> ProductsData { get; set; }
        public string[,] ProductsFieldNames { get; set; }
        public int TotalPages { get; set; }
        public int CurrentPage { get; set; }
        public string FieldToSort { get; set; }
        public string FieldSortOrder { get; set; }
        public string FieldToSortWithOrder { get; set; }
        public int NumberOfPagesToShow { get; set; }
        public int StartPage { get; set; }
        public int EndPage { get; set; }
    }
}
