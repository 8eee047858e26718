using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace GaltaRel.Models
{
    public class SessionClass
    {
        /// <summary>
        /// The forms ticket in the "UserCookie" cookie, or null when there is no cookie, its value is
        /// no ticket this site wrote, or the ticket has expired.
        /// </summary>
        public static FormsAuthenticationTicket UserTicket(HttpCookie cookie)
        {
            try
            {
                FormsAuthenticationTicket ticket = cookie == null ? null : FormsAuthentication.Decrypt(cookie.Value);
                return ticket != null && !ticket.Expired ? ticket : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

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
