using System.Web.Mvc;

namespace GaltaRel.Models
{
    public class SessionClass
    {
        /// <summary>
        /// Sends a request whose session has lost the signed-in user back to the admin sign-in
        /// page, which then says the session expired.
        /// </summary>
        public class SessionExpireFilter : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                if (filterContext.HttpContext.Session["userid"] == null)
                {
                    UrlHelper url = new UrlHelper(filterContext.RequestContext);
                    filterContext.Result = new RedirectResult(url.Action("LogOn", "Account", new { area = "Admin", str = "session" }));
                }
                base.OnActionExecuting(filterContext);
            }
        }
    }
}
