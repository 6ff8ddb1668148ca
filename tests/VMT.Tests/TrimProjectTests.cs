/*
 * Exercises the trim pages the same way: WebPage posts forms and fires control events, while
 * site.Sql seeds and reads the tables. Here the helpers return new row ids through Insert, so
 * assertions compare form fields and rows with exact work area and event code ids. Every work area
 * starts in cycle 4 with all of its years equal. Cycle flattens a work area's cycle fields into
 * one string, which the MoveCycle tests compare with values built by string.Join.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace VMT.Tests
{
    /// <summary>
    /// The trim project pages: Project-Mapping, MoveCycle, CloseProject, Rpt_Workarea and
    /// ProjectInspectors. Each test makes a business unit of its own with its event codes and work
    /// areas in the current year.
    /// </summary>
    [Collection("Site")]
    public class TrimProjectTests
    {
        private readonly Site site;
        /// <summary>
        /// Two-digit year, e.g. 25, used as WORK_YEAR and as the ddlYear choice.
        /// </summary>
        private readonly int year = DateTime.Now.Year % 100;

        public TrimProjectTests(Site site)
        {
            this.site = site;
            // Granted again for every test, because xUnit builds a new instance per test.
            site.Grant("VMT_EDIT", "View Project Mapping", 3);
            site.Grant("VMT_EDIT", "Trim Cycle Management", 3);
            site.Grant("VMT_EDIT", "Project/Event Invoice Status", 3);
            site.Grant("VMT_EDIT", "Assign Inspector to Trim Project/Event", 3);
        }

        [Fact]
        public void ProjectMappingShowsTheWorkAreaOfASection()
        {
            // PM-1 has two work areas in this year; PM-2's only work area is a year earlier, so
            // switching years switches projects.
            int ec = EventCode("PM Unit", "PM-1");
            int first = WorkArea(ec, "PM Area 1", year, "PM-S1");
            int second = WorkArea(ec, "PM Area 2", year, "PM-S2");
            WorkArea(EventCode("PM Unit", "PM-2"), "PM Area 3", year - 1, "PM-S3");
            // A unit with no event codes covers the empty case.
            site.Sql("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES ('PM Empty Unit')");
            WebPage page = WebPage.Get(site, "editor", "Project-Mapping.aspx").Choose("ddlBUnit", "PM Unit").Event("ddlBUnit");

            // Choosing the unit fills the first project and its first work area's id without
            // further input.
            Assert.Equal("PM-1", page.Form[page.NameOf("txtEventCode")]);
            Assert.Equal(first.ToString(), page.Form[page.NameOf("txtWorkArea")]);
            page = page.Choose("ddlSectionCode", "PM-S2").Event("ddlSectionCode");
            Assert.Equal(second.ToString(), page.Form[page.NameOf("txtWorkArea")]);
            Assert.Equal("PM Area 2", page.Form[page.NameOf("txtWorkAreaDesc")]);
            // Going back a year replaces the project and work area with PM-2's.
            page = page.Choose("ddlYear", (year - 1).ToString()).Event("ddlYear");
            Assert.Equal("PM-2", page.Form[page.NameOf("txtEventCode")]);
            Assert.Equal("PM Area 3", page.Form[page.NameOf("txtWorkAreaDesc")]);

            // A unit without trim work areas offers the current year, and no project or work area.
            page = page.Choose("ddlBUnit", "PM Empty Unit").Event("ddlBUnit");
            Assert.Equal(year.ToString(), page.Form[page.NameOf("ddlYear")]);
            // The form carries no ddlProjectCode field at all for the empty unit.
            Assert.False(page.Form.ContainsKey(page.NameOf("ddlProjectCode")));
            Assert.Equal("", page.Form[page.NameOf("txtWorkArea")]);
        }

        [Fact]
        public void ProjectMappingShowsNothingOfAProjectOrWorkAreaAnotherUserDeleted()
        {
            int ec = EventCode("PD Unit", "PD-1");
            int first = WorkArea(ec, "PD Area 1", year, "PD-S1");
            int gone = WorkArea(ec, "PD Area 2", year, "PD-S2");
            int other = EventCode("PD Unit", "PD-2");
            int otherArea = WorkArea(other, "PD Area 3", year, "PD-S3");
            WebPage page = WebPage.Get(site, "editor", "Project-Mapping.aspx").Choose("ddlBUnit", "PD Unit").Event("ddlBUnit");
            // Another user deletes a work area of PD-1 and the project PD-2 meanwhile.
            site.Sql("DELETE FROM WORK_AREA WHERE WORK_AREA_ID IN (@p0, @p1); DELETE FROM EVENT_CODE WHERE EVENT_CODE_ID = @p2", gone, otherArea, other);

            page = page.Choose("ddlSectionCode", "PD-S2").Event("ddlSectionCode");
            // Choosing the deleted section clears the work area fields rather than keeping PD Area
            // 1's.
            Assert.Equal("", page.Form[page.NameOf("txtWorkArea")]);
            Assert.Equal("", page.Form[page.NameOf("txtWorkAreaDesc")]);
            page = page.Choose("ddlSectionCode", "PD-S1").Event("ddlSectionCode");
            // The remaining section still resolves to its own id after the empty result.
            Assert.Equal(first.ToString(), page.Form[page.NameOf("txtWorkArea")]);
            page = page.Choose("ddlProjectCode", "PD-2").Event("ddlProjectCode");
            Assert.Equal("", page.Form[page.NameOf("txtEventCode")]);
            Assert.Equal("", page.Form[page.NameOf("txtEventId")]);
            // Choosing the deleted project clears its code, its id and the work area.
            Assert.Equal("", page.Form[page.NameOf("txtWorkArea")]);
        }

        [Fact]
        public void MoveCycleMovesAWorkAreaAfterTheRateCheck()
        {
            int ec = EventCode("MC Unit", "MC-1");
            int rated = WorkArea(ec, "MC Area 1", year, "MC-S1");
            int other = WorkArea(ec, "MC Area 2", year, "MC-S2");
            // Company 1 matches the COMPANY_ID that the WorkArea helper gives every work area, so
            // this rate belongs to the rated work area.
            site.Sql("INSERT INTO WA_COMPANY_RATES (RATE_YEAR_ID, RATE_TYPE_ID, COMPANY_ID, EVENT_CODE_ID, WORK_AREA_ID, RATE_TYPE_AMOUNT) VALUES (@p0, 1, 1, @p1, @p2, 900)", year, ec, rated);
            object reason = Insert("INSERT INTO CHANGE_REASON (CHANGE_DESCRIPTION) VALUES ('MC storm')");
            // hdnRetainWkID is "1" for the rated work area and "0" for the other one, as checked
            // at the end of the test.
            WebPage page = MoveCycleOf("MC Unit", "MC-1").Choose("ddlWorkArea", "MC Area 1").Event("ddlWorkArea");
            Assert.Equal("1", page.Form[page.NameOf("hdnRetainWkID")]);
            // Cycle 4 comes from the WorkArea helper.
            Assert.Equal("4", page.Form[page.NameOf("ddlCycle")]);

            page = page.Choose("ddlCycle", "5").Event("ddlCycle");
            page = page.Choose("ddlSysAssnYear", (year + 1).ToString()).Event("ddlSysAssnYear");
            // The new future target is the system year plus the new cycle: year+1+5, e.g. 26+5 =
            // 31.
            Assert.Equal((year + 6).ToString(), page.Form[page.NameOf("txtFuTrimYrTarget")]);
            page = page.Choose("ddlCycleYear", (year + 1).ToString()).Choose("ddlChangeReson", "MC storm").Set("hfConfirmMsg", "Yes").Click("btnUpdate");

            Assert.Contains("Update successful", page.Alerts);
            // Only the chosen work area moves: system year and target year year+1, cycle 5, future
            // target year+6, plus the reason's id.
            Assert.Equal(string.Join(",", year + 1, year + 1, 5, year + 6, reason), Cycle(rated));
            // The unchosen work area still holds its starting values, with an empty reason field.
            Assert.Equal(string.Join(",", year, year, 4, year + 4, ""), Cycle(other));
            // NameOf is taken from the earlier page, because control names are the same on every
            // load.
            Assert.Equal("0", MoveCycleOf("MC Unit", "MC-1").Choose("ddlWorkArea", "MC Area 2").Event("ddlWorkArea").Form[page.NameOf("hdnRetainWkID")]);
        }

        [Fact]
        public void MoveCycleMovesAllWorkAreasOnceAYearIsChosenAndTheUserAgrees()
        {
            int ec = EventCode("MA Unit", "MA-1");
            int first = WorkArea(ec, "MA Area 1", year, "MA-S1");
            int second = WorkArea(ec, "MA Area 2", year, "MA-S2");
            WebPage page = MoveCycleOf("MA Unit", "MA-1");

            // With "-Select-" the update is refused even though the answer is Yes.
            Assert.Contains("Select a cycle year", page.Choose("ddlSysAssnYear", "-Select-").Set("hfConfirmMsg", "Yes").Click("btnUpdate").Alerts);
            // No postback follows, so the choice goes with the next click.
            page = page.Choose("ddlSysAssnYear", (year + 2).ToString());
            Assert.Contains("No update was performed", page.Set("hfConfirmMsg", "No").Click("btnUpdate").Alerts);
            // After "No" the first work area still has its starting values.
            Assert.Equal(string.Join(",", year, year, 4, year + 4, ""), Cycle(first));

            // The new year sets the next target one cycle after it.
            Assert.Contains("Update successful", page.Set("hfConfirmMsg", "Yes").Click("btnUpdate").Alerts);
            // With no work area chosen, both move: system year year+2, target year unchanged, and
            // future target year+2+4, e.g. 27 and 31 for 25.
            Assert.Equal(string.Join(",", year + 2, year, 4, year + 6, ""), Cycle(first));
            Assert.Equal(string.Join(",", year + 2, year, 4, year + 6, ""), Cycle(second));
        }

        [Fact]
        public void MoveCycleTellsOfAFailedUpdateAndShowsNothingOfADeletedWorkArea()
        {
            int ec = EventCode("MF Unit", "MF-1");
            int first = WorkArea(ec, "MF Area 1", year, "MF-S1");
            int gone = WorkArea(ec, "MF Area 2", year, "MF-S2");
            // The database turns down a target that is not a year.
            WebPage page = MoveCycleOf("MF Unit", "MF-1").Set("txtFuTrimYrTarget", "soon").Set("hfConfirmMsg", "Yes").Click("btnUpdate");
            // Exactly one alert, so the failure is not also reported as a success.
            Assert.Equal(new[] { "Update failed" }, page.Alerts);
            // The failed update left the first work area's cycle fields as they were.
            Assert.Equal(string.Join(",", year, year, 4, year + 4, ""), Cycle(first));

            // Another user deletes a work area that the list still shows.
            site.Sql("DELETE FROM WORK_AREA WHERE WORK_AREA_ID = @p0", gone);
            page = page.Choose("ddlWorkArea", "MF Area 2").Event("ddlWorkArea");
            // "0" and an empty target mean the deleted work area's fields come back blank.
            Assert.Equal("0", page.Form[page.NameOf("ddlSysAssnYear")]);
            Assert.Equal("", page.Form[page.NameOf("txtFuTrimYrTarget")]);
        }

        [Fact]
        public void CloseProjectClosesTheSelectedWorkAreasAndExportsThem()
        {
            int ec = EventCode("CP Unit", "CP-1");
            int first = WorkArea(ec, "CP Area 1", year, "CP-S1");
            int second = WorkArea(ec, "CP Area 2", year, "CP-S2");
            int closed = WorkArea(ec, "CP Area 3", year, "CP-S3");
            // Status 7 is the value CloseProject writes below, so this work area starts out
            // already closed.
            site.Sql("UPDATE WORK_AREA SET WORK_STATUS_ID = 7 WHERE WORK_AREA_ID = @p0", closed);
            WebPage page = WebPage.Get(site, "editor", "CloseProject.aspx").Choose("ddlBUnit", "CP Unit").Event("ddlBUnit")
                .Choose("ddlYear", year.ToString()).Event("ddlYear").Choose("ddlEventCode", "CP-1").Event("ddlEventCode");
            // The regex requires the checkbox's name attribute and then "disabled" before the
            // tag's closing '>', so the already closed row cannot be ticked.
            Assert.Matches("name=\"" + Regex.Escape(page.InRow("gdvCloseProject", "CP Area 3", "cbSelect")) + "\"[^>]*disabled", page.Html);

            // Wrapping the cells in '|' lets Contains match only whole cells.
            string cells = "|" + string.Join("|", page.Click("btnExportExcel").SheetTexts) + "|";
            Assert.Contains("|CP Unit|", cells);
            Assert.Contains("|CP Area 2|", cells);

            page = page.Set(page.InRow("gdvCloseProject", "CP Area 1", "cbSelect"), "on").Click("btnSubmit");
            Assert.Contains("Update successful", page.Alerts);
            Assert.Equal(7, site.Sql("SELECT WORK_STATUS_ID FROM WORK_AREA WHERE WORK_AREA_ID = @p0", first));
            // The unticked work area keeps status 1.
            Assert.Equal(1, site.Sql("SELECT WORK_STATUS_ID FROM WORK_AREA WHERE WORK_AREA_ID = @p0", second));

            // Select-all posts back to tick every row before the submit.
            page = page.Set("cbSelectAll", "on").Event("cbSelectAll").Click("btnSubmit");
            Assert.Equal(7, site.Sql("SELECT WORK_STATUS_ID FROM WORK_AREA WHERE WORK_AREA_ID = @p0", second));
        }

        [Fact]
        public void CloseProjectTellsWhenAWorkAreaCouldNotBeClosed()
        {
            int ec = EventCode("CF Unit", "CF-1");
            int gone = WorkArea(ec, "CF Area 1", year, "CF-S1");
            int kept = WorkArea(ec, "CF Area 2", year, "CF-S2");
            WebPage page = WebPage.Get(site, "editor", "CloseProject.aspx").Choose("ddlBUnit", "CF Unit").Event("ddlBUnit")
                .Choose("ddlYear", year.ToString()).Event("ddlYear").Choose("ddlEventCode", "CF-1").Event("ddlEventCode");
            // Another user deletes the first work area meanwhile; the second one is still closed.
            site.Sql("DELETE FROM WORK_AREA WHERE WORK_AREA_ID = @p0", gone);

            // Select-all covers both rows, one of which no longer exists.
            page = page.Set("cbSelectAll", "on").Event("cbSelectAll").Click("btnSubmit");
            Assert.Equal(new[] { "Update failed" }, page.Alerts);
            // The failure over the deleted row does not stop the other one from being closed.
            Assert.Equal(7, site.Sql("SELECT WORK_STATUS_ID FROM WORK_AREA WHERE WORK_AREA_ID = @p0", kept));
        }

        [Fact]
        public void WorkAreaReportShowsTheEventCodeAfterGo()
        {
            int ec = EventCode("RW Unit", "RW-1");
            WorkArea(ec, "RW Area 1", year, "RW-S1");
            WorkArea(ec, "RW Area 2", year, "RW-S2");
            WebPage page = WebPage.Get(site, "viewer", "Rpt_Workarea.aspx");
            // The report lists nothing before Go is pressed.
            Assert.DoesNotContain("RW Area 1", page.Html);

            // No Event is posted between the choices, so all three travel in the form that Go
            // posts.
            page = page.Choose("ddlBUnit", "RW Unit").Choose("ddlYear", year.ToString()).Choose("ddlEventCode", "RW-1").Click("btnGo");

            Assert.Contains("<td>RW Area 1</td>", page.Html);
            Assert.Contains("<td>RW Area 2</td>", page.Html);
        }

        [Fact]
        public void ProjectInspectorsAssignsRemovesAndExportsInspectors()
        {
            EventCode("PI Unit", "PI-1");
            EventCode("PI Unit", "PI-2");
            // The employee's id is kept so that its assignments can be counted.
            object ivy = Insert("INSERT INTO EMPLOYEE (COMPANY_ID, EMPLOYEE_NAME) VALUES (1, 'PI Ivy')");
            Insert("INSERT INTO EMPLOYEE (COMPANY_ID, EMPLOYEE_NAME) VALUES (1, 'PI Ian')");
            WebPage page = WebPage.Get(site, "editor", "ProjectInspectors.aspx").Choose("ddl_Bunit", "PI Unit").Event("ddl_Bunit");
            // The check for a project comes before the check for an employee.
            Assert.Contains("No Projevt/Event Selected!", page.Click("btn_add1").Alerts);

            // "All" adds every event code of the unit to the selection.
            page = page.Choose("lst_WorkArea", "All").Click("btn_addWA");
            Assert.Contains("No Employee Selected!", page.Click("btn_add1").Alerts);
            page = page.Choose("lst_Employee", "PI Ivy").Click("btn_addEmp").Click("btn_add1");

            // One row per event code of the unit, so choosing "All" assigned the employee to both
            // PI-1 and PI-2.
            Assert.Equal(2L, site.Sql("SELECT COUNT(*) FROM EVENT_CODE_INSPECTOR WHERE EMPLOYEE_ID = @p0", ivy));
            Assert.Contains("<td>PI-2</td>", page.Html);
            string cells = "|" + string.Join("|", page.Click("btn_expExcel").SheetTexts) + "|";
            // The cells must sit next to each other in the export: unit, code, employee name and
            // inspection type.
            Assert.Contains("|PI Unit|PI-1|PI Ivy|Utility Inspection|", cells);

            // Delete$ followed by the grid row index is the command a GridView delete link posts.
            page = page.Event("gdv_EC_CompEmp", "Delete$" + page.RowOf("gdv_EC_CompEmp", "PI-1"));
            // Only the PI-2 assignment is left for the employee.
            Assert.Equal("PI-2", site.Sql("SELECT E.EVENT_CODE FROM EVENT_CODE_INSPECTOR I JOIN EVENT_CODE E ON E.EVENT_CODE_ID = I.EVENT_CODE_ID WHERE I.EMPLOYEE_ID = @p0", ivy));
            Assert.DoesNotContain("<td>PI-1</td>", page.Html);
        }

        private WebPage MoveCycleOf(string unit, string eventCode)
        {
            // No year is chosen, so the page works with the year it starts with.
            return WebPage.Get(site, "editor", "MoveCycle.aspx").Choose("ddlBUnit", unit).Event("ddlBUnit")
                .Choose("ddlEventCode", eventCode).Event("ddlEventCode");
        }

        // A trim event code of the business unit, which it makes when it is new.
        private int EventCode(string unit, string code)
        {
            // INSERT IGNORE lets a unit name that is given again not fail the insert.
            site.Sql("INSERT IGNORE INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES (@p0)", unit);
            // Trim codes are program T with the description "code feeder"; the value returned is
            // the new EVENT_CODE_ID.
            return Convert.ToInt32(Insert("INSERT INTO EVENT_CODE (EVENT_CODE, EVENT_CODE_DESCRIPTION, BUSINESS_UNIT_ID, PROGRAM) " +
                "SELECT @p0, CONCAT(@p0, ' feeder'), BUSINESS_UNIT_ID, 'T' FROM BUSINESS_UNIT WHERE BUSINESS_UNIT_NAME = @p1", code, unit));
        }

        // A new work area in cycle 4, last trimmed and targeted in the year, next due four years on.
        private int WorkArea(int eventCode, string name, int workYear, string section)
        {
            // Every work area gets company 1 and cycle 4, and all of its years are workYear with
            // the future target 4 on, e.g. 25 and 29. The id returned is the new WORK_AREA_ID.
            return Convert.ToInt32(Insert("INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID, SECTION_CODE, COMPANY_ID, WORK_YEAR, CYCLE_YEAR, " +
                "SYSTEM_ASSIGNED_YEAR, TRIM_YEAR_TARGET, TRIM_CYCLE, FUTURE_TRIM_YR_TGT) VALUES (@p0, @p1, @p2, 1, @p3, @p3, @p3, @p3, 4, @p3 + 4)",
                name, eventCode, section, workYear));
        }

        private object Insert(string sql, params object[] values)
        {
            // SELECT LAST_INSERT_ID() is added to the same call, so the id is read in the same
            // call as the insert.
            return site.Sql(sql + "; SELECT LAST_INSERT_ID()", values);
        }

        private string Cycle(int workArea)
        {
            // The five fields are system year, target year, cycle, future target and reason id,
            // joined with commas. IFNULL turns a missing reason into an empty last field instead
            // of dropping it, because CONCAT_WS skips NULLs; that is why unchanged rows end in a
            // comma.
            return (string)site.Sql("SELECT CONCAT_WS(',', SYSTEM_ASSIGNED_YEAR, TRIM_YEAR_TARGET, TRIM_CYCLE, FUTURE_TRIM_YR_TGT, IFNULL(CHANGE_REASON_ID, '')) FROM WORK_AREA WHERE WORK_AREA_ID = @p0", workArea);
        }
    }
}
