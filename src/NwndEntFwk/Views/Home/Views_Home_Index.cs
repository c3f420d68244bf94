/*
 * Renders the home page as a Razor view that is registered for the path /Views/Home/Index.cshtml
 * and has no typed model. One check on ViewBag.ProjectItem picks which set of partial views is
 * written. When it is set, the page holds just three redirect partials, one each for categories,
 * products and suppliers. Otherwise it writes a long run of partials that show add forms and
 * different list styles for those three entities. The partials are written in the order they
 * appear in the code.
 */
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Home_Index), @"mvc.1.0.view", @"/Views/Home/Index.cshtml")]
namespace AspNetCore
{
    using Microsoft.AspNetCore.Mvc.Rendering;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"49e97575871d125490b3d88b2524686c4119d0cb", @"/Views/Home/Index.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"f6372213cda5820f590306097d622b5ac561cf8a", @"/Views/_ViewImports.cshtml")]
    public partial class Views_Home_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Builds the page by awaiting each Html.PartialAsync call and writing its result before
        /// the next call starts, so the order of the calls is the order on the page. Each partial
        /// name such as "Categories/Add" has no leading slash or extension, so the view engine
        /// looks it up through its normal view locations. A missing partial makes the call throw.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#line 2 "/Views/Home/Index.cshtml"
             // ViewBag is dynamic, so ProjectItem is read at run time and counts as null when
             // nothing was stored under that name. Any non-null value, whatever its type, picks
             // the short redirect branch.
             if (ViewBag.ProjectItem != null)
            {

#line default
#line hidden
#line 4 "/Views/Home/Index.cshtml"
                   // These three partials are the whole page in this branch. None of the add forms
                   // or list partials below are written.
                   Write(await Html.PartialAsync("Categories/ListCrudRedirect"));

#line default
#line hidden
#line 5 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListCrudRedirect"));

#line default
#line hidden
#line 6 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Suppliers/ListCrudRedirect"));

#line default
#line hidden
#line 8 "/Views/Home/Index.cshtml"
                    
            }
            else
            {

#line default
#line hidden
#line 11 "/Views/Home/Index.cshtml"
                   // With no ProjectItem, the page starts with the three add forms, in category,
                   // product, supplier order. Each later group of list partials keeps that same
                   // order.
                   Write(await Html.PartialAsync("Categories/Add"));

#line default
#line hidden
#line 12 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/Add"));

#line default
#line hidden
#line 13 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Suppliers/Add"));

#line default
#line hidden
#line 14 "/Views/Home/Index.cshtml"
                   // From here each list style comes as a group of three partials, one per entity:
                   // read-only, CRUD, multiple delete, search, scroll load, inline and foreach.
                   // Adding a new entity means adding one call to every group to keep the page
                   // consistent.
                   Write(await Html.PartialAsync("Categories/ListReadOnly"));

#line default
#line hidden
#line 15 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListReadOnly"));

#line default
#line hidden
#line 16 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Suppliers/ListReadOnly"));

#line default
#line hidden
#line 17 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Categories/ListCrud"));

#line default
#line hidden
#line 18 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListCrud"));

#line default
#line hidden
#line 19 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Suppliers/ListCrud"));

#line default
#line hidden
#line 20 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Categories/ListMultipleDelete"));

#line default
#line hidden
#line 21 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListMultipleDelete"));

#line default
#line hidden
#line 22 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Suppliers/ListMultipleDelete"));

#line default
#line hidden
#line 23 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Categories/ListSearch"));

#line default
#line hidden
#line 24 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListSearch"));

#line default
#line hidden
#line 25 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Suppliers/ListSearch"));

#line default
#line hidden
#line 26 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Categories/ListScrollLoad"));

#line default
#line hidden
#line 27 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListScrollLoad"));

#line default
#line hidden
#line 28 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Suppliers/ListScrollLoad"));

#line default
#line hidden
#line 29 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Categories/ListInline"));

#line default
#line hidden
#line 30 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListInline"));

#line default
#line hidden
#line 31 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Suppliers/ListInline"));

#line default
#line hidden
#line 32 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Categories/ListForeach"));

#line default
#line hidden
#line 33 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListForeach"));

#line default
#line hidden
#line 34 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Suppliers/ListForeach"));

#line default
#line hidden
#line 35 "/Views/Home/Index.cshtml"
                   // The totals, grouping and master-detail partials below exist only for
                   // Products. They are split by SupplierID or CategoryID rather than repeated for
                   // each entity.
                   Write(await Html.PartialAsync("Products/ListTotals"));

#line default
#line hidden
#line 36 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListTotalsGroupedBySupplierID"));

#line default
#line hidden
#line 37 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListTotalsGroupedByCategoryID"));

#line default
#line hidden
#line 38 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListGroupedBySupplierID"));

#line default
#line hidden
#line 39 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListGroupedByCategoryID"));

#line default
#line hidden
#line 40 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListMasterDetailGridBySupplierID"));

#line default
#line hidden
#line 41 "/Views/Home/Index.cshtml"
                   Write(await Html.PartialAsync("Products/ListMasterDetailGridByCategoryID"));

#line default
#line hidden
#line 42 "/Views/Home/Index.cshtml"
                   // The sub-grid variant is only written for SupplierID. This call is the last
                   // output of the page.
                   Write(await Html.PartialAsync("Products/ListMasterDetailSubGridBySupplierID"));

#line default
#line hidden
#line 44 "/Views/Home/Index.cshtml"
                    
            }

#line default
#line hidden
        }
        #pragma warning restore 1998
        /// <summary>
        /// RazorInject marks this helper to be set by MVC when the page is activated, and the
        /// private setter keeps other code from replacing it. Every PartialAsync call above depends
        /// on it being set before ExecuteAsync runs.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
