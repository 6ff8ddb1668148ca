/*
 * Tests four editor pages end to end. Each test seeds rows through site.Sql, loads a page as the
 * editor user and drives its drop-downs and buttons through WebPage. It then checks the returned
 * HTML, the alerts, the exported sheet's cell texts and the database rows. The helpers insert an
 * event code, work area or employee and read back its generated id by its unique name. Every test
 * therefore prefixes its data (IJV, TIV, TRV, TRE, WC, WCB) so it stays apart from the other tests
 * that share the Site fixture.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace VMT.Tests
{
    /// <summary>Inspection View, Project Trim Issues, Tree Removal and Work Notes.</summary>
    [Collection("Site")]
    public class TrimViewTests
    {
        /// <summary>
        /// One Site instance is shared by every test class in the "Site" collection, so names used
        /// in seed data must not collide with theirs.
        /// </summary>
        private readonly Site site;

        /// <summary>
        /// xUnit builds a new instance for each test, so these grants run again before every test;
        /// the editor user is the one the pages are later loaded as.
        /// </summary>
        public TrimViewTests(Site site)
        {
            this.site = site;
            site.Grant("VMT_EDIT", "Inspection View", 3);
            site.Grant("VMT_EDIT", "Project Trim Issues", 3);
            site.Grant("VMT_EDIT", "Tree Removal", 3);
        }

        [Fact]
        public void InspectionViewListsTheAssignedWorkAreasAndExportsThem()
        {
            // Both work areas hang off this one event code, so a single inspector assignment
            // covers both of them.
            int ec = EventCode("IJV-EC");
            WorkArea(ec, "IJV Area 1", 26);
            WorkArea(ec, "IJV Area 2", 26);
            site.Sql("INSERT INTO EMPLOYEE (COMPANY_ID, EMPLOYEE_NAME) VALUES (1, 'IJV Inspector')");
            // INSERT…SELECT picks up the employee's generated id by name, and business unit 1
            // matches the unit EventCode gives every event code.
            site.Sql("INSERT INTO EVENT_CODE_INSPECTOR (BUSINESS_UNIT_ID, EVENT_CODE_ID, EMPLOYEE_ID) SELECT 1, @p0, EMPLOYEE_ID FROM EMPLOYEE WHERE EMPLOYEE_NAME = 'IJV Inspector'", ec);

            WebPage page = WebPage.Get(site, "editor", "InspectionJobView.aspx").Click("Button1");
            // Assert.Matches treats the text as a regex; it checks that the inspector's name sits
            // in the cell right after the area's name.
            Assert.Matches("IJV Area 1</td><td>IJV Inspector</td>", page.Html);
            Assert.Contains("IJV Area 2", page.Html);

            List<string> sheet = page.Click("btnExportExcel").SheetTexts;
            Assert.Contains("Inspection Assigned Job View", sheet);
            Assert.Contains("IJV Area 2", sheet);
            Assert.Contains("Inspector", sheet);
            // The export carries the heading and inspector column but no Map column.
            Assert.DoesNotContain("Map", sheet);
        }

        [Fact]
        public void TrimIssuesListTheIssuesOfAForemanAndExportThem()
        {
            int wa = WorkArea(EventCode("TIV-EC"), "TIV Area", 26);
            int ann = Employee("TIV Ann"), bob = Employee("TIV Bob");
            // Ann gets one issue and Bob two, so filtering on Bob must show exactly his two and
            // hide Ann's locked gate.
            site.Sql("INSERT INTO TRIM_ISSUE (WORK_AREA_ID, EMPLOYEE_ID, LINE_ID, ISSUE_DATE, ISSUE_DESCRIPTION) VALUES (@p0, @p1, 11, '2026-03-01', 'TIV locked gate'), (@p0, @p2, 12, '2026-03-02', 'TIV wasp nest'), (@p0, @p2, 13, '2026-03-03', 'TIV no access')", wa, ann, bob);

            // The event code choice is posted back before the foreman is chosen and Go is clicked.
            WebPage page = WebPage.Get(site, "editor", "TrimIssuesView.aspx").Choose("ddlEventCode", "TIV-EC").Event("ddlEventCode");
            page = page.Choose("ddlForeman", "TIV Bob").Click("btnGo");
            Assert.Contains("TIV wasp nest", page.Html);
            Assert.Contains("TIV no access", page.Html);
            Assert.DoesNotContain("TIV locked gate", page.Html);

            List<string> sheet = page.Click("btnExportExcel").SheetTexts;
            Assert.Contains("TIV wasp nest", sheet);
            Assert.Contains("TIV-EC", sheet);
            Assert.Contains("TIV Bob", sheet);
        }

        [Fact]
        public void TreeRemovalListsTheRemovalsOfACompanyAndExportsThem()
        {
            // Two-digit year, e.g. 2026 % 100 = 26, the same form the other tests store in
            // WORK_YEAR; the old area then gets 25.
            int year = DateTime.Now.Year % 100;
            int wa = WorkArea(EventCode("TRV-EC"), "TRV Area", year);
            int old = WorkArea(EventCode("TRV-EC-OLD"), "TRV Old Area", year - 1);
            site.Sql("INSERT INTO COMPANY (COMPANY_NAME) VALUES ('TRV Alder Co'), ('TRV Birch Co')");
            // One removal per TRV company, with a location such as "TRV Birch Co yard", so each
            // company filter can be told apart.
            site.Sql("INSERT INTO TREE_REMOVAL (WORK_AREA_ID, COMPANY_ID, REMOVAL_DATE, LOCATION, TREE_SPECIES, TREE_COUNT) SELECT @p0, COMPANY_ID, '2026-04-01', CONCAT(COMPANY_NAME, ' yard'), 'Pine', 2 FROM COMPANY WHERE COMPANY_NAME LIKE 'TRV %'", wa);
            site.Sql("INSERT INTO TREE_REMOVAL (WORK_AREA_ID, COMPANY_ID, LOCATION) VALUES (@p0, 1, 'TRV old yard')", old);

            WebPage page = WebPage.Get(site, "editor", "TreeRemovalView.aspx");
            // The page opens on the current year, so the previous year's event code is not
            // offered.
            Assert.DoesNotContain("TRV-EC-OLD", page.Html);
            page = page.Choose("ddlEventCode", "TRV-EC").Event("ddlEventCode");
            Assert.Contains("TRV Alder Co yard", page.Html);
            page = page.Choose("ddlCompany", "TRV Birch Co").Event("ddlCompany");
            Assert.Contains("TRV Birch Co yard", page.Html);
            Assert.DoesNotContain("TRV Alder Co yard", page.Html);

            List<string> sheet = page.Click("btnExportExcel").SheetTexts;
            Assert.Contains("TRV Birch Co yard", sheet);
            Assert.Contains("TRV-EC", sheet);
            Assert.Contains("Species", sheet);
            Assert.DoesNotContain("Map", sheet);

            // Switching the year to the previous one brings up the old area's removal.
            page = page.Choose("ddlYear", (year - 1).ToString()).Event("ddlYear");
            Assert.Contains("TRV old yard", page.Html);
        }

        [Fact]
        public void TreeRemovalShowsNoRowsOfEarlierFiltersOnceAListComesBackEmpty()
        {
            int year = DateTime.Now.Year % 100;
            int wa = WorkArea(EventCode("TRE-EC"), "TRE Area", year);
            // Two years back, so this year's data is untouched when that year is chosen.
            int old = WorkArea(EventCode("TRE-EC-OLD"), "TRE Old Area", year - 2);
            site.Sql("INSERT INTO COMPANY (COMPANY_NAME) VALUES ('TRE Ash Co'), ('TRE Elm Co')");
            site.Sql("INSERT INTO TREE_REMOVAL (WORK_AREA_ID, COMPANY_ID, LOCATION) SELECT @p0, COMPANY_ID, CONCAT(COMPANY_NAME, ' yard') FROM COMPANY WHERE COMPANY_NAME LIKE 'TRE %'", wa);
            site.Sql("INSERT INTO TREE_REMOVAL (WORK_AREA_ID, COMPANY_ID, LOCATION) VALUES (@p0, 1, 'TRE old yard')", old);
            WebPage page = WebPage.Get(site, "editor", "TreeRemovalView.aspx").Choose("ddlEventCode", "TRE-EC").Event("ddlEventCode");
            Assert.Contains("TRE Ash Co yard", page.Html);

            // Another user deletes the old year's removals, so that year lists no event code.
            site.Sql("DELETE FROM TREE_REMOVAL WHERE WORK_AREA_ID = @p0", old);
            // The old year now has no event code. Choosing it and then a company must clear the
            // Ash row shown earlier, not keep it.
            page = page.Choose("ddlYear", (year - 2).ToString()).Event("ddlYear").Choose("ddlCompany", "TRE Elm Co").Event("ddlCompany");
            Assert.DoesNotContain("TRE Ash Co yard", page.Html);
            // With nothing listed, the export button is not rendered either.
            Assert.DoesNotContain("Export to Excel", page.Html);
        }

        [Fact]
        public void WorkNotesUpdatesDeletesAndExportsNotes()
        {
            int wa = WorkArea(EventCode("WC-EC"), "WC Area", 26);
            site.Sql("INSERT INTO WORK_COMMENT (WORK_AREA_ID, COMMENT_TEXT, COMMENT_DATE, ENTERED_BY) VALUES (@p0, 'WC gate code 12', NOW(), 'PLANNER'), (@p0, 'WC crew on site', NOW(), 'PLANNER')", wa);
            // The id is kept as the raw object Sql returns and passed back as a parameter
            // unchanged.
            object id = site.Sql("SELECT WORKCOMMENT_ID FROM WORK_COMMENT WHERE COMMENT_TEXT = 'WC gate code 12'");

            WebPage page = WebPage.Get(site, "editor", "WorkComments.aspx").Choose("ddlEventCode", "WC-EC").Event("ddlEventCode");
            Assert.Contains("WC crew on site", page.Html);
            // The delete button carries a confirm prompt, HTML-encoded with &#39; for the quote.
            Assert.Contains("this Note?&#39;)) return false;", page.Html);

            page = Press(page, "WC gate code 12", "Edit");
            page = page.Set("txt_COMMENT_TEXT", "WC gate code 34");
            // The shorter text finds the edited row whether its HTML shows the old or the new
            // note.
            page = Press(page, "WC gate code", "Update");
            Assert.Contains("update successful.", page.Alerts);
            Assert.Equal("WC gate code 34", site.Sql("SELECT COMMENT_TEXT FROM WORK_COMMENT WHERE WORKCOMMENT_ID = @p0", id));
            // The updater is stored as the upper-cased login name, "editor" becoming "EDITOR".
            Assert.Equal("EDITOR", site.Sql("SELECT LAST_UPDATED_USER_ID FROM WORK_COMMENT WHERE WORKCOMMENT_ID = @p0", id));

            List<string> sheet = page.Click("btnExportExcel").SheetTexts;
            Assert.Contains("WC gate code 34", sheet);
            Assert.Contains("WC Area", sheet);

            page = Press(page, "WC gate code 34", "Delete");
            Assert.Contains("delete successful.", page.Alerts);
            // The null result shows the row is gone from the table.
            Assert.Null(site.Sql("SELECT WORKCOMMENT_ID FROM WORK_COMMENT WHERE WORKCOMMENT_ID = @p0", id));
            // Only the chosen note is deleted; the other note stays listed.
            Assert.Contains("WC crew on site", page.Html);
        }

        [Fact]
        public void WorkNotesKeepABlankedNote()
        {
            int wa = WorkArea(EventCode("WCB-EC"), "WCB Area", 26);
            site.Sql("INSERT INTO WORK_COMMENT (WORK_AREA_ID, COMMENT_TEXT) VALUES (@p0, 'WCB keep me')", wa);

            WebPage page = Press(WebPage.Get(site, "editor", "WorkComments.aspx").Choose("ddlEventCode", "WCB-EC").Event("ddlEventCode"), "WCB keep me", "Edit");
            // A single space counts as blank, so the update gives no alert, leaves the row's text
            // box open and keeps the stored note.
            page = Press(page.Set("txt_COMMENT_TEXT", " "), "WCB keep me", "Update");
            Assert.Empty(page.Alerts);
            Assert.Contains("txt_COMMENT_TEXT", page.Html);
            Assert.Equal("WCB keep me", site.Sql("SELECT COMMENT_TEXT FROM WORK_COMMENT WHERE WORK_AREA_ID = @p0", wa));
        }

        /// <summary>
        /// The read-back looks up by code, so each code must be unique to return this row's id.
        /// </summary>
        private int EventCode(string code)
        {
            site.Sql("INSERT INTO EVENT_CODE (EVENT_CODE, BUSINESS_UNIT_ID, PROGRAM) VALUES (@p0, 1, 'T')", code);
            return Convert.ToInt32(site.Sql("SELECT EVENT_CODE_ID FROM EVENT_CODE WHERE EVENT_CODE = @p0", code));
        }

        private int WorkArea(int eventCode, string name, int year)
        {
            // Every work area is given company 1 and the passed two-digit year.
            site.Sql("INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID, COMPANY_ID, WORK_YEAR) VALUES (@p0, @p1, 1, @p2)", name, eventCode, year);
            return Convert.ToInt32(site.Sql("SELECT WORK_AREA_ID FROM WORK_AREA WHERE WORK_AREA_DESC = @p0", name));
        }

        private int Employee(string name)
        {
            site.Sql("INSERT INTO EMPLOYEE (COMPANY_ID, EMPLOYEE_NAME) VALUES (1, @p0)", name);
            return Convert.ToInt32(site.Sql("SELECT EMPLOYEE_ID FROM EMPLOYEE WHERE EMPLOYEE_NAME = @p0", name));
        }

        // Clicks the image button (Edit, Update, Delete) of the grid row that shows the text.
        private static WebPage Press(WebPage page, string rowText, string button)
        {
            // IndexOf finds the first occurrence of the text, and LastIndexOf searches back from
            // there to the "<tr" that opens its row. The substring runs from that row to the end
            // of the page.
            string row = page.Html.Substring(page.Html.LastIndexOf("<tr", page.Html.IndexOf(rowText)));
            // Takes the name of the first image input from that row onward whose alt equals the
            // button word, and posts it back as the event.
            return page.Event(Regex.Match(row, "<input type=\"image\" name=\"([^\"]+)\"[^>]*alt=\"" + button + "\"").Groups[1].Value);
        }
    }
}
