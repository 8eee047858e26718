using System.Web.Mvc;

namespace GaltaRel.Areas.User.Controllers
{
    public class ErrorController : Controller
    {
        /// <summary>
        /// Keeps the 404 status and stops IIS from replacing this view with its own error page.
        /// </summary>
        public ActionResult Error404()
        {
            Response.StatusCode = 404;
            Response.TrySkipIisCustomErrors = true;
            return View();
        }
    }
}
