/*
 * Returns the default view for the Index action, the site's home page.
 */
using Microsoft.AspNetCore.Mvc;

namespace NwndEntFwk.Controllers
{
    public class HomeController : Controller
    {
        public IActionResult Index()
        {
            return View();
        }
    }
}
