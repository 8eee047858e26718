using System;
using System.Data;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Wraps the content page data layer and maps its row to an entity.
    /// </summary>
    // Singular name: HomeController imports GaltaRel.BLL, GaltaRel.DAL and GaltaRel.Entities and
    // uses Entities.PageDetails unqualified, so a PageDetails class here would make that ambiguous.
    public class PageDetail
    {
        GaltaRel.DAL.PageDetail _PageDetails = new GaltaRel.DAL.PageDetail();

        /// <summary>
        /// The page whose URL is PageUrl; a blank entity (PageDetailId 0) when there is none.
        /// </summary>
        public GaltaRel.Entities.PageDetails GetPageDetailsByUrl(string PageUrl, ref int status)
        {
            DataTable dtPageDetails = _PageDetails.GetPageDetailsByUrl(PageUrl, ref status);
            var objPageDetails = new GaltaRel.Entities.PageDetails();
            if (dtPageDetails.Rows.Count == 1)
            {
                objPageDetails.PageDetailId = (dtPageDetails.Rows[0]["PageDetailId"] != DBNull.Value ? Convert.ToInt64(dtPageDetails.Rows[0]["PageDetailId"].ToString()) : 0);
                objPageDetails.Heading = (dtPageDetails.Rows[0]["Heading"] != DBNull.Value ? Convert.ToString(dtPageDetails.Rows[0]["Heading"]) : null);
                objPageDetails.Description = (dtPageDetails.Rows[0]["Description"] != DBNull.Value ? Convert.ToString(dtPageDetails.Rows[0]["Description"]) : null);
            }
            return objPageDetails;
        }
    }
}
