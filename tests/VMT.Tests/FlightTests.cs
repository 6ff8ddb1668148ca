/*
 * Tests the flight pages and the flight project status page through the shared Site fixture; each
 * class grants VMT_EDIT level 3 on one page title before every test. FlightRows seeds what those
 * pages read: a flight type, inspectors added as employees of company 1 and linked to it through
 * FLIGHT_TYPE_INSPECTOR, and records in the current two-digit year. Each test chooses list items,
 * raises postbacks and clicks buttons, then compares alerts and HTML with rows read back by SQL.
 * Nothing here removes seeded rows, so every test uses names of its own, prefixed per class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace VMT.Tests
{
    /// <summary>Rows the flight pages need: a flight type flown by the named inspectors.</summary>
    internal static class FlightRows
    {
        /// <summary>
        /// The current year modulo 100, with no leading zero: a year ending in 07 gives "7", so
        /// record names take the form "FRC Patrol 7-1".
        /// </summary>
        public static string Year
        {
            get { return (DateTime.Now.Year % 100).ToString(); }
        }

        /// <summary>
        /// Each inspector becomes a new EMPLOYEE row and is linked by name, so a name used twice
        /// across tests would give two employees and two links.
        /// </summary>
        public static void FlightType(Site site, string type, params string[] inspectors)
        {
            site.Sql("INSERT INTO FLIGHT_TYPE (FLIGHT_TYPE_DESC) VALUES (@p0)", type);
            foreach (string inspector in inspectors)
            {
                site.Sql("INSERT INTO EMPLOYEE (COMPANY_ID, EMPLOYEE_NAME) VALUES (1, @p0)", inspector);
                site.Sql("INSERT INTO FLIGHT_TYPE_INSPECTOR (FLIGHT_TYPE_ID, EMPLOYEE_ID) SELECT T.FLIGHT_TYPE_ID, E.EMPLOYEE_ID FROM FLIGHT_TYPE T, EMPLOYEE E WHERE T.FLIGHT_TYPE_DESC = @p0 AND E.EMPLOYEE_NAME = @p1", type, inspector);
            }
        }

        public static void Record(Site site, string type, string name, string inspector, int status)
        {
            site.Sql("INSERT INTO FLIGHT_RECORD (FLIGHT_RECORD_NAME, FLIGHT_TYPE_ID, FLIGHT_YEAR_ID, INSPECTOR_ID, FLIGHT_STATUS_ID) SELECT @p1, T.FLIGHT_TYPE_ID, @p3, E.EMPLOYEE_ID, @p4 FROM FLIGHT_TYPE T, EMPLOYEE E WHERE T.FLIGHT_TYPE_DESC = @p0 AND E.EMPLOYEE_NAME = @p2", type, name, inspector, Year, status);
        }

        public static object Status(Site site, string name)
        {
            return site.Sql("SELECT FLIGHT_STATUS_ID FROM FLIGHT_RECORD WHERE FLIGHT_RECORD_NAME = @p0", name);
        }
    }

    [Collection("Site")]
    public class FlightRecordCreationTests
    {
        private readonly Site site;

        public FlightRecordCreationTests(Site site)
        {
            this.site = site;
            site.Grant("VMT_EDIT", "Create Flight Record", 3);
        }

        [Fact]
        public void AddsEditsAndDeletesAFlightRecord()
        {
            FlightRows.FlightType(site, "FRC Patrol", "FRC Ann", "FRC Bob");
            // Choosing an item only changes the form; the following Event on ddlFlightType0 posts
            // that change so the inspector list is filled for the type.
            WebPage page = WebPage.Get(site, "editor", "Flight_Record_Creation.aspx").Choose("ddlFlightType0", "FRC Patrol");
            page = page.Event("ddlFlightType0").Choose("ddlFlightInspector", "FRC Ann").Click("btnAddnew");

            Assert.Contains("INSERT successful", page.Alerts);
            // A new record is named "<type> <year>-1" and saved with status 6;
            // FlightStatusSummaryTests shows status 8 listed as "Inspection Closed".
            string name = "FRC Patrol " + FlightRows.Year + "-1";
            Assert.Equal(6, site.Sql("SELECT FLIGHT_STATUS_ID FROM FLIGHT_RECORD R JOIN EMPLOYEE E ON E.EMPLOYEE_ID = R.INSPECTOR_ID WHERE FLIGHT_RECORD_NAME = @p0 AND EMPLOYEE_NAME = 'FRC Ann'", name));

            int row = page.RowOf("gdv_list", name);
            // Edit$n turns grid row n into an edit row with the txtRecordName box and the
            // ddlInspector list.
            page = page.Event("gdv_list", "Edit$" + row).Set("txtRecordName", "FRC Patrol North").Choose("ddlInspector", "FRC Bob");
            page = page.Event(UpdateLink(page));
            Assert.Contains("UPDATE successful", page.Alerts);
            Assert.Equal("FRC Bob", site.Sql("SELECT EMPLOYEE_NAME FROM FLIGHT_RECORD R JOIN EMPLOYEE E ON E.EMPLOYEE_ID = R.INSPECTOR_ID WHERE FLIGHT_RECORD_NAME = 'FRC Patrol North'"));

            // With FRC Ann still chosen, the grid shows only her records. The renamed record, now
            // FRC Bob's, reappears only after the filter is reset to -Select-.
            page = page.Choose("ddlFlightInspector", "-Select-").Event("ddlFlightInspector");
            page = page.Event("gdv_list", "Delete$" + page.RowOf("gdv_list", "FRC Patrol North"));
            Assert.Contains("DELETE successful", page.Alerts);
            Assert.Null(site.Sql("SELECT FLIGHT_RECORD_ID FROM FLIGHT_RECORD WHERE FLIGHT_RECORD_NAME = 'FRC Patrol North'"));
        }

        [Fact]
        public void AsksForTypeInspectorAndAFreeName()
        {
            FlightRows.FlightType(site, "FRC Survey", "FRC Cy", "FRC Dee");
            FlightRows.Record(site, "FRC Survey", "FRC Survey East", "FRC Cy", 6);
            FlightRows.Record(site, "FRC Survey", "FRC Survey West", "FRC Dee", 6);
            WebPage page = WebPage.Get(site, "editor", "Flight_Record_Creation.aspx");
            // The checks come in order: with no type chosen the type alert shows first, and the
            // inspector alert appears only once a type is posted.
            Assert.Contains("Select flight type.", page.Click("btnAddnew").Alerts);

            page = page.Choose("ddlFlightType0", "FRC Survey").Event("ddlFlightType0");
            Assert.Contains("Select Inspector for this flight record.", page.Click("btnAddnew").Alerts);

            page = page.Choose("ddlFlightInspector", "FRC Dee").Event("ddlFlightInspector");
            // Choosing an inspector limits the grid to that inspector's records: Dee flies West,
            // Cy flies East.
            Assert.Contains("FRC Survey West", page.Html);
            Assert.DoesNotContain("FRC Survey East", page.Html);

            int row = page.RowOf("gdv_list", "FRC Survey West");
            page = page.Event("gdv_list", "Edit$" + row);
            Assert.Contains("Flight record name cannot be empty.", page.Set("txtRecordName", "").Event(UpdateLink(page)).Alerts);
            Assert.Contains("Flight record already exists", page.Set("txtRecordName", "FRC Survey East").Event(UpdateLink(page)).Alerts);
        }

        [Fact]
        public void TellsWhenARecordCannotBeSaved()
        {
            // The new record's name, "<flight type> <year>-<n>", is too long for its column.
            string type = "FRC " + new string('L', 96);
            // The type alone is 100 characters, so the generated name is longer still. Below, a
            // 101-character name typed by hand fails on update too.
            FlightRows.FlightType(site, type, "FRC Eve");
            FlightRows.Record(site, type, "FRC Long 1", "FRC Eve", 6);
            WebPage page = WebPage.Get(site, "editor", "Flight_Record_Creation.aspx").Choose("ddlFlightType0", type);
            page = page.Event("ddlFlightType0").Choose("ddlFlightInspector", "FRC Eve").Click("btnAddnew");
            Assert.Contains("INSERT failed", page.Alerts);

            string name = new string('N', 101);
            page = page.Event("gdv_list", "Edit$" + page.RowOf("gdv_list", "FRC Long 1"));
            page = page.Set("txtRecordName", name).Event(UpdateLink(page));
            Assert.Contains("UPDATE failed", page.Alerts);
            // After a failed update, the edit row keeps the typed name rather than reverting.
            Assert.Contains("value=\"" + name + "\"", page.Html);
        }

        [Fact]
        public void EditsARecordWhoseInspectorNoLongerFliesTheType()
        {
            FlightRows.FlightType(site, "FRC Night", "FRC Gil", "FRC Hal");
            FlightRows.Record(site, "FRC Night", "FRC Night 1", "FRC Gil", 6);
            FlightRows.Record(site, "FRC Night", "FRC Night 2", "FRC Hal", 6);
            // Unlinking Gil from the type leaves record 1 with an inspector who no longer flies
            // it. The edit must still open, render the grid and save with Hal.
            site.Sql("DELETE FROM FLIGHT_TYPE_INSPECTOR WHERE EMPLOYEE_ID = (SELECT EMPLOYEE_ID FROM EMPLOYEE WHERE EMPLOYEE_NAME = 'FRC Gil')");
            WebPage page = WebPage.Get(site, "editor", "Flight_Record_Creation.aspx").Choose("ddlFlightType0", "FRC Night").Event("ddlFlightType0");

            page = page.Event("gdv_list", "Edit$" + page.RowOf("gdv_list", "FRC Night 1"));
            Assert.Contains("FRC Night 2", page.Html);
            page = page.Choose("ddlInspector", "FRC Hal").Event(UpdateLink(page));
            Assert.Contains("UPDATE successful", page.Alerts);
            Assert.Equal("FRC Hal", site.Sql("SELECT EMPLOYEE_NAME FROM FLIGHT_RECORD R JOIN EMPLOYEE E ON E.EMPLOYEE_ID = R.INSPECTOR_ID WHERE FLIGHT_RECORD_NAME = 'FRC Night 1'"));
        }

        // The edit row's Update link posts back under its own name.
        private static string UpdateLink(WebPage page)
        {
            // GridView renders the Update link as a __doPostBack call with HTML-encoded quotes.
            // Group 1 captures its event target, and an empty string comes back when no edit row
            // is shown.
            return Regex.Match(page.Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">Update<").Groups[1].Value;
        }
    }

    [Collection("Site")]
    public class FlightInspectionCloseTests
    {
        private readonly Site site;

        public FlightInspectionCloseTests(Site site)
        {
            this.site = site;
            site.Grant("VMT_EDIT", "Flight Inspection Close", 3);
        }

        [Fact]
        public void ClosesTheTickedRecordsAndReopensTheOthers()
        {
            FlightRows.FlightType(site, "FRS Patrol", "FRS Ann");
            FlightRows.Record(site, "FRS Patrol", "FRS Patrol 1", "FRS Ann", 6);
            FlightRows.Record(site, "FRS Patrol", "FRS Patrol 2", "FRS Ann", 8);
            WebPage page = WebPage.Get(site, "editor", "Flight_Record_Status.aspx").Choose("ddlFlightType", "FRS Patrol").Event("ddlFlightType");
            // The names of the grid's cbSelect check boxes in page order; the assertions below
            // show the first is FRS Patrol 1.
            string[] boxes = Boxes(page);
            // Ticking the first box and dropping the second from the form mimics a browser, which
            // posts no field for an unticked box. Saving then moves record 1 from 6 to 8 and
            // record 2 from 8 back to 6.
            page.Set(boxes[0], "on").Form.Remove(boxes[1]);

            page = page.Click("btnSave");

            Assert.Contains("Update successful", page.Alerts);
            Assert.Equal(8, FlightRows.Status(site, "FRS Patrol 1"));
            Assert.Equal(6, FlightRows.Status(site, "FRS Patrol 2"));
        }

        [Fact]
        public void TicksAllRecordsAndSavesNothingForAnEmptyList()
        {
            FlightRows.FlightType(site, "FRS Survey", "FRS Bob");
            FlightRows.Record(site, "FRS Survey", "FRS Survey 1", "FRS Bob", 6);
            FlightRows.Record(site, "FRS Survey", "FRS Survey 2", "FRS Bob", 6);
            site.Sql("INSERT INTO FLIGHT_TYPE (FLIGHT_TYPE_DESC) VALUES ('FRS Unflown')");
            WebPage page = WebPage.Get(site, "editor", "Flight_Record_Status.aspx").Choose("ddlFlightType", "FRS Survey").Event("ddlFlightType");

            // Posting cbSelectAll ticks every row box; the regex counts the rendered cbSelect
            // inputs that carry checked.
            page = page.Set("cbSelectAll", "on").Event("cbSelectAll");
            Assert.Equal(2, Regex.Matches(page.Html, "cbSelect\"[^>]*checked").Count);

            // FRS Unflown has no records, so the grid is empty and saving reports that nothing was
            // updated.
            page = page.Choose("ddlFlightType", "FRS Unflown").Event("ddlFlightType").Click("btnSave");
            Assert.Contains("No update done", page.Alerts);
        }

        [Fact]
        public void TellsWhenARecordCouldNotBeSaved()
        {
            FlightRows.FlightType(site, "FRS Night", "FRS Cy");
            FlightRows.Record(site, "FRS Night", "FRS Night 1", "FRS Cy", 6);
            FlightRows.Record(site, "FRS Night", "FRS Night 2", "FRS Cy", 6);
            WebPage page = WebPage.Get(site, "editor", "Flight_Record_Status.aspx").Choose("ddlFlightType", "FRS Night").Event("ddlFlightType");
            foreach (string box in Boxes(page))
            {
                page.Set(box, "on");
            }
            // Another user deletes the first record meanwhile.
            site.Sql("DELETE FROM FLIGHT_RECORD WHERE FLIGHT_RECORD_NAME = 'FRS Night 1'");

            // Both boxes are ticked but record 1 is gone, so the save reports "Update failed"
            // while record 2 is still set to 8.
            page = page.Click("btnSave");

            Assert.Contains("Update failed", page.Alerts);
            Assert.Equal(8, FlightRows.Status(site, "FRS Night 2"));
        }

        private static string[] Boxes(WebPage page)
        {
            // Matches name attributes ending in $cbSelect, which GridView prefixes with each row's
            // naming-container path.
            return Regex.Matches(page.Html, "name=\"([^\"]*\\$cbSelect)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }
    }

    [Collection("Site")]
    public class FlightStatusSummaryTests
    {
        private readonly Site site;

        public FlightStatusSummaryTests(Site site)
        {
            this.site = site;
            site.Grant("VMT_EDIT", "Flight Status Summary ", 3);
        }

        [Fact]
        public void ShowsTheSummaryAndTheRecordsOfAYearAndType()
        {
            FlightRows.FlightType(site, "FRH Patrol", "FRH Ann", "FRH Bob");
            FlightRows.Record(site, "FRH Patrol", "FRH Patrol 1", "FRH Ann", 6);
            FlightRows.Record(site, "FRH Patrol", "FRH Patrol 2", "FRH Ann", 8);
            FlightRows.Record(site, "FRH Patrol", "FRH Patrol 3", "FRH Bob", 8);
            WebPage page = WebPage.Get(site, "editor", "FlightIssueHistory.aspx").Choose("ddlFlightType", "FRH Patrol");
            Assert.DoesNotContain("FRH Ann", page.Html);

            page = page.Choose("ddlReportType", "Summary by Inspector").Click("btnView");
            // Each summary row holds the record count, then counts by status. Ann has 2, one at 6
            // and one at 8; Bob has 1, none at 6 and one at 8. So the columns are total, status 6
            // and status 8.
            Assert.Matches("FRH Ann</td><td>2</td><td>1</td><td>1</td>", page.Html);
            Assert.Matches("FRH Bob</td><td>1</td><td>0</td><td>1</td>", page.Html);

            page = page.Choose("ddlReportType", "Flight Records").Click("btnView");
            // The records report shows status 8 by its name, "Inspection Closed".
            Assert.Matches("FRH Patrol 2</td><td>FRH Ann</td><td>Inspection Closed</td>", page.Html);
        }
    }

    [Collection("Site")]
    public class FlightProjectStatusTests
    {
        private readonly Site site;

        public FlightProjectStatusTests(Site site)
        {
            this.site = site;
            site.Grant("VMT_EDIT", "Flight Project Status", 3);
            // The constructor runs before every test, so INSERT IGNORE and the EVENT_CODE check
            // keep this seed from being added twice.
            site.Sql("INSERT IGNORE INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES ('FLT Unit')");
            if (site.Sql("SELECT 1 FROM EVENT_CODE WHERE EVENT_CODE = 'FLT-EC1'") == null)
            {
                site.Sql("INSERT INTO EVENT_CODE (EVENT_CODE, BUSINESS_UNIT_ID) SELECT 'FLT-EC1', BUSINESS_UNIT_ID FROM BUSINESS_UNIT WHERE BUSINESS_UNIT_NAME = 'FLT Unit'");
                site.Sql("INSERT INTO EVENT_CODE (EVENT_CODE, BUSINESS_UNIT_ID) SELECT 'FLT-EC2', BUSINESS_UNIT_ID FROM BUSINESS_UNIT WHERE BUSINESS_UNIT_NAME = 'FLT Unit'");
                WorkArea("FLT-EC1", "FLT Area B", 6, FlightRows.Year);
                WorkArea("FLT-EC1", "FLT Area C", 8, FlightRows.Year);
                WorkArea("FLT-EC2", "FLT Area A", 6, FlightRows.Year);
                // FLT Area Old gets work year "10", not the current two-digit year, so it falls
                // outside the page's list.
                WorkArea("FLT-EC2", "FLT Area Old", 6, "10");
            }
        }

        private void WorkArea(string eventCode, string name, int status, string year)
        {
            site.Sql("INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID, COMPANY_ID, WORK_STATUS_ID, WORK_YEAR) SELECT @p1, EVENT_CODE_ID, 1, @p2, @p3 FROM EVENT_CODE WHERE EVENT_CODE = @p0", eventCode, name, status, year);
        }

        [Fact]
        public void ListsTheWorkAreasOfAUnitYearStatusAndEventCode()
        {
            // Choosing the unit and posting it lists that unit's current-year work areas across
            // both event codes.
            WebPage page = WebPage.Get(site, "editor", "WebForm1.aspx").Choose("ddlBUnit", "FLT Unit").Event("ddlBUnit");
            Assert.Contains("FLT Area A", page.Html);
            Assert.Contains("FLT Area C", page.Html);
            Assert.DoesNotContain("FLT Area Old", page.Html);

            // Open for Inspection drops Area C, the only area at status 8. Choosing FLT-EC2 then
            // keeps A and drops B, which belongs to FLT-EC1.
            page = page.Choose("ddlBidStatus", "Open for Inspection").Event("ddlBidStatus");
            Assert.DoesNotContain("FLT Area C", page.Html);
            page = page.Choose("ddlEventCode", "FLT-EC2").Event("ddlEventCode");
            Assert.Contains("FLT Area A", page.Html);
            Assert.DoesNotContain("FLT Area B", page.Html);
        }

        [Fact]
        public void SortsAndExportsTheGrid()
        {
            WebPage page = WebPage.Get(site, "editor", "WebForm1.aspx").Choose("ddlBUnit", "FLT Unit").Event("ddlBUnit");

            // The first Sort$ on a column sorts ascending (A before B), and the same command again
            // sorts descending (C before B).
            page = page.Event("gdvWorkArea", "Sort$WORK_AREA_DESC");
            Assert.True(page.Html.IndexOf("FLT Area A") < page.Html.IndexOf("FLT Area B"));
            page = page.Event("gdvWorkArea", "Sort$WORK_AREA_DESC");
            Assert.True(page.Html.IndexOf("FLT Area C") < page.Html.IndexOf("FLT Area B"));

            // SheetTexts holds the exported workbook's cell texts; the unit name is among them as
            // well as the areas.
            List<string> cells = page.Click("btnExportExcel").SheetTexts;
            Assert.Contains("FLT Unit", cells);
            Assert.Contains("FLT Area A", cells);
        }
    }
}
