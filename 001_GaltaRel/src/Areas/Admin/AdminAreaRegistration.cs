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
            context.MapRoute(
                "Admin_default",
                "Admin/{controller}/{action}/{id}",
                new { controller = "Account", action = "LogOn", id = UrlParameter.Optional },
                new[] { "GaltaRel.Areas.Admin.Controllers" }
            );
        }
    }
}
