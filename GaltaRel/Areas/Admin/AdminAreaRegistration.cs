using System.Web.Mvc;

namespace GaltaRel.Areas.Admin
{
    public class AdminAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "Admin";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // The bare "Admin" URL goes straight to LogOn. It is registered before the default
            // route so it matches first.
            context.MapRoute(
                "Admin_logon",
                "Admin",
                new { controller = "Account", action = "LogOn" },
                new[] { "GaltaRel.Areas.Admin.Controllers" }
            );
            // The namespace list keeps both routes to controllers inside this area.
            context.MapRoute(
                "Admin_default",
                "Admin/{controller}/{action}/{id}",
                new { controller = "Account", action = "Index", id = UrlParameter.Optional },
                new[] { "GaltaRel.Areas.Admin.Controllers" }
            );
        }
    }
}
