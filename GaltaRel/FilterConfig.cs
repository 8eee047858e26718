/*
 * Registers HandleErrorAttribute as a global MVC filter for all controller actions.
 */
using System.Web;
using System.Web.Mvc;

namespace GaltaRel
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
