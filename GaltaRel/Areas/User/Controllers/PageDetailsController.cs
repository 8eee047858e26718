using System;
using System.Web.Mvc;

namespace GaltaRel.Areas.User.Controllers
{
    /// <summary>
    /// Serves CMS pages by URL; a lookup that fails or finds nothing ends in the same 404 redirect.
    /// </summary>
    public class PageDetailsController : Controller
    {
        GaltaRel.BLL.PageDetail _PageDetails = new GaltaRel.BLL.PageDetail();

        // GET: p/{PageUrl}
        public ActionResult GetPageDetails(string PageUrl = "")
        {
            int Status = 0;
            GaltaRel.Entities.PageDetails objPageDetails = new GaltaRel.Entities.PageDetails();
            try
            {
                // Status is set through ref and stays 0 unless the lookup sets it.
                objPageDetails = _PageDetails.GetPageDetailsByUrl(PageUrl, ref Status);
            }
            catch (Exception ex)
            {
                // TempData carries the message across the one redirect to Error404.
                TempData["message"] = "<div class=\"error1 closable\">" + ex.Message + "</div>";
                return RedirectToAction("Error404", "Error");
            }
            // Status 1 with a nonzero PageDetailId is the only case that renders.
            if (Status != 1 || objPageDetails.PageDetailId == 0)
            {
                return RedirectToAction("Error404", "Error");
            }
            // The view reads the page from ViewBag; no model is passed.
            ViewBag.objPageDetails = objPageDetails;
            return View();
        }
    }
}
