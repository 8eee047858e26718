/*
 * Checks the business-layer settings, layout and landing loaders and enquiry calls, which answer
 * through ref arguments and an integer code. The code is 1 for read or inserted, 2 for updated and
 * 0 for no row found or touched. The settings update writes back the values it just read, so the
 * single settings row ends unchanged. Enquiry tests tag their rows with a Guid and delete them
 * afterwards. Loader tests pass in fresh lists and objects for the call to fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GaltaRel.Entities;
using Xunit;

namespace GaltaRel.Tests
{
    /// <summary>
    /// Site settings, landing-page loaders and enquiries through GaltaRel.BLL.AppInfo and
    /// GaltaRel.BLL.Enquiries, as the controllers call them, against the dev database seeded by
    /// GaltaRel.sql (one AppInfo row, the five investor landing sections, about-us and
    /// privacy-policy pages, a few menu items).
    /// </summary>
    public class AppInfoTests
    {
        [Fact]
        public void Settings_AreReadWhole_ByEmailAndByChapter()
        {
            var bll = new BLL.AppInfo();
            int status = 0;
            // The row is returned, and status is set to 1 through ref when found.
            Entities.AppInfo info = bll.GetAppInfoDetails(ref status);
            Assert.Equal(1, status);
            Assert.True(info.AppInfoId > 0);
            Assert.Equal("GaltaRel", info.SiteName);
            Assert.Equal("local-brevo-key", info.BrevoKey);
            Assert.Equal("noreply@galtarel.example", info.SenderEmail);
            Assert.Equal("No", info.ShowCapcha);
            Assert.Equal(10, info.PageItems);
            // UpdatedTime must be filled from the row rather than left at its default.
            Assert.NotEqual(default(DateTime), info.UpdatedTime);

            string email = null;
            // Returns 1 and fills the email through ref, matching CompanyEmail of the full read.
            Assert.Equal(1, bll.GetAppInfoEmail(ref email));
            Assert.Equal(info.CompanyEmail, email);

            int chapterStatus = 0;
            Entities.AppInfo chapter = bll.GetAppInfoDetailsByChapterId(info.ChapterId, ref chapterStatus);
            Assert.Equal(1, chapterStatus);
            Assert.Equal(info.AppInfoId, chapter.AppInfoId);
            Assert.Equal(info.PresidentEmail, chapter.PresidentEmail);
            Assert.Equal(info.ChapterId, chapter.ChapterId);

            // A chapter id of -1 matches nothing: status becomes 0 and an empty entity with
            // AppInfoId 0 comes back, not null.
            chapter = bll.GetAppInfoDetailsByChapterId(-1, ref chapterStatus);
            Assert.Equal(0, chapterStatus);
            Assert.Equal(0, chapter.AppInfoId);
        }

        [Fact]
        public void InvestorLandingPage_LoadsFiveSectionsAndSettings()
        {
            // Five fresh objects fill the five ref section slots in order.
            var sections = Enumerable.Range(0, 5).Select(i => new PageDetails()).ToArray();
            var info = new Entities.AppInfo();
            int status = 0;
            new BLL.AppInfo().InvestorsFEFinalGetListInitialLoad(ref sections[0], ref sections[1],
                ref sections[2], ref sections[3], ref sections[4], ref info, ref status);

            Assert.Equal(1, status);
            // The headings must come back in this order, so each ref slot maps to one fixed
            // section.
            Assert.Equal(new[] { "Scaling with Confidence", "For Investors", "Join Our Journey",
                                 "What Can Be Built", "Taltalix Robotics" },
                         sections.Select(s => s.Heading));
            Assert.All(sections, s => Assert.False(string.IsNullOrEmpty(s.Description)));
            // Five distinct positive ids show that no section was left unfilled or filled twice
            // from the same row.
            Assert.Equal(5, sections.Select(s => s.PageDetailId).Where(id => id > 0).Distinct().Count());
            Assert.Equal("GaltaRel", info.SiteName);
            Assert.False(string.IsNullOrEmpty(info.BaseUrl));
            Assert.False(string.IsNullOrEmpty(info.PresidentPhone));
        }

        [Fact]
        public void Layouts_LoadSettingsMenusFooterAndQuickLinks()
        {
            var bll = new BLL.AppInfo();
            var info = new Entities.AppInfo();
            List<MenuItems> m1 = new List<MenuItems>(), m2 = new List<MenuItems>(), m3 = new List<MenuItems>(),
                m4 = new List<MenuItems>(), footer = new List<MenuItems>(), quick = new List<MenuItems>();
            int status = 0;
            // The call fills the lists passed in and also attaches them to the returned
            // PageDetails. Assert.Same below checks these are the same instances.
            PageDetails layout = bll.FEGetListMainLayout(ref info, ref m1, ref m2, ref m3, ref m4, ref footer, ref quick, ref status);

            Assert.Equal(1, status);
            Assert.Equal("GaltaRel", info.SiteName);
            // About Us must appear exactly once in the top menu, as an active level-1 page entry.
            MenuItems about = m1.Single(m => m.DisplayName == "About Us");
            Assert.Equal("about-us", about.PageUrl);
            Assert.Equal("About Us", about.Heading);
            Assert.True(about.ParentActive);
            Assert.Equal(1, about.PageLevel);
            // A menu entry may point to an action URL instead of a page.
            Assert.Contains(m1, m => m.OtherUrl == "/User/Home/ContactUsNew");
            // The footer holds exactly these two pages, in this order.
            Assert.Equal(new[] { "about-us", "privacy-policy" }, footer.Select(f => f.PageUrl));
            Assert.NotEmpty(quick);
            Assert.Same(m1, layout.lstMenuItems);
            Assert.Same(footer, layout.FooterMenuItems);
            Assert.Same(quick, layout.lstQuickLinkItems);

            // The seven-table loader fills the same lists and settings.
            PageDetails s1 = new PageDetails(), s2 = new PageDetails(), s3 = new PageDetails();
            var info2 = new Entities.AppInfo();
            List<MenuItems> n1 = new List<MenuItems>(), n2 = new List<MenuItems>(), n3 = new List<MenuItems>(),
                n4 = new List<MenuItems>(), footer2 = new List<MenuItems>(), quick2 = new List<MenuItems>();
            status = 0;
            bll.FEFinalGetListInitialLoad(ref s1, ref s2, ref s3, ref n1, ref n2, ref n3, ref n4, ref footer2, ref info2, ref quick2, ref status);
            Assert.Equal(1, status);
            Assert.Equal(info.AppInfoId, info2.AppInfoId);
            // Both loaders must give the same menu, footer and quick-link items by id and in the
            // same order.
            Assert.Equal(m1.Select(m => m.MenuItemId), n1.Select(m => m.MenuItemId));
            Assert.Equal(footer.Select(m => m.MenuItemId), footer2.Select(m => m.MenuItemId));
            Assert.Equal(quick.Select(m => m.MenuItemId), quick2.Select(m => m.MenuItemId));
        }

        [Fact]
        public void UpdateSettings_UpdatesById_KeepsLogosUnlessGiven_RejectsUnknownId()
        {
            var bll = new BLL.AppInfo();
            int status = 0;
            Entities.AppInfo before = bll.GetAppInfoDetails(ref status);

            // Write the current values back; empty logo names keep the stored files and hand them back.
            string layout = "", favicon = null, login = "";
            // An update answers 2. The empty or null logo names come back filled with the stored
            // file names.
            Assert.Equal(2, bll.UpdateAppInfoDetails(before, ref layout, ref favicon, ref login));
            Assert.False(string.IsNullOrEmpty(layout));
            Assert.False(string.IsNullOrEmpty(favicon));
            Assert.False(string.IsNullOrEmpty(login));
            string layout2 = "", favicon2 = "", login2 = "";
            // A second write with empty names hands back the same names, so no logo changed.
            bll.UpdateAppInfoDetails(before, ref layout2, ref favicon2, ref login2);
            Assert.Equal(new[] { layout, favicon, login }, new[] { layout2, favicon2, login2 });

            Entities.AppInfo after = bll.GetAppInfoDetails(ref status);
            // Every property except UpdatedTime, which the update itself changes, must match the
            // values read before.
            foreach (var p in typeof(Entities.AppInfo).GetProperties().Where(p => p.Name != "UpdatedTime"))
                Assert.Equal(p.GetValue(before), p.GetValue(after));

            var unknown = new Entities.AppInfo { AppInfoId = -1, SiteName = "x" };
            string l = "", f = "", g = "";
            // An id of -1 matches no row, so the update answers 0.
            Assert.Equal(0, bll.UpdateAppInfoDetails(unknown, ref l, ref f, ref g));
        }

        [Fact]
        public void Enquiry_InsertUpdateReadToggleDelete()
        {
            var bll = new BLL.Enquiries();
            string tag = Guid.NewGuid().ToString("N");
            var enquiry = new Entities.Enquiries
            {
                Name = "Ann " + tag, Email = tag + "@example.com", Subject = "Subject " + tag,
                Description = "Question " + tag, PhoneNo = "555-0100", Field1 = "f1"
            };

            long id = 0;
            // An insert answers 1 and sets the new id through ref.
            Assert.Equal(1, bll.InsertEnquiries(enquiry, ref id));
            Assert.True(id > 0);

            int status = 0;
            Entities.Enquiries read = bll.GetEnquirysById(id, ref status);
            Assert.Equal(1, status);
            Assert.Equal(id, read.EnquiryId);
            Assert.Equal(enquiry.Name, read.Name);
            Assert.Equal(enquiry.Email, read.Email);
            Assert.Equal(enquiry.Subject, read.Subject);
            Assert.Equal(enquiry.Description, read.Description);
            Assert.Equal("555-0100", read.PhoneNo);
            Assert.Equal("f1", read.Field1);
            // Field2 was not given, so it reads back null.
            Assert.Null(read.Field2);
            // A new enquiry starts active.
            Assert.True(read.IsActive);
            // The check allows any offset under a day between the stored time and the test
            // machine's clock.
            Assert.True(Math.Abs((read.InsertedTime - DateTime.Now).TotalHours) < 24);

            // With an id the same call updates (2); an unknown id answers 0. The id comes from the
            // ref argument, not from the entity (a bound form field cannot pick a row to overwrite).
            enquiry.Subject = "Changed " + tag;
            long sameId = id;
            Assert.Equal(2, bll.InsertEnquiries(enquiry, ref sameId));
            Assert.Equal(id, sameId);
            Assert.Equal("Changed " + tag, bll.GetEnquirysById(id, ref status).Subject);
            long unknown = long.MaxValue;
            Assert.Equal(0, bll.InsertEnquiries(enquiry, ref unknown));
            // The entity now carries the existing id, but the ref id is 0, so a new row is
            // inserted (1). This shows the entity's id is ignored; the extra row is deleted at
            // once.
            enquiry.EnquiryId = id;
            long fresh = 0;
            Assert.Equal(1, bll.InsertEnquiries(enquiry, ref fresh));
            Assert.NotEqual(id, fresh);
            bll.DeleteEnquiry(fresh);

            status = 0;
            Assert.Contains(bll.GetEnquiriesList(ref status), e => e.EnquiryId == id && e.Subject == "Changed " + tag);
            Assert.Equal(1, status);

            // Answers 1, and the enquiry reads back inactive.
            Assert.Equal(1, bll.UpdateEnquiriesStatus(id));
            Assert.False(bll.GetEnquirysById(id, ref status).IsActive);

            // The first delete answers 1 and the repeat 0. A status change on the deleted id also
            // answers 0.
            Assert.Equal(1, bll.DeleteEnquiry(id));
            Assert.Equal(0, bll.DeleteEnquiry(id));
            Assert.Equal(0, bll.UpdateEnquiriesStatus(id));
            // A missing id gives status 0 and an entity with EnquiryId 0 rather than null.
            Assert.Equal(0, bll.GetEnquirysById(id, ref status).EnquiryId);
            Assert.Equal(0, status);
        }

        [Fact]
        public void EnquiryList_SearchesSortsPagesAndFiltersByDate()
        {
            var bll = new BLL.Enquiries();
            string tag = Guid.NewGuid().ToString("N");
            long idA = 0, idB = 0, idC = 0;
            bll.InsertEnquiries(new Entities.Enquiries { Name = "A " + tag, Email = "a" + tag + "@x.com", Subject = "s" }, ref idA);
            bll.InsertEnquiries(new Entities.Enquiries { Name = "B " + tag, Email = "b" + tag + "@x.com", Subject = "s" }, ref idB);
            bll.InsertEnquiries(new Entities.Enquiries { Name = "C " + tag, Email = "c" + tag + "@x.com", Subject = "s" }, ref idC);
            // The finally block removes the three rows even when an assertion fails.
            try
            {
                int total = 0;
                // Page 1 of size 2, sorted Name DESC, gives C then B out of 3 matches. RId numbers
                // rows across the whole result: 1 and 2 here, and 3 for A on page 2.
                List<Entities.Enquiries> page = bll.GetEnquiriesListByVariable(0, "", "", tag, "Name DESC", 1, 2, ref total);
                Assert.Equal(3, total);
                Assert.Equal(new[] { idC, idB }, page.Select(e => e.EnquiryId));
                Assert.Equal(new long[] { 1, 2 }, page.Select(e => e.RId));
                Assert.All(page, e => Assert.Null(e.ChapterName));

                // Null dates act like empty ones and apply no date filter.
                page = bll.GetEnquiriesListByVariable(0, null, null, tag, "Name DESC", 2, 2, ref total);
                Assert.Equal(idA, page.Single().EnquiryId);
                Assert.Equal(3, page.Single().RId);

                // The search "b" + tag matches only B's email, since B's name has a space before
                // the tag.
                page = bll.GetEnquiriesListByVariable(0, "", "", "b" + tag, "Name ASC", 1, 10, ref total);
                Assert.Equal(1, total);
                Assert.Equal(idB, page.Single().EnquiryId);

                // Unknown sort text falls back to newest first and is never pasted into SQL.
                page = bll.GetEnquiriesListByVariable(0, "", "", tag, "Name; DROP TABLE Enquiries", 1, 10, ref total);
                Assert.Equal(new[] { idC, idB, idA }, page.Select(e => e.EnquiryId));

                // Date range on InsertedTime, both days inclusive, "yyyy-MM-dd" or "dd/MM/yyyy".
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                string tomorrow = DateTime.Now.AddDays(1).ToString("dd/MM/yyyy");
                string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                // Today to today, both days inclusive, covers the three rows inserted now.
                bll.GetEnquiriesListByVariable(0, today, today, tag, "", 1, 10, ref total);
                Assert.Equal(3, total);
                bll.GetEnquiriesListByVariable(0, tomorrow, "", tag, "", 1, 10, ref total);
                Assert.Equal(0, total);
                bll.GetEnquiriesListByVariable(0, "", yesterday, tag, "", 1, 10, ref total);
                Assert.Equal(0, total);
            }
            finally
            {
                bll.DeleteEnquiry(idA);
                bll.DeleteEnquiry(idB);
                bll.DeleteEnquiry(idC);
            }
        }
    }
}
