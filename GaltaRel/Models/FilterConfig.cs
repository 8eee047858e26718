using System.Web;
using System.Web.Mvc;
       
namespace GaltaRel.Models
{
    /// <summary>
    /// Lives in GaltaRel.Models, so it does not clash with GaltaRel.FilterConfig.
    /// </summary>
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new AuthorizeAttribute());
        }
    }
}
