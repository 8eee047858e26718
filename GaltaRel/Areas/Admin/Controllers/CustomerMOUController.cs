/*
 * Serves the admin screens for customer MOU records: a page shell, a paged and sorted list, a
 * create-or-update post with an optional file upload, and JSON endpoints to edit, delete, change
 * status and send a verification mail. Every action calls the same BLL.CustomerMOU instance, which
 * returns numeric codes that each action turns into a success or error message. Page actions pass
 * messages through TempData, while AJAX actions return JSON objects with success, messageType and
 * message fields. Each action marked [Authorize] uses the nested cookie-based filter at the end of
 * the class, not the MVC one.
 */
using GaltaRel.BLL;
using GaltaRel.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace GaltaRel.Areas.Admin.Controllers
{
    public class CustomerMOUController : Controller
    {
		/// <summary>
		/// Created with the controller, so every action in one request works through this single
		/// business-layer object.
		/// </summary>
		private BLL.CustomerMOU _CustomerMOU = new BLL.CustomerMOU();

		/// <summary>
		/// Only stores the customer id and name in ViewBag; the view loads the records itself, for
		/// example through CustomerMOUList.
		/// </summary>
		[Authorize]
		public ActionResult Index(long CustomerId = 0, string Name = "")
		{
			ViewBag.Name = Name;
			ViewBag.CustomerId = CustomerId;
			return View();
		}

		/// <summary>
		/// On a business-layer exception the list stays empty and total stays 0, so the view still
		/// renders, with the error placed in TempData.
		/// </summary>
		[Authorize]
		public ActionResult CustomerMOUList(long CustomerId = 0, string Search = "", string SortColumn = "UpdatedDate", string SortOrder = "DESC", int PageNo = 1, int Items = 25)
		{
			// The sort column is checked against the entity's properties before it reaches the
			// query, so only a real property name can appear in the ORDER BY text.
			string orderBy = BuildOrderBy(SortColumn, SortOrder);
			int total = 0;
			List<Entities.CustomerMOU> lstCustomerMOUList = new List<Entities.CustomerMOU>();

			try
			{
				lstCustomerMOUList = _CustomerMOU.GetCustomerMOUListByVariable(CustomerId, Search, orderBy, PageNo, Items, ref total);
			}
			catch(Exception ex)
			{
				TempData["messageType"] = "error";
				TempData["message"] = ex.Message;
			}

			ViewBag.total = total;
			ViewBag.pageno = PageNo;
			ViewBag.items = Items;
			ViewBag.lstCustomerMOUList = lstCustomerMOUList;
			ViewBag.sortcolumn = SortColumn;
			ViewBag.sortorder = SortOrder.ToLower();
			ViewBag.Search = Search;
			return View();
		}

		/// <summary>
		/// Finds the column case-insensitively by reflection and returns the property's declared
		/// name. For example, "updateddate" with "desc" gives "UpdatedDate DESC". An empty or
		/// unknown column gives "", and then no sort order is passed.
		/// </summary>
		private static string BuildOrderBy(string sortColumn, string sortOrder)
		{
			if (string.IsNullOrEmpty(sortColumn))
			{
				return "";
			}
			PropertyInfo property = typeof(Entities.CustomerMOU).GetProperty(sortColumn, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (property == null)
			{
				return "";
			}
			// Any value other than DESC (in any letter case), including null, falls back to ASC.
			string direction = string.Equals(sortOrder, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
			return property.Name + " " + direction;
		}
		/// <summary>
		/// Stamps both the inserted and updated user and UTC time on every post, whether the
		/// business layer creates or updates the record. The user comes from Session["UserName"],
		/// or "" when the session has no user.
		/// </summary>
		[Authorize]
		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult InsertCustomerMOU(Entities.CustomerMOU objCustomerMOU, HttpPostedFileBase file, string Name = "")
		{
			try
			{ 
				objCustomerMOU.InsertedBy = Session["UserName"] != null ? Session["UserName"].ToString() : "";
				objCustomerMOU.InsertedDate = System.DateTime.UtcNow;
				objCustomerMOU.UpdatedBy = Session["UserName"] != null ? Session["UserName"].ToString() : "";
				objCustomerMOU.UpdatedDate = System.DateTime.UtcNow;

				
				// Only the extension is passed in; "NA" marks that no file was posted. The
				// business layer may replace fileName through ref with the name to store under.
				string fileName = file == null ? "NA" : Path.GetExtension(file.FileName);
				long result = _CustomerMOU.InsertCustomerMOU(objCustomerMOU, ref fileName);
				// The file is written only after the database call, and only when a real name came
				// back. So a null file, which leaves "NA", is never touched.
				if (fileName != "" && fileName != "NA")
				{
					var uploadFolder = string.Concat(ConfigurationManager.AppSettings["uploadPath"], "\\CustomerMOU\\");
					string path = Path.Combine(uploadFolder, fileName);
					file.SaveAs(path);
				}

				// Result codes are 1 for created and 2 for updated; any other value is reported as
				// a data error.
				if (result == 1)
				{
					TempData["messageType"] = "success";
					TempData["message"] = "Successfully Created Record.";
				}
				else if (result == 2)
				{
					TempData["messageType"] = "success";
					TempData["message"] = "Successfully Updated Record.";
				}
				else
				{
					TempData["messageType"] = "error";
					TempData["message"] = "Data Error";
				}
			}
			catch (Exception ex)
			{
				TempData["messageType"] = "error";
				TempData["message"] = ex.Message;
			}

			// Redirects back to the same customer's page in every case, carrying Name along so the
			// heading survives the round trip.
			return RedirectToAction("Index", "CustomerMOU", new { CustomerId = objCustomerMOU.CustomerId, Name = Name });
		}

		/// <summary>
		/// Loads the customer and the "MOU Verify" template, fills in the placeholders, and mails
		/// the customer. A missing template or a mail error ends the call with success = false.
		/// </summary>
		[Authorize]
		[HttpPost]
		[ValidateAntiForgeryToken]
		public JsonResult CustomerVerifySendMail(long CustomerId = 0)
		{
			try
			{
				int resultCount = 0;
				Entities.Customers objCustomer = new Entities.Customers();
				BLL.Customers objCustomers = new BLL.Customers();
				objCustomer = objCustomers.GetCustomerById(CustomerId, ref resultCount);


				BLL.MailTemplates _mail = new BLL.MailTemplates();
				int total = 0;
				Entities.MailTemplates objMailTemplate = _mail.GetMailTemplateById("MOU Verify", 9, ref total);
				if (objMailTemplate == null)
				{
					return Json(new { success = false, Errormessage = "Mail template not found." });
				}

				StringBuilder mailBody = new StringBuilder(objMailTemplate.Description ?? "");
				// Both [usersiteurl] and [baseurl] take the same baseurl app setting.
				mailBody.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
					.Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
					.Replace("[CustomerName]", Common.UppercaseFirst(objCustomer.Name))
					.Replace("[Email]", objCustomer.Email)
					.Replace("[ApplicationName]", "Taltalix Robotics");

				
				string mailResult = Common.SendMailBravo(objCustomer.Email, objMailTemplate.Subject, mailBody.ToString());
				// Common.SendMailBravo signals failure through its return text, so the prefix
				// check is the only failure test here.
				if (mailResult.StartsWith(Common.MailErrorPrefix))
				{
					return Json(new { success = false, messageType = "error", message = mailResult });
				}

				// Both branches report success. Only the wording changes with whether exactly one
				// customer row was found.
				if (resultCount == 1)
				{
					return Json(new { success = true, messageType = "success", message = "Sent Mail successfully.", Id = CustomerId });
				}
				else
				{
					return Json(new { success = true, messageType = "success", message = "Updated Status successfully  .", Id = CustomerId });
				}
			}
			catch (Exception)
			{
				return Json(new { success = false, messageType = "error", message = "Failed Status the Record" });
			}
		}


		/// <summary>
		/// Returns the record as JSON when the lookup finds exactly one row. Otherwise it returns a
		/// dismissible Bootstrap alert as an HTML string for the page to insert.
		/// </summary>
		[Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditCustomerMOU(long Id)
        {
            string html = "";
            try
            {
                int resultCount = 0;

                Entities.CustomerMOU objCustomerMOU = _CustomerMOU.GetCustomerMOUListById(Id, ref resultCount);
                if (resultCount == 1)
                {
                    return Json(new { success = true, Details = objCustomerMOU });
                }
                else
                {
                    html = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + "Failed Transaction.";
                    html += "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";

                    return Json(new { success = false, Errormessage = html });
                }
            }
            catch (Exception ex)
            {
                html = "<div class=\"alert alert-danger alert-dismissible fade show\" role=\"alert\">" + ex.Message;
                html += "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"alert\" aria-label=\"Close\"></button></ div>";

                return Json(new { success = false, Errormessage = html });
            }
        }

		/// <summary>
		/// The status is written first, and the record is then read back, so the rejection mail
		/// uses the stored name, email and rejection reason. If a mail step fails after that, the
		/// response reports failure although the status update has already run.
		/// </summary>
		[Authorize]
		[HttpPost]
		[ValidateAntiForgeryToken]
		public JsonResult UpdateCustomerMOUStatus(long Id, string Status = "", long CustomerId = 0, string RejectionReason = "")
		{
			try
			{
				string UserName = Session["UserName"] != null ? Session["UserName"].ToString() : "";

				int resultCount = 0;
				long result = _CustomerMOU.UpdateCustomerMOUStatus(Id, Status, UserName,RejectionReason);
				Entities.CustomerMOU objCustomerMOU = _CustomerMOU.GetCustomerMOUListById(Id, ref resultCount);
				// The comparison is case-sensitive, so only the exact value "Reject" sends the
				// rejection mail.
				if (Status == "Reject")
				{
					BLL.MailTemplates _mail = new BLL.MailTemplates();
					int total = 0;
					Entities.MailTemplates objMailTemplate = _mail.GetMailTemplateById("MOU Rejection", 7, ref total);
					if (objMailTemplate == null)
					{
						return Json(new { success = false, Errormessage = "Mail template not found." });
					}

					StringBuilder mailBody = new StringBuilder(objMailTemplate.Description ?? "");
					mailBody.Replace("[usersiteurl]", ConfigurationManager.AppSettings["baseurl"])
						.Replace("[baseurl]", ConfigurationManager.AppSettings["baseurl"])
						.Replace("[CustomerName]", Common.UppercaseFirst(objCustomerMOU.Name))
						.Replace("[RejectReason]", Common.UppercaseFirst(objCustomerMOU.RejectionReason))
						.Replace("[Email]", objCustomerMOU.Email)
						.Replace("[ApplicationName]", "Taltalix Robotics");

					
					string mailResult = Common.SendMailBravo(objCustomerMOU.Email, objMailTemplate.Subject, mailBody.ToString());
					if (mailResult.StartsWith(Common.MailErrorPrefix))
					{
						return Json(new { success = false, messageType = "error", message = mailResult });
					}
				}

				// The response echoes CustomerId rather than the MOU Id, along with the new
				// status, so the page can refresh that customer's row.
				if (result == 1)
				{
					return Json(new { success = true, messageType = "success", message = "Updated Status successfully.", status = Status, Id = CustomerId });
				}
				else
				{
					return Json(new { success = false, messageType = "error", message = "Failed Status the Record" });
				}
			}
			catch (Exception)
			{
				return Json(new { success = false, messageType = "error", message = "Failed Status the Record" });
			}
		}

		[Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteCustomerMOU(long Id)
        {
            try
            {
                // A result of 1 means the delete succeeded; any other value, or an exception, is
                // reported as failure.
                long result = _CustomerMOU.DeleteCustomerMOU(Id);
                if (result == 1)
                {
                    return Json(new { success = true, messageType = "success", message = "Record Deleted successfully" });
                }
                else
                {
                    return Json(new { success = false, messageType = "error", message = "Failed Deleting the Record" });
                }
            }
            catch (Exception)
            {
                return Json(new { success = false, messageType = "error", message = "Failed transaction." });
            }
        }

        /// <summary>
        /// Declared inside the controller, so [Authorize] on this class's actions binds to this
        /// type, by C# name lookup, instead of System.Web.Mvc.AuthorizeAttribute. It reads the role
        /// from the UserData of the ticket in the "UserCookie" cookie.
        /// </summary>
        public class AuthorizeAttribute : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                // Check for authorization
                string userRole = null;
                var authCookie = filterContext.HttpContext.Request.Cookies["UserCookie"];
                if (authCookie != null)
                {
                    var authTicket = Models.SessionClass.UserTicket(authCookie);
                    if (authTicket != null)
                    {
                        userRole = authTicket.UserData;
                    }
                }
                // A missing cookie, an unreadable ticket or empty role data all send the user to
                // the admin login page.
                if (string.IsNullOrEmpty(userRole))
                {
                    var urlHelper = new UrlHelper(filterContext.RequestContext);
                    filterContext.Result = new RedirectResult(urlHelper.Action("LogOn", "Account", new { area = "Admin" })); // Redirect to login page
                }
                else
                {
                    // Splitting "SuperAdmin," gives "SuperAdmin" and "". Since userRole is
                    // non-empty here, only SuperAdmin passes; every other role is sent to
                    // Unauthorized.
                    string roles = "SuperAdmin,";
                    if(!roles.Split(',').Contains(userRole))
                    {
                        var urlHelper = new UrlHelper(filterContext.RequestContext);
                        filterContext.Result = new RedirectResult(urlHelper.Action("Unauthorized", "Account", new { area = "Admin" }));
                    }
                    else
                        base.OnActionExecuting(filterContext);
                }
            }
        }
    }
}
