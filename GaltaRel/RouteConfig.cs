using System.Web.Mvc;
using System.Web.Routing;

namespace GaltaRel
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Requests for .axd handlers are left out of MVC routing.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // The landing page is the User area's Home/Index.
            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional },
                new[] { "GaltaRel.Areas.User.Controllers" }
            ).DataTokens["area"] = "User";
        }
    }
}
