/*
 * Exercises Company.aspx through the shared Site fixture as two users: "viewer", who holds no
 * grant, and "editor", whose VMT_EDIT group gets level 3 on the Companies page. Each test fills
 * form fields by control name and clicks buttons or raises postback events. It then checks the
 * page's alert texts against the COMPANY rows read back by SQL. Tests in the "Site" collection run
 * one after another, not in parallel, and share one database.
 */
using System.Net;
using Xunit;

namespace VMT.Tests
{
    [Collection("Site")]
    public class CompanyTests
    {
        private readonly Site site;

        public CompanyTests(Site site)
        {
            this.site = site;
            // xUnit builds a new instance for every test, so this grant is made again before each
            // one.
            site.Grant("VMT_EDIT", "Companies", 3);
        }

        [Fact]
        public void UserWithoutAccessLandsOnTheHomePage()
        {
            WebPage page = WebPage.Get(site, "viewer", "Company.aspx");

            // Without a grant the page answers with a 302 redirect to Default.aspx instead of its
            // content.
            Assert.Equal(HttpStatusCode.Found, page.Status);
            Assert.EndsWith("/Default.aspx", page.Location);
        }

        [Fact]
        public void AddsUpdatesAndDeletesACompany()
        {
            WebPage page = WebPage.Get(site, "editor", "Company.aspx")
                .Set("txt_CompanyName", "Tree Cutters Inc").Set("txt_CompanyPhone", "555-0101").Click("btn_add");
            Assert.Contains("INSERT successful", page.Alerts);
            // The query also checks that the page recorded the signed-in user in upper case:
            // "editor" is stored as EDITOR.
            object id = site.Sql("SELECT COMPANY_ID FROM COMPANY WHERE COMPANY_NAME = 'Tree Cutters Inc' AND LAST_UPDATED_USER_ID = 'EDITOR'");
            Assert.NotNull(id);

            int row = page.RowOf("gdv_Company", "Tree Cutters Inc");
            // Select$n is GridView's select command for row n. The same index is used again after
            // the rename, so the renamed company must keep its row.
            page = page.Event("gdv_Company", "Select$" + row);
            Assert.Contains("value=\"Tree Cutters Inc\"", page.Html);
            page = page.Set("txt_CompanyName", "Tree Cutters LLC").Click("btn_add");
            Assert.Contains("UPDATE successful", page.Alerts);
            Assert.Equal("Tree Cutters LLC", site.Sql("SELECT COMPANY_NAME FROM COMPANY WHERE COMPANY_ID = @p0", id));

            page = page.Event("gdv_Company", "Select$" + row).Click("btn_delete");
            Assert.Contains("DELETE successful", page.Alerts);
            Assert.Null(site.Sql("SELECT COMPANY_ID FROM COMPANY WHERE COMPANY_ID = @p0", id));
        }

        [Fact]
        public void RefusesABlankNameAndANameThatExists()
        {
            WebPage page = WebPage.Get(site, "editor", "Company.aspx");

            Assert.Contains("Company name could not be blank!", page.Click("btn_add").Alerts);
            // No test here inserts "Utility Inspection", so it must already exist in the database
            // the site starts with.
            Assert.Contains("Company name already exists", page.Set("txt_CompanyName", "Utility Inspection").Click("btn_add").Alerts);
        }

        [Fact]
        public void KeepsACompanyThatHasEmployees()
        {
            site.Sql("INSERT INTO COMPANY (COMPANY_NAME) VALUES ('Crew Co')");
            site.Sql("INSERT INTO EMPLOYEE (COMPANY_ID, EMPLOYEE_NAME) SELECT COMPANY_ID, 'Pat Crew' FROM COMPANY WHERE COMPANY_NAME = 'Crew Co'");
            WebPage page = WebPage.Get(site, "editor", "Company.aspx");

            page = page.Event("gdv_Company", "Select$" + page.RowOf("gdv_Company", "Crew Co")).Click("btn_delete");

            Assert.Contains("Company could not be deleted as it has employees", page.Alerts);
        }

        [Fact]
        public void TellsThatADeleteFailedAndShowsNothingStaleForACompanyDeletedMeanwhile()
        {
            // Busy Haulers has a work area but no employees, so the page's employee check lets the
            // delete through, and it ends in the general "DELETE failed" alert. LAST_INSERT_ID()
            // in the batch hands the new event code's key to the work area.
            site.Sql("INSERT INTO COMPANY (COMPANY_NAME, COMPANY_PHONE) VALUES ('Busy Haulers Ltd', '555-0102'), ('Gone Mowers Ltd', NULL); " +
                "INSERT INTO EVENT_CODE (EVENT_CODE, BUSINESS_UNIT_ID) VALUES ('CO-HAULERS', 1); " +
                "INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID, COMPANY_ID) SELECT 'Haulers WA', LAST_INSERT_ID(), COMPANY_ID FROM COMPANY WHERE COMPANY_NAME = 'Busy Haulers Ltd'");
            WebPage page = WebPage.Get(site, "editor", "Company.aspx");

            page = page.Event("gdv_Company", "Select$" + page.RowOf("gdv_Company", "Busy Haulers Ltd")).Click("btn_delete");
            Assert.Contains("DELETE failed", page.Alerts);
            Assert.NotNull(site.Sql("SELECT COMPANY_ID FROM COMPANY WHERE COMPANY_NAME = 'Busy Haulers Ltd'"));

            // Deleting Gone Mowers behind the page's back leaves its row on screen; selecting it
            // must not leave the last selection's name or phone in the form.
            site.Sql("DELETE FROM COMPANY WHERE COMPANY_NAME = 'Gone Mowers Ltd'");
            page = page.Event("gdv_Company", "Select$" + page.RowOf("gdv_Company", "Gone Mowers Ltd"));
            Assert.DoesNotContain("value=\"Busy Haulers Ltd\"", page.Html);
            Assert.DoesNotContain("value=\"555-0102\"", page.Html);
        }

        [Fact]
        public void HelpPageOpens()
        {
            WebPage page = WebPage.Get(site, "viewer", "help.aspx");

            Assert.Equal(HttpStatusCode.OK, page.Status);
            Assert.Contains("For assistance: Please contact this application's technical expert, VMT Support either via email at vmt.support@example.com or via phone at 555-0100.", page.Html);
        }
    }
}
