/*
 * Drives the spray pages as the "editor" and "viewer" users against the shared Site, seeding rows
 * directly with SQL. Each test then checks work-area statuses, bid rows, alerts, page HTML and
 * exported sheet text. Every name gets this instance's six-character tag, so tests sharing one
 * database only match their own rows. The helpers must run in order: Unit, then Event, then Area
 * or Bid. Each one looks up by name the rows the earlier one inserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

namespace VMT.Tests
{
    /// <summary>
    /// The spray pages that follow an inspection: re-treatment (Retreatment, SprOpenforContRetreat,
    /// SprayRetreatment), the status view (SprayWorkAreaView) and the bids (Spray_CloseBid). Each
    /// test works in a business unit of its own.
    /// </summary>
    [Collection("Site")]
    public class SprayRetreatmentTests
    {
        private readonly Site site;
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        /// <summary>
        /// Two-digit year, e.g. 2025 → 25, stored as WORK_YEAR and BID_YEAR.
        /// </summary>
        private readonly int year = DateTime.Now.Year % 100;

        public SprayRetreatmentTests(Site site)
        {
            this.site = site;
            // Runs before every test. VMT_EDIT gets level 3 on four pages; VMT_VIEW gets level 1
            // on re-treatment only.
            foreach (string title in new[] { "Open for Re-treatment", "Spray Retreatment Contractor Open", "Spray Re-treatment Inspection", "Project/Event Spray Status" })
            {
                site.Grant("VMT_EDIT", title, 3);
            }
            site.Grant("VMT_VIEW", "Open for Re-treatment", 1);
        }

        [Fact]
        public void RetreatmentOpensInspectedWorkAndExportsIt()
        {
            string bu = Unit();
            object ec = Event(bu, "RT1"), other = Event(bu, "RT2");
            // a (company A) and b (company B) are at 8 in RT1. open is company A at 6 in RT1. c is
            // company A at 8 in RT2. Ticking the A row should move only a, giving 9, 8, 6, 8.
            object a = Area(ec, "A", 8), b = Area(ec, "B", 8), open = Area(ec, "A", 6), c = Area(other, "A", 8);

            WebPage page = Open("editor", "Retreatment.aspx", bu).Choose("ddlEventCode", "RT1" + tag).Event("ddlEventCode");
            // Ticks the checkbox in the grid row showing company A, then saves.
            page = page.Set(page.InRow("gdvOpenRetreatment", "A" + tag, "cbSelect"), "on").Click("btnSave");

            Assert.Contains("Update successful", page.Alerts);
            Assert.Equal(new[] { 9, 8, 6, 8 }, Statuses(a, b, open, c));
            Assert.Contains("RT1" + tag, page.Click("btnExportExcel").SheetTexts);

            WebPage viewer = Open("viewer", "Retreatment.aspx", bu);
            Assert.Contains("RT1" + tag, viewer.Html);
            // The viewer sees the event but gets no save button.
            Assert.DoesNotContain("btnSave", viewer.Html);
        }

        [Fact]
        public void ContractorOpenMovesTheTickedCompanyAndLocksWorkOnAnOpenBid()
        {
            string bu = Unit();
            object ec = Event(bu, "OC1"), bid = Event(bu, "OC2");
            // Both areas start at 9. Ticking company B moves b to 10 and leaves a at 9.
            object a = Area(ec, "A", 9), b = Area(ec, "B", 9);
            // OC2's only work area sits on the bid "Lock". After choosing OC2, its checkbox must
            // render disabled.
            Area(bid, "A", 9);
            Bid(bu, "Lock", bid);

            WebPage page = Open("editor", "SprOpenforContRetreat.aspx", bu).Choose("ddlEventCode", "OC1" + tag).Event("ddlEventCode");
            page = page.Set(page.InRow("gdvOpenContretreat", "B" + tag, "cbSelect"), "on").Click("btnSave");

            Assert.Contains("Update successful", page.Alerts);
            Assert.Equal(new[] { 9, 10 }, Statuses(a, b));
            Assert.Contains("Re-treatment Open for Contractor", page.Click("btnExportExcel").SheetTexts);
            page = page.Choose("ddlEventCode", "OC2" + tag).Event("ddlEventCode");
            Assert.Matches("cbSelect[^>]*disabled", page.Html);
        }

        [Fact]
        public void ReTreatmentInspectionOpensAndClosesOnlyWhenPunchesAreResolved()
        {
            string bu = Unit();
            object ec = Event(bu, "RI1");
            object a = Area(ec, "A", 10), b = Area(ec, "B", 10);
            // An unresolved punch on the event. The new PUNCH_ID is kept so it can be resolved
            // later.
            object punch = site.Sql("INSERT INTO SPRAY_PUNCH (EVENT_CODE_ID, PUNCH_DESCRIPTION) VALUES (@p0, 'Missed strip'); SELECT LAST_INSERT_ID()", ec);

            WebPage page = Open("editor", "SprayRetreatment.aspx", bu).Choose("ddlEventCode", "RI1" + tag).Event("ddlEventCode");
            Assert.Contains("RE-TREAT INSP OPEN", page.Html);
            page = page.Set(page.InRow("gdvOpenContractor", "A" + tag, "cbSelect"), "on").Click("btnSave");
            Assert.Contains("Update successful", page.Alerts);
            // The ticked A row goes from 10 to 11; b, not ticked, stays at 10.
            Assert.Equal(new[] { 11, 10 }, Statuses(a, b));

            // Switches the Inspection radio group to close, then picks the unit and event again.
            // In close mode the grid row is found by event code, not company.
            page = page.Set("Inspection", "rbt_close").Event("rbt_close").Choose("ddlBUnit", bu).Event("ddlBUnit").Choose("ddlEventCode", "RI1" + tag).Event("ddlEventCode");
            page = page.Set(page.InRow("gdvOpenContractor", "RI1" + tag, "cbSelect"), "on").Click("btnSave");
            // Closing is refused while the punch is open, so a stays at 11.
            Assert.Contains("Spray punches not yet resolved for Event RI1" + tag + ". Please close them before closing inspection.", page.Alerts);
            Assert.Equal(new[] { 11 }, Statuses(a));

            // With the punch resolved, the same close goes through and a moves from 11 to 12.
            site.Sql("UPDATE SPRAY_PUNCH SET RESOLVED = 'Y' WHERE PUNCH_ID = @p0", punch);
            page = page.Set(page.InRow("gdvOpenContractor", "RI1" + tag, "cbSelect"), "on").Click("btnSave");
            Assert.Contains("Update successful", page.Alerts);
            Assert.Equal(new[] { 12 }, Statuses(a));
            Assert.Contains("Re-treatment Inspection Closed", page.Click("btnExportExcel").SheetTexts);
        }

        [Fact]
        public void StatusViewListsWorkAreasByStatusAndEventCode()
        {
            string bu = Unit();
            object ec = Event(bu, "SV1"), other = Event(bu, "SV2");
            // Per the assertions below, status 8 lists under "Inspection Closed" and status 10
            // doesn't. WA3 only shows once SV2 is chosen.
            Area(ec, "A", 8, "WA1");
            Area(ec, "B", 10, "WA2");
            Area(other, "A", 8, "WA3");

            WebPage page = Open("editor", "SprayWorkAreaView.aspx", bu).Choose("ddlBidStatus", "Inspection Closed").Event("ddlBidStatus");
            Assert.Contains("WA1" + tag, page.Html);
            Assert.DoesNotContain("WA2" + tag, page.Html);
            page = page.Choose("ddlEventCode", "SV2" + tag).Event("ddlEventCode");
            Assert.Contains("WA3" + tag, page.Html);
            Assert.DoesNotContain("WA1" + tag, page.Html);

            List<string> sheet = page.Click("btnExportExcel").SheetTexts;
            Assert.Contains("WA3" + tag, sheet);
            Assert.Contains("Inspection Closed", sheet);
            Assert.Contains(bu, sheet);
        }

        [Fact]
        public void BidsCloseAndDeleteForEditorsOnly()
        {
            string bu = Unit();
            object e1 = Event(bu, "B1"), e2 = Event(bu, "B2");
            // "Close" and "Lines" each get lines for both events; "Whole" gets one line.
            object closing = Bid(bu, "Close", e1, e2), lines = Bid(bu, "Lines", e1, e2), whole = Bid(bu, "Whole", e1);

            WebPage viewer = Open("viewer", "Spray_CloseBid.aspx", bu);
            Assert.Contains("B1" + tag, viewer.Html);
            Assert.DoesNotContain("lkBtnDelete", viewer.Html);
            Assert.DoesNotContain("btnCloseBid", viewer.Html);

            WebPage page = Open("editor", "Spray_CloseBid.aspx", bu).Choose("ddlBidDesc", "Close" + tag).Event("ddlBidDesc").Click("btnCloseBid");
            Assert.Contains("Bid closed successfully", page.Alerts);
            // CONCAT joins the header status with the GROUP_CONCAT of its two line statuses.
            // "3,3,3" means the header and both lines all became 3.
            Assert.Equal("3,3,3", site.Sql("SELECT CONCAT(h.WORK_STATUS_ID, ',', GROUP_CONCAT(l.WORK_STATUS_ID)) FROM SPRAY_BID_HEADER h JOIN SPRAY_BID_LINE l ON l.BID_ID = h.BID_ID WHERE h.BID_ID = @p0 GROUP BY h.WORK_STATUS_ID", closing));

            page = Open("editor", "Spray_CloseBid.aspx", bu).Choose("ddlBidDesc", "Lines" + tag).Event("ddlBidDesc");
            List<string> sheet = page.Click("btnExportExcel").SheetTexts;
            Assert.Contains("Lines" + tag, sheet);
            Assert.Contains("B2" + tag, sheet);
            // Deleting the B2 line of "Lines" leaves one line. COUNT(*) comes back as a long,
            // hence 1L.
            page = page.Event(page.InRow("gdvBidClose", "B2" + tag, "lkBtnDelete"));
            Assert.Contains("Bid detail deleted successfully", page.Alerts);
            Assert.Equal(1L, site.Sql("SELECT COUNT(*) FROM SPRAY_BID_LINE WHERE BID_ID = @p0", lines));

            page = page.Choose("ddlBidDesc", "Whole" + tag).Event("ddlBidDesc").Click("btnDeleteBid");
            Assert.Contains("Bid details deleted successfully", page.Alerts);
            // The header row is gone, so the query returns no row and Sql gives null.
            Assert.Null(site.Sql("SELECT BID_ID FROM SPRAY_BID_HEADER WHERE BID_ID = @p0", whole));
        }

        // The page opened in this test's business unit.
        private WebPage Open(string user, string path, string bu)
        {
            WebPage page = WebPage.Get(site, user, path);
            Assert.Equal(HttpStatusCode.OK, page.Status);
            // Every page is first narrowed to the test's own business unit by choosing it and
            // posting the change.
            return page.Choose("ddlBUnit", bu).Event("ddlBUnit");
        }

        private string Unit()
        {
            string name = "Spray BU " + tag;
            site.Sql("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES (@p0)", name);
            // Companies A and B carry the tag, which is how Area and Bid find them by name.
            site.Sql("INSERT INTO COMPANY (COMPANY_NAME) VALUES (@p0), (@p1)", "A" + tag, "B" + tag);
            return name;
        }

        private object Event(string bu, string code)
        {
            // The unit's id is looked up by name; the program is always 'S'. Returns the new
            // EVENT_CODE_ID.
            return site.Sql("INSERT INTO EVENT_CODE (EVENT_CODE, EVENT_CODE_DESCRIPTION, BUSINESS_UNIT_ID, PROGRAM) SELECT @p0, 'Spray', BUSINESS_UNIT_ID, 'S' FROM BUSINESS_UNIT WHERE BUSINESS_UNIT_NAME = @p1; SELECT LAST_INSERT_ID()", code + tag, bu);
        }

        private object Area(object ec, string company, int status, string name = "WA")
        {
            // The company is found by its tagged name. The returned WORK_AREA_ID feeds Statuses.
            return site.Sql("INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID, COMPANY_ID, WORK_STATUS_ID, WORK_YEAR) SELECT @p0, @p1, COMPANY_ID, @p2, @p3 FROM COMPANY WHERE COMPANY_NAME = @p4; SELECT LAST_INSERT_ID()", name + tag, ec, status, year, company + tag);
        }

        private object Bid(string bu, string name, params object[] events)
        {
            object id = site.Sql("INSERT INTO SPRAY_BID_HEADER (BID_DESCRIPTION, BUSINESS_UNIT_ID, BID_YEAR) SELECT @p0, BUSINESS_UNIT_ID, @p1 FROM BUSINESS_UNIT WHERE BUSINESS_UNIT_NAME = @p2; SELECT LAST_INSERT_ID()", name + tag, year, bu);
            foreach (object ec in events)
            {
                // Every bid line is for company A at an amount of 100, one per event passed in.
                site.Sql("INSERT INTO SPRAY_BID_LINE (BID_ID, EVENT_CODE_ID, COMPANY_ID, BID_AMOUNT) SELECT @p0, @p1, COMPANY_ID, 100 FROM COMPANY WHERE COMPANY_NAME = @p2", id, ec, "A" + tag);
            }
            return id;
        }

        private int[] Statuses(params object[] areas)
        {
            // One query per area, in the order given, so the result lines up with the arguments.
            // Convert.ToInt32 accepts whatever integer type the driver returns.
            return areas.Select(a => Convert.ToInt32(site.Sql("SELECT WORK_STATUS_ID FROM WORK_AREA WHERE WORK_AREA_ID = @p0", a))).ToArray();
        }

    }
}
