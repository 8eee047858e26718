using GaltaRel.DAL;
using GaltaRel.Entities;
using System;
using System.Data;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Wraps the mail template data layer: the site fetches a template, fills its [Placeholders]
    /// and sends it with Common.SendMailBravo.
    /// </summary>
    public class MailTemplates
    {
        GaltaRel.DAL.MailTemplates _MailTemplates = new GaltaRel.DAL.MailTemplates();

        #region "Select"
        /// <summary>
        /// The template named Name (an Id above 0 picks among rows of that name; 0 means any);
        /// null when there is none, so callers can stop before sending. status is 1 when found,
        /// else 0.
        /// </summary>
        public GaltaRel.Entities.MailTemplates GetMailTemplateById(string Name, long Id, ref int status)
        {
            DataTable dtMailTemplates = _MailTemplates.GetMailTemplateById(Name, Id, ref status);
            if (dtMailTemplates == null || dtMailTemplates.Rows.Count == 0)
            {
                return null;
            }
            DataRow dr = dtMailTemplates.Rows[0];
            var objMailTemplates = new GaltaRel.Entities.MailTemplates();
            objMailTemplates.Subject = dr["Subject"] != DBNull.Value ? dr["Subject"].ToString() : null;
            objMailTemplates.Description = dr["Description"] != DBNull.Value ? dr["Description"].ToString() : null;
            return objMailTemplates;
        }
        #endregion
    }
}
