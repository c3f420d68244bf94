using NwndEntFwk.Controllers.Base;

namespace NwndEntFwk.Controllers
{
    /// <summary>
    /// The Products screens; all actions are in ProductsControllerBase.
    /// </summary>
    public class ProductsController : ProductsControllerBase
    {
    }
}
