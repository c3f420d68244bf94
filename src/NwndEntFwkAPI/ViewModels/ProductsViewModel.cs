using System.Collections.Generic;
using NwndEntFwkAPI.BusinessObject;
using NwndEntFwkAPI.Domain;
using NwndEntFwkAPI.Models;

namespace NwndEntFwkAPI.ViewModels
{
    /// <summary>
    /// What the Products forms and lists need: the product, the dropdown data and where to post and return.
    /// </summary>
    public class ProductsViewModel
    {
        public ProductsModel ProductsModel { get; set; }
        public CrudOperation Operation { get; set; }
        public string ViewControllerName { get; set; }
        public string ViewActionName { get; set; }
        public string ViewReturnUrl { get; set; }
        public string URLReferrer { get; set; }
        public List<Suppliers> SuppliersDropDownListData { get; set; }
        public List<Categories> CategoriesDropDownListData { get; set; }
    }
}
