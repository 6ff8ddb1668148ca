/*
 * Drives the five spray pages the way a browser would, using WebPage, and checks what they write
 * with site.Sql. Each test seeds its own business unit, event codes and work areas through the
 * private helpers at the bottom. Their names differ from test to test, so each WHERE and LIKE
 * clause sees only that test's rows. A page is always walked in the order its postbacks need:
 * business unit, then year, then event code, and only then ticking rows or pressing a button. Work
 * statuses are read back as one GROUP_CONCAT list ordered by work area description, so a single
 * assertion covers several work areas.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Xunit;

namespace VMT.Tests
{
    /// <summary>
    /// The spray pages that move a spray event code's work areas through their statuses: cycles,
    /// event codes, open for contractor, inspection and close.
    /// </summary>
    [Collection("Site")]
    public class SprayWorkTests
    {
        /// <summary>
        /// Every page the constructor grants access to, in the same order as its titles; the access
        /// test walks all of them.
        /// </summary>
        private static readonly string[] Pages = { "SprayCycle.aspx", "SPRAY_EC_WA.aspx", "SprayOpenForContractor1.aspx", "SprayOpenCloseforInspection.aspx", "SprayClose.aspx" };
        /// <summary>
        /// Two-digit year, so 2025 gives 25; it is the WORK_YEAR of seeded rows and the value
        /// chosen in ddlYear.
        /// </summary>
        private static readonly int Year = DateTime.Now.Year % 100;
        /// <summary>
        /// The Site instance that xUnit passes to each test of the "Site" collection; all page
        /// requests and SQL go through it.
        /// </summary>
        private readonly Site site;

        /// <summary>
        /// xUnit builds a new instance for every test, so these grants are applied again before
        /// each test and undo any lower level a test set.
        /// </summary>
        public SprayWorkTests(Site site)
        {
            this.site = site;
            // Page titles as the grants name them, one for each entry of Pages.
            foreach (string title in new[] { "Spray Cycle Management", "Spray Event Code Maintenance", "Open Work for Spray Contractor", "Spray Project/Event Inspection", "Close Spray Project/Event" })
            {
                // Level 3 on VMT_EDIT for each title; CloseOffersNoSubmitToAUserWhoMayOnlyView
                // lowers one title to 1 to get a read-only page.
                site.Grant("VMT_EDIT", title, 3);
            }
        }

        [Fact]
        public void UserWithoutAccessLandsOnTheHomePage()
        {
            // The loop stops at the first page that fails, so a failure names only that page.
            foreach (string path in Pages)
            {
                // "viewer" gets none of the grants above, so each page must answer with a redirect
                // rather than render.
                WebPage page = WebPage.Get(site, "viewer", path);

                Assert.Equal(HttpStatusCode.Found, page.Status);
                Assert.EndsWith("/Default.aspx", page.Location);
            }
        }

        [Fact]
        public void SprayCycleMovesTheEventCodesWorkAreasToAnotherCycleAndYear()
        {
            // Two work areas of SCY-1 are enough to show that the update moves every work area of
            // the event code, not just one.
            BusinessUnit("SprayCycle BU");
            EventCode("SCY-1", "SprayCycle BU");
            WorkArea("SCY-1 A", "SCY-1", 1, Year);
            WorkArea("SCY-1 B", "SCY-1", 1, Year);
            // Puts both work areas in cycle 3 with every year at Year and the future target 3 on,
            // e.g. 25 and 28, so the page has a known starting point.
            site.Sql("UPDATE WORK_AREA SET TRIM_CYCLE = 3, SYSTEM_ASSIGNED_YEAR = @p0, CYCLE_YEAR = @p0, TRIM_YEAR_TARGET = @p0, FUTURE_TRIM_YR_TGT = @p0 + 3 WHERE WORK_AREA_DESC LIKE 'SCY-1 %'", Year);
            site.Sql("INSERT INTO CHANGE_REASON (CHANGE_DESCRIPTION) VALUES ('SprayCycle weather')");
            // No year filter other than Year is needed, because the seeded work areas sit in Year.
            WebPage page = Select(WebPage.Get(site, "editor", "SprayCycle.aspx"), "SprayCycle BU", Year, "SCY-1");
            // The future target Year+3 (28 for 25) appears in a span, which shows the page loaded
            // the seeded work.
            Assert.Contains(">" + (Year + 3) + "</span>", page.Html);

            // Each dropdown change is posted as its own event, because the page works out the
            // targets on postback.
            page = page.Choose("ddlSysAssnYear", (Year + 1).ToString()).Event("ddlSysAssnYear");
            page = page.Choose("ddlCycleYear", (Year + 1).ToString()).Choose("ddlCycle", "4").Event("ddlCycle");
            // With cycle year Year+1 and cycle 4, the future target becomes Year+5, e.g. 26+4 =
            // 30.
            Assert.Equal((Year + 5).ToString(), page.Form[page.NameOf("txtFuTrimYrTarget")]);
            // hfConfirmMsg carries the answer to the confirm prompt; "Yes" lets the update run,
            // while "No" gives "No update was performed" in the next test.
            page = page.Choose("ddlChangeReson", "SprayCycle weather").Set("hfConfirmMsg", "Yes").Click("btnUpdate");

            Assert.Contains("Update successful", page.Alerts);
            // A count of 2 means both work areas moved: WORK_YEAR and SYSTEM_ASSIGNED_YEAR are
            // Year+1, cycle 4, future target Year+5, and the chosen change reason is linked.
            Assert.Equal(2L, site.Sql("SELECT COUNT(*) FROM WORK_AREA W JOIN CHANGE_REASON R ON R.CHANGE_REASON_ID = W.CHANGE_REASON_ID WHERE WORK_AREA_DESC LIKE 'SCY-1 %' AND WORK_YEAR = @p0 AND SYSTEM_ASSIGNED_YEAR = @p0 AND TRIM_CYCLE = 4 AND FUTURE_TRIM_YR_TGT = @p0 + 4 AND CHANGE_DESCRIPTION = 'SprayCycle weather'", Year + 1));
            // The event code is found again under Year+1, because its work now carries that year.
            page = Select(WebPage.Get(site, "editor", "SprayCycle.aspx"), "SprayCycle BU", Year + 1, "SCY-1");
            Assert.Contains("lblSpraySysAssnYear\">" + Year + "</span>", page.Html);
        }

        [Fact]
        public void SprayCycleMovesNothingWithoutACycleYearOrAYesOrWhenTheMoveFails()
        {
            // Two event codes share one unit, so switching ddlEventCode can show whether values
            // from the first choice stay on the page.
            BusinessUnit("SprayCycle2 BU");
            EventCode("SCY-2", "SprayCycle2 BU");
            EventCode("SCY-3", "SprayCycle2 BU");
            WorkArea("SCY-2 A", "SCY-2", 1, Year);
            WorkArea("SCY-3 A", "SCY-3", 1, Year);
            // Only SCY-3 A gets a cycle and a future target; SCY-2 A keeps the blanks the WorkArea
            // helper leaves.
            site.Sql("UPDATE WORK_AREA SET TRIM_CYCLE = 3, FUTURE_TRIM_YR_TGT = @p0 + 3 WHERE WORK_AREA_DESC = 'SCY-3 A'", Year);
            WebPage page = Select(WebPage.Get(site, "editor", "SprayCycle.aspx"), "SprayCycle2 BU", Year, "SCY-3");
            // The target after next is one more cycle past Year+3, e.g. 25+3+3 = 31.
            Assert.Equal((Year + 6).ToString(), page.Form[page.NameOf("txtFuFuTrimYrTarget")]);

            // SCY-2's work has no future target: the page shows none of SCY-3's values.
            page = page.Choose("ddlEventCode", "SCY-2").Event("ddlEventCode");
            Assert.Equal("", page.Form[page.NameOf("txtFuFuTrimYrTarget")]);
            // The result of Click is not kept, so the following lines go on from the page before
            // the failed update.
            Assert.Contains("Select a cycle year", page.Click("btnUpdate").Alerts);
            // The "Select a cycle year" alert is cleared by choosing ddlSysAssnYear, here Year+2.
            page = page.Choose("ddlSysAssnYear", (Year + 2).ToString()).Event("ddlSysAssnYear");
            // Again the clicked page is dropped, so the next attempt still has Year+2 chosen.
            Assert.Contains("No update was performed", page.Set("hfConfirmMsg", "No").Click("btnUpdate").Alerts);
            // A target longer than the procedure takes makes the update fail.
            Assert.Contains("Update failed", page.Set("txtFuTrimYrTarget", new string('9', 21)).Set("hfConfirmMsg", "Yes").Click("btnUpdate").Alerts);
            // SYSTEM_ASSIGNED_YEAR is still NULL, which proves that none of the three refused or
            // failed attempts wrote SCY-2's work.
            Assert.Equal(DBNull.Value, site.Sql("SELECT SYSTEM_ASSIGNED_YEAR FROM WORK_AREA WHERE WORK_AREA_DESC = 'SCY-2 A'"));
        }

        [Fact]
        public void SprayEventCodeIsCreatedWithItsWorkAreaAndUpdated()
        {
            // The district is chosen by its name in ddlDistrict, so it has to exist before the
            // page loads.
            site.Sql("INSERT INTO DISTRICT (DISTRICT_NAME) VALUES ('SprayEC North')");
            BusinessUnit("SprayEC1 BU");
            // The unit is posted first so that the rest of the form belongs to it; choosing cycle
            // 4 posts again so the page fills in its year targets.
            WebPage page = WebPage.Get(site, "editor", "SPRAY_EC_WA.aspx").Choose("ddlBunit", "SprayEC1 BU").Event("ddlBunit")
                .Set("txtEventCode", "SEC-1").Set("txtEventDescription", "Spray one").Choose("ddlDistrict", "SprayEC North")
                .Choose("ddlCycle", "4").Event("ddlCycle");
            page = page.Set("txtComment", "SprayEC first").Click("btnSubmit");

            Assert.Contains("Spray Event code saved successfully.", page.Alerts);
            // A count of exactly 1 shows a single saved event code with program S, the district,
            // spray cycle 4 and future target Year+4, its one new work area in status 1, trim
            // cycle 4 and WORK_YEAR Year, and the comment. Year 25 gives a target of 29.
            Assert.Equal(1L, site.Sql("SELECT COUNT(*) FROM EVENT_CODE E JOIN BUSINESS_UNIT B ON B.BUSINESS_UNIT_ID = E.BUSINESS_UNIT_ID JOIN DISTRICT D ON D.DISTRICT_ID = E.DISTRICT_ID JOIN WORK_AREA W ON W.EVENT_CODE_ID = E.EVENT_CODE_ID JOIN SPRAY_EVENT_CODE_COMMENT C ON C.EVENT_CODE_ID = E.EVENT_CODE_ID WHERE EVENT_CODE = 'SEC-1' AND PROGRAM = 'S' AND BUSINESS_UNIT_NAME = 'SprayEC1 BU' AND DISTRICT_NAME = 'SprayEC North' AND SPRAY_CYCLE = 4 AND FUTURE_SPRAY_YR_TGT = @p0 + 4 AND WORK_STATUS_ID = 1 AND TRIM_CYCLE = 4 AND WORK_YEAR = @p0 AND TRANSACTION_COMMENT = 'SprayEC first'", Year));

            page = WebPage.Get(site, "editor", "SPRAY_EC_WA.aspx").Choose("ddlBunit", "SprayEC1 BU").Event("ddlBunit");
            // Setting rblEventCode to 1 and posting its second item switches the page from
            // creating a code to editing one, which fills ddlEventCode.
            page = page.Set("rblEventCode", "1").Event("rblEventCode$1");
            page = page.Choose("ddlEventCode", "SEC-1").Event("ddlEventCode");
            // The stored description appears, which shows the edit form loaded SEC-1.
            Assert.Equal("Spray one", page.Form[page.NameOf("txtEventDescription")]);
            // Only the description and the spray year change, so the join below finds SEC-1 by its
            // new description.
            page = page.Set("txtEventDescription", "Spray one south").Choose("ddlSprayYear", (Year + 1).ToString()).Click("btnSubmit");

            Assert.Contains("Spray Event code saved successfully.", page.Alerts);
            // The work area's WORK_YEAR follows the chosen spray year, Year+1.
            Assert.Equal(Year + 1, site.Sql("SELECT W.WORK_YEAR FROM EVENT_CODE E JOIN WORK_AREA W ON W.EVENT_CODE_ID = E.EVENT_CODE_ID WHERE EVENT_CODE = 'SEC-1' AND EVENT_CODE_DESCRIPTION = 'Spray one south'"));
        }

        [Fact]
        public void SprayEventCodeRefusesABlankCodeAndACodeThatExists()
        {
            BusinessUnit("SprayEC BU");
            EventCode("SEC-2", "SprayEC BU");
            WebPage page = WebPage.Get(site, "editor", "SPRAY_EC_WA.aspx");

            // The page is fresh and nothing is filled in, so the blank check fires before any
            // lookup.
            Assert.Contains("Project / EventCode could not be blank!", page.Click("btnSubmit").Alerts);
            // The code is typed in lower case, yet it is still matched against SEC-2, so the
            // existence check ignores case.
            page = page.Set("txtEventCode", "sec-2").Event("txtEventCode");
            Assert.Contains("This event code exists.", page.Alerts);
            // The box is emptied, so the duplicate cannot be submitted.
            Assert.Equal("", page.Form[page.NameOf("txtEventCode")]);
        }

        [Fact]
        public void SprayEventCodeSaysWhenTheSaveFails()
        {
            site.Sql("INSERT INTO DISTRICT (DISTRICT_NAME) VALUES ('SprayEC Gone')");
            BusinessUnit("SprayEC3 BU");
            EventCode("SEC-7", "SprayEC3 BU");
            // SEC-7 exists only so that the second half of this test can load it for editing.
            WebPage page = WebPage.Get(site, "editor", "SPRAY_EC_WA.aspx").Choose("ddlBunit", "SprayEC3 BU").Event("ddlBunit")
                .Set("txtEventCode", "SEC-6").Choose("ddlDistrict", "SprayEC Gone");
            // Another user deletes the district, then the event code, meanwhile.
            site.Sql("DELETE FROM DISTRICT WHERE DISTRICT_NAME = 'SprayEC Gone'");
            Assert.Contains("Save failed", page.Click("btnSubmit").Alerts);
            // A count of 0 shows that a failed save leaves no event code behind.
            Assert.Equal(0L, site.Sql("SELECT COUNT(*) FROM EVENT_CODE WHERE EVENT_CODE = 'SEC-6'"));

            page = page.Set("rblEventCode", "1").Event("rblEventCode$1");
            // SEC-7 is loaded while it still exists and is deleted only afterwards, so the update
            // has nothing to act on.
            page = page.Choose("ddlEventCode", "SEC-7").Event("ddlEventCode");
            site.Sql("DELETE FROM EVENT_CODE WHERE EVENT_CODE = 'SEC-7'");
            Assert.Contains("Save failed", page.Click("btnSubmit").Alerts);
        }

        [Fact]
        public void SprayEventCodeShowsNothingOfTheEventCodeChosenBefore()
        {
            site.Sql("INSERT INTO DISTRICT (DISTRICT_NAME) VALUES ('SprayEC South')");
            BusinessUnit("SprayEC4 BU");
            foreach (string code in new[] { "SEC-8", "SEC-9", "SEC-10" })
            {
                EventCode(code, "SprayEC4 BU");
            }
            // All three codes get the same cycle and targets; the MySQL IF gives SEC-9 a NULL
            // district and description, while the others get the South district.
            site.Sql("UPDATE EVENT_CODE SET SPRAY_CYCLE = 3, SYSTEM_ASSIGNED_YEAR = @p0, SPRAY_YEAR_TARGET = @p0, FUTURE_SPRAY_YR_TGT = @p0 + 3, DISTRICT_ID = IF(EVENT_CODE = 'SEC-9', NULL, (SELECT DISTRICT_ID FROM DISTRICT WHERE DISTRICT_NAME = 'SprayEC South')), EVENT_CODE_DESCRIPTION = IF(EVENT_CODE = 'SEC-9', NULL, EVENT_CODE_DESCRIPTION) WHERE EVENT_CODE IN ('SEC-8', 'SEC-9', 'SEC-10')", Year);
            WebPage page = WebPage.Get(site, "editor", "SPRAY_EC_WA.aspx").Choose("ddlBunit", "SprayEC4 BU").Event("ddlBunit");
            page = page.Set("rblEventCode", "1").Event("rblEventCode$1");
            page = page.Choose("ddlEventCode", "SEC-8").Event("ddlEventCode");
            // The description comes from the EventCode helper, which is the code followed by "
            // spray".
            Assert.Equal("SEC-8 spray", page.Form[page.NameOf("txtEventDescription")]);

            // SEC-9 has neither a description nor a district.
            page = page.Choose("ddlEventCode", "SEC-9").Event("ddlEventCode");
            Assert.Equal("", page.Form[page.NameOf("txtEventDescription")]);
            // "0" is the district dropdown's no-choice value, so SEC-8's district does not stay on
            // the page.
            Assert.Equal("0", page.Form[page.NameOf("ddlDistrict")]);

            // Another user deletes SEC-10 before it is chosen.
            page = page.Choose("ddlEventCode", "SEC-8").Event("ddlEventCode");
            site.Sql("DELETE FROM EVENT_CODE WHERE EVENT_CODE = 'SEC-10'");
            page = page.Choose("ddlEventCode", "SEC-10").Event("ddlEventCode");
            // Code, future target (txtFSYT) and district are all cleared rather than left showing
            // SEC-8.
            Assert.Equal("", page.Form[page.NameOf("txtEventCode")]);
            Assert.Equal("", page.Form[page.NameOf("txtFSYT")]);
            Assert.Equal("0", page.Form[page.NameOf("ddlDistrict")]);
        }

        [Fact]
        public void OpensWorkToAContractorWithRatesAndExportsIt()
        {
            BusinessUnit("SprayOC BU");
            EventCode("SOC-1", "SprayOC BU");
            // Crew A has two work areas and Crew B one; all three start in status 1.
            WorkArea("SOC-1 A", "SOC-1", 1, Year, "SOC Crew A");
            WorkArea("SOC-1 B", "SOC-1", 1, Year, "SOC Crew A");
            WorkArea("SOC-1 C", "SOC-1", 1, Year, "SOC Crew B");
            // Only Crew A's work areas get rates; Crew B's row is left without any.
            Rates("SOC-1 A", "SOC-1 B");
            WebPage page = Select(WebPage.Get(site, "editor", "SprayOpenForContractor1.aspx"), "SprayOC BU", Year, null);
            // Finds the Crew B row's checkbox by its name in the HTML and takes the text up to the
            // next '>', which is the rest of that input tag. "disabled" there means a contractor
            // without rates cannot be ticked.
            Assert.Contains("disabled", page.Html.Substring(page.Html.IndexOf(page.NameOf(page.InRow("gdvOpenContractor", "SOC Crew B", "cbSelect")))).Split('>')[0]);

            // "on" is the value a browser posts for a ticked checkbox that has no value of its
            // own.
            page = page.Set(page.InRow("gdvOpenContractor", "SOC Crew A", "cbSelect"), "on").Click("btnSave");

            Assert.Contains("Update successful", page.Alerts);
            // Ordered A, B, C: Crew A's two work areas go from 1 to 4, and Crew B's stays at 1.
            Assert.Equal("4,4,1", site.Sql("SELECT GROUP_CONCAT(WORK_STATUS_ID ORDER BY WORK_AREA_DESC) FROM WORK_AREA WHERE WORK_AREA_DESC LIKE 'SOC-1 %'"));
            // The export is read as a list of cell texts, so whole values such as the unit and
            // contractor names can be matched.
            List<string> sheet = page.Click("btnExportExcel").SheetTexts;
            Assert.Contains("SprayOC BU", sheet);
            Assert.Contains("SOC Crew A", sheet);
        }

        [Fact]
        public void UntickingAnOpenContractorTakesOnlyItsWorkBackToNew()
        {
            BusinessUnit("SprayOC2 BU");
            EventCode("SOC-2", "SprayOC2 BU");
            // Both work areas already have status 4 and rates, so both contractors show up as
            // opened.
            WorkArea("SOC-2 A", "SOC-2", 4, Year, "SOC Crew C");
            WorkArea("SOC-2 B", "SOC-2", 4, Year, "SOC Crew D");
            Rates("SOC-2 A", "SOC-2 B");
            WebPage page = Select(WebPage.Get(site, "editor", "SprayOpenForContractor1.aspx"), "SprayOC2 BU", Year, "SOC-2");

            // Taking the field out of the form is the same as unticking it, because a browser
            // posts nothing for an unticked checkbox.
            page.Form.Remove(page.NameOf(page.InRow("gdvOpenContractor", "SOC Crew C", "cbSelect")));
            page = page.Click("btnSave");

            // Ordered A, B: Crew C's work goes back to 1, while Crew D's, still ticked, stays at
            // 4.
            Assert.Equal("1,4", site.Sql("SELECT GROUP_CONCAT(WORK_STATUS_ID ORDER BY WORK_AREA_DESC) FROM WORK_AREA WHERE WORK_AREA_DESC LIKE 'SOC-2 %'"));
        }

        [Fact]
        public void OpensAndClosesWorkForInspectionAndExportsIt()
        {
            BusinessUnit("SprayPI BU");
            EventCode("SPI-1", "SprayPI BU");
            EventCode("SPI-2", "SprayPI BU");
            WorkArea("SPI-1 A", "SPI-1", 4, Year, "SPI Crew");
            WorkArea("SPI-1 B", "SPI-1", 4, Year, "SPI Crew");
            // SPI-2 A is never ticked, so it shows that only the selected event code moves.
            WorkArea("SPI-2 A", "SPI-2", 4, Year, "SPI Crew");
            // With a null event code the grid lists every event code of the unit and year; here
            // there is one row per code.
            WebPage page = Select(WebPage.Get(site, "editor", "SprayOpenCloseforInspection.aspx"), "SprayPI BU", Year, null);
            // The page opens in inspection-open mode without the radio group being touched.
            Assert.Contains("INSPECTION OPEN", page.Html);

            page = page.Set(page.InRow("gdvOpenContractor", "SPI-1", "cbSelect"), "on").Click("btnSave");
            Assert.Contains("Update successful", page.Alerts);
            // Ordered SPI-1 A, SPI-1 B, SPI-2 A: ticking SPI-1's row moves both of its work areas
            // from 4 to 6.
            Assert.Equal("6,6,4", site.Sql("SELECT GROUP_CONCAT(WORK_STATUS_ID ORDER BY WORK_AREA_DESC) FROM WORK_AREA WHERE WORK_AREA_DESC LIKE 'SPI-_ %'"));

            // After switching the radio to close, the unit and year are chosen again before the
            // grid is used.
            page = Select(page.Set("grpInspection", "rbt_close").Event("rbt_close"), "SprayPI BU", Year, null);
            Assert.Contains("INSPECTION CLOSE", page.Html);
            List<string> sheet = page.Click("btnExportExcel").SheetTexts;
            Assert.Contains("SprayPI BU", sheet);
            Assert.Contains("SPI-1", sheet);
            page = page.Set(page.InRow("gdvOpenContractor", "SPI-1", "cbSelect"), "on").Click("btnSave");
            Assert.Contains("Update successful", page.Alerts);
            // Closing the inspection moves SPI-1's two work areas from 6 to 8; SPI-2 A is still at
            // 4.
            Assert.Equal("8,8,4", site.Sql("SELECT GROUP_CONCAT(WORK_STATUS_ID ORDER BY WORK_AREA_DESC) FROM WORK_AREA WHERE WORK_AREA_DESC LIKE 'SPI-_ %'"));
        }

        [Fact]
        public void InspectionNamesTheEventCodeWhoseWorkHasMovedOn()
        {
            BusinessUnit("SprayPI2 BU");
            EventCode("SPI-3", "SprayPI2 BU");
            WorkArea("SPI-3 A", "SPI-3", 4, Year, "SPI Crew");
            // The page is loaded while SPI-3 A is at 4, so its row can be ticked.
            WebPage page = Select(WebPage.Get(site, "editor", "SprayOpenCloseforInspection.aspx"), "SprayPI2 BU", Year, null);
            // The status changes after the page has loaded, so the save meets a row that is no
            // longer in the state the grid showed.
            site.Sql("UPDATE WORK_AREA SET WORK_STATUS_ID = 6 WHERE WORK_AREA_DESC = 'SPI-3 A'");

            page = page.Set(page.InRow("gdvOpenContractor", "SPI-3", "cbSelect"), "on").Click("btnSave");

            Assert.Contains("The following event code could not be updated:SPI-3", page.Alerts);
            // A failed save leaves the newer status 6 in place.
            Assert.Equal(6, site.Sql("SELECT WORK_STATUS_ID FROM WORK_AREA WHERE WORK_AREA_DESC = 'SPI-3 A'"));
        }

        [Fact]
        public void ClosesWorkWhoseInspectionIsClosedAndExportsIt()
        {
            BusinessUnit("SprayCL BU");
            EventCode("SCL-1", "SprayCL BU");
            // The four work areas of one event code have statuses 8, 12, 7 and 6.
            WorkArea("SCL-1 A", "SCL-1", 8, Year, "SCL Crew");
            WorkArea("SCL-1 B", "SCL-1", 12, Year, "SCL Crew");
            WorkArea("SCL-1 C", "SCL-1", 7, Year, "SCL Crew");
            WorkArea("SCL-1 D", "SCL-1", 6, Year, "SCL Crew");
            WebPage page = Select(WebPage.Get(site, "editor", "SprayClose.aspx"), "SprayCL BU", Year, "SCL-1");
            // This combined status text is both the grid row's label and the key that InRow uses
            // below.
            Assert.Contains("Inspection Closed, Re-treatment Inspection Closed", page.Html);
            List<string> sheet = page.Click("btnExportExcel").SheetTexts;
            Assert.Contains("SCL-1", sheet);
            Assert.Contains("Inspection Closed, Re-treatment Inspection Closed", sheet);

            // Ticking that one row closes every work area it covers.
            page = page.Set(page.InRow("gdvCloseProject", "Inspection Closed", "cbSelect"), "on").Click("btnSubmit");

            Assert.Contains("Update successful", page.Alerts);
            // Ordered A to D: the 8 and the 12 both become 7, C was already 7, and D stays at 6.
            Assert.Equal("7,7,7,6", site.Sql("SELECT GROUP_CONCAT(WORK_STATUS_ID ORDER BY WORK_AREA_DESC) FROM WORK_AREA WHERE WORK_AREA_DESC LIKE 'SCL-1 %'"));
            // After the submit the page no longer has a submit button.
            Assert.DoesNotContain(page.NameOf("btnSubmit"), page.Html);
        }

        [Fact]
        public void CloseOffersNoSubmitToAUserWhoMayOnlyView()
        {
            // The editor may only view the page here; the constructor gives level 3 back.
            site.Grant("VMT_EDIT", "Close Spray Project/Event", 1);
            // The grant in the line above runs after the constructor's level 3, so it is the one
            // in force for this test.
            BusinessUnit("SprayCL3 BU");
            EventCode("SCL-3", "SprayCL3 BU");
            WorkArea("SCL-3 A", "SCL-3", 8, Year);
            WebPage page = Select(WebPage.Get(site, "editor", "SprayClose.aspx"), "SprayCL3 BU", Year, "SCL-3");

            // The description is shown, so the page still renders the event code for a user who
            // may only view.
            Assert.Contains("SCL-3 spray", page.Html);
            Assert.DoesNotContain(page.NameOf("btnSubmit"), page.Html);
        }

        [Fact]
        public void CloseNamesTheEventCodeWhoseWorkHasMovedOn()
        {
            BusinessUnit("SprayCL2 BU");
            EventCode("SCL-2", "SprayCL2 BU");
            WorkArea("SCL-2 A", "SCL-2", 8, Year);
            // The page loads while SCL-2 A is at 8; the change to 9 happens afterwards, as in the
            // inspection test.
            WebPage page = Select(WebPage.Get(site, "editor", "SprayClose.aspx"), "SprayCL2 BU", Year, "SCL-2");
            site.Sql("UPDATE WORK_AREA SET WORK_STATUS_ID = 9 WHERE WORK_AREA_DESC = 'SCL-2 A'");

            page = page.Set(page.InRow("gdvCloseProject", "SCL-2", "cbSelect"), "on").Click("btnSubmit");

            Assert.Contains("The following event code could not be updated:SCL-2", page.Alerts);
            // The refused close leaves the newer status 9 in place.
            Assert.Equal(9, site.Sql("SELECT WORK_STATUS_ID FROM WORK_AREA WHERE WORK_AREA_DESC = 'SCL-2 A'"));
        }

        // Chooses the business unit, the year and (unless null) the event code, as a user does.
        private static WebPage Select(WebPage page, string businessUnit, int year, string eventCode)
        {
            // Each Choose is followed by its Event, because the year list depends on the unit and
            // the event code list on both. A null eventCode leaves the grid showing all of the
            // unit's codes.
            page = page.Choose("ddlBUnit", businessUnit).Event("ddlBUnit");
            page = page.Choose("ddlYear", year.ToString()).Event("ddlYear");
            return eventCode == null ? page : page.Choose("ddlEventCode", eventCode).Event("ddlEventCode");
        }

        private void BusinessUnit(string name)
        {
            // A plain insert, so each test needs a unit name of its own; EventCode looks the unit
            // up by name.
            site.Sql("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES (@p0)", name);
        }

        private void EventCode(string code, string businessUnit)
        {
            // INSERT ... SELECT adds one spray event code (program S) for each unit with that
            // name, and none if there is no such unit. Its description is the code plus " spray",
            // which the pages and assertions look for.
            site.Sql("INSERT INTO EVENT_CODE (EVENT_CODE, EVENT_CODE_DESCRIPTION, BUSINESS_UNIT_ID, PROGRAM) SELECT @p0, CONCAT(@p0, ' spray'), BUSINESS_UNIT_ID, 'S' FROM BUSINESS_UNIT WHERE BUSINESS_UNIT_NAME = @p1", code, businessUnit);
        }

        /// <summary>
        /// The status and year are stored as given; other cycle fields are left NULL, so the
        /// SprayCycle tests set them with their own UPDATEs.
        /// </summary>
        private void WorkArea(string name, string eventCode, int status, int year, string contractor = null)
        {
            if (contractor != null)
            {
                // INSERT IGNORE lets several work areas name the same contractor.
                site.Sql("INSERT IGNORE INTO COMPANY (COMPANY_NAME) VALUES (@p0)", contractor);
            }
            // The company subquery matches nothing when contractor is null, so COMPANY_ID is NULL.
            // An unknown event code inserts no row at all.
            site.Sql("INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID, WORK_STATUS_ID, WORK_YEAR, COMPANY_ID) SELECT @p0, EVENT_CODE_ID, @p2, @p3, (SELECT COMPANY_ID FROM COMPANY WHERE COMPANY_NAME = @p4) FROM EVENT_CODE WHERE EVENT_CODE = @p1", name, eventCode, status, year, contractor);
        }

        // Rates (rate type 1) of the work areas' contractor, as the rate pages keep them.
        private void Rates(params string[] workAreas)
        {
            foreach (string workArea in workAreas)
            {
                // Each rate copies the work area's WORK_YEAR, COMPANY_ID and event code with an
                // amount of 100. It has to follow WorkArea, because a work area without a
                // contractor would give a rate with no company.
                site.Sql("INSERT INTO WA_COMPANY_RATES (RATE_YEAR_ID, RATE_TYPE_ID, COMPANY_ID, EVENT_CODE_ID, WORK_AREA_ID, RATE_TYPE_AMOUNT) SELECT WORK_YEAR, 1, COMPANY_ID, EVENT_CODE_ID, WORK_AREA_ID, 100 FROM WORK_AREA WHERE WORK_AREA_DESC = @p0", workArea);
            }
        }
    }
}
