/*
 * Drives the reference data pages as the editor and viewer through the shared Site, checking each
 * page's add, update and delete alerts and then the rows they leave in the database. The
 * constructor grants the editor level 3 on every page title used and the viewer level 1 on two of
 * them. Tests seed rows by SQL with a per-page name prefix, select grid rows through Select, post
 * the forms, and read the results back by SQL and from the HTML. Several tests change rows behind
 * an open page to check that a failed save is reported and that nothing of a deleted row is still
 * shown.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace VMT.Tests
{
    /// <summary>
    /// The reference data pages: employees of a company, companies and employees of a business
    /// unit, trim event codes, work statuses, flight types and the inspection issue lists.
    /// </summary>
    [Collection("Site")]
    public class ReferenceDataTests
    {
        private readonly Site site;

        public ReferenceDataTests(Site site)
        {
            this.site = site;
            // The editor gets level 3 on every page these tests use.
            foreach (string title in new[] { "Employee Company", "Company Business Unit", "Employee Business Unit", "EventCode", "Work Status",
                "Flight Types", "Inspection Issue Types", "Issue Sub-Type", "Inspection Issue Status" })
            {
                site.Grant("VMT_EDIT", title, 3);
            }
            // The viewer gets level 1 on only these two pages, which the full-access test relies
            // on.
            site.Grant("VMT_VIEW", "Flight Types", 1);
            site.Grant("VMT_VIEW", "Inspection Issue Status", 1);
        }

        private static WebPage Select(WebPage page, string grid, string text)
        {
            // RowOf finds the row holding the text, and the grid's Select$ command is posted with
            // that row's index.
            return page.Event(grid, "Select$" + page.RowOf(grid, text));
        }

        // The options of a dropdown or list box, as HTML.
        private static string Options(WebPage page, string id)
        {
            // Matches the select element by its form name, which NameOf gives because it can
            // differ from the id, and takes the HTML between its tags. Singleline lets the options
            // span lines.
            return Regex.Match(page.Html, "<select[^>]*name=\"" + Regex.Escape(page.NameOf(id)) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
        }

        [Fact]
        public void AddsUpdatesAndDeletesAnEmployeeOfTheChosenCompany()
        {
            // There are two companies, and only the second has an employee, so the first company's
            // grid must not list it.
            site.Sql("INSERT INTO COMPANY (COMPANY_NAME) VALUES ('RefEmp Crew A'), ('RefEmp Crew B')");
            site.Sql("INSERT INTO EMPLOYEE (COMPANY_ID, EMPLOYEE_NAME) SELECT COMPANY_ID, 'RefEmp Other' FROM COMPANY WHERE COMPANY_NAME = 'RefEmp Crew B'");
            WebPage page = WebPage.Get(site, "editor", "Emp_Company.aspx").Choose("ddl_c0mpany", "RefEmp Crew A").Event("ddl_c0mpany");

            // The add stores the name and network id under the chosen company, and the query below
            // checks all three.
            page = page.Set("txt_EmployeeName", "RefEmp Pat").Set("txt_txtempemailid", "pat@crew.example").Set("txt_empNetworkID", "REFPAT").Click("btn_add");
            Assert.Contains("INSERT successful", page.Alerts);
            object id = site.Sql("SELECT E.EMPLOYEE_ID FROM EMPLOYEE E JOIN COMPANY C ON C.COMPANY_ID = E.COMPANY_ID WHERE E.EMPLOYEE_NAME = 'RefEmp Pat' AND C.COMPANY_NAME = 'RefEmp Crew A' AND E.EMPLOYEE_NETWORK_ID = 'REFPAT'");
            Assert.NotNull(id);
            Assert.DoesNotContain("RefEmp Other", page.Html);

            // Selecting the row loads its e-mail into the form, and btn_add then updates instead
            // of inserting.
            page = Select(page, "gdv_Company", "RefEmp Pat");
            Assert.Contains("value=\"pat@crew.example\"", page.Html);
            page = page.Set("txt_EmployeeName", "RefEmp Pat Lee").Click("btn_add");
            Assert.Contains("UPDATE successful", page.Alerts);
            Assert.Equal("RefEmp Pat Lee", site.Sql("SELECT EMPLOYEE_NAME FROM EMPLOYEE WHERE EMPLOYEE_ID = @p0", id));

            // A business unit link is added directly, so the delete has to remove the employee's
            // links as well as the employee.
            site.Sql("INSERT INTO BUSINESS_UNIT_EMPLOYEE (BUSINESS_UNIT_ID, EMPLOYEE_ID) VALUES (1, @p0)", id);
            page = Select(page, "gdv_Company", "RefEmp Pat Lee").Click("btn_delete");
            Assert.Contains("DELETE successful", page.Alerts);
            Assert.Null(site.Sql("SELECT EMPLOYEE_ID FROM EMPLOYEE WHERE EMPLOYEE_ID = @p0", id));
            Assert.Null(site.Sql("SELECT EMPLOYEE_ID FROM BUSINESS_UNIT_EMPLOYEE WHERE EMPLOYEE_ID = @p0", id));
        }

        [Fact]
        public void RefusesABlankEmployeeNameABadEmailAndANetworkIdThatExists()
        {
            // An employee already holds network id REFTAKEN, so using it again must be refused.
            site.Sql("INSERT INTO EMPLOYEE (COMPANY_ID, EMPLOYEE_NAME, EMPLOYEE_NETWORK_ID) VALUES (1, 'RefEmp Taken', 'REFTAKEN')");
            WebPage page = WebPage.Get(site, "editor", "Emp_Company.aspx");

            Assert.Contains("Employee name could not be blank!", page.Click("btn_add").Alerts);
            // The e-mail is checked when its own box posts back, before any save.
            Assert.Contains("Not a Valid Email Address!", page.Set("txt_txtempemailid", "pat at crew").Event("txt_txtempemailid").Alerts);
            // The bad e-mail is cleared first, so only the network id can cause a refusal.
            page = page.Set("txt_txtempemailid", "").Set("txt_EmployeeName", "RefEmp Second").Set("txt_empNetworkID", "REFTAKEN").Click("btn_add");
            Assert.Contains("Employee Network ID already exists", page.Alerts);
        }

        [Fact]
        public void AssignsACompanyToABusinessUnitAndRemovesIt()
        {
            site.Sql("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES ('RefBU Companies')");
            site.Sql("INSERT INTO COMPANY (COMPANY_NAME) VALUES ('RefBU Crew')");
            object company = site.Sql("SELECT COMPANY_ID FROM COMPANY WHERE COMPANY_NAME = 'RefBU Crew'");
            WebPage page = WebPage.Get(site, "editor", "Company_businessunit.aspx").Choose("ddl_BUnit", "RefBU Companies").Event("ddl_BUnit");
            // Delete with nothing chosen in the unit's list box raises this alert.
            Assert.Contains("Choose Company to Add", page.Click("btn_delete").Alerts);

            page = page.Choose("ddl_company", "RefBU Crew").Click("btn_add");
            Assert.Contains("INSERT successful", page.Alerts);
            Assert.Equal(1L, site.Sql("SELECT COUNT(*) FROM BUSINESS_UNIT_COMPANY L JOIN BUSINESS_UNIT B ON B.BUSINESS_UNIT_ID = L.BUSINESS_UNIT_ID WHERE B.BUSINESS_UNIT_NAME = 'RefBU Companies' AND L.COMPANY_ID = @p0", company));
            // An assigned company leaves the dropdown and shows in the unit's list box.
            Assert.DoesNotContain("RefBU Crew", Options(page, "ddl_company"));
            Assert.Contains("RefBU Crew", Options(page, "lst_BUnitCompany"));

            // List box entries are valued by COMPANY_ID, so the id picks the entry to remove.
            page = page.Set("lst_BUnitCompany", company.ToString()).Click("btn_delete");
            Assert.Contains("DELETE successful", page.Alerts);
            Assert.Null(site.Sql("SELECT COMPANY_ID FROM BUSINESS_UNIT_COMPANY WHERE COMPANY_ID = @p0", company));

            // There is no company filter, so every company is linked to the unit. The dropdown is
            // then empty and add asks for a choice.
            site.Sql("INSERT INTO BUSINESS_UNIT_COMPANY (BUSINESS_UNIT_ID, COMPANY_ID) SELECT B.BUSINESS_UNIT_ID, C.COMPANY_ID FROM BUSINESS_UNIT B, COMPANY C WHERE B.BUSINESS_UNIT_NAME = 'RefBU Companies'");
            page = WebPage.Get(site, "editor", "Company_businessunit.aspx").Choose("ddl_BUnit", "RefBU Companies").Event("ddl_BUnit");
            Assert.Contains("Choose Company!", page.Click("btn_add").Alerts);
        }

        [Fact]
        public void AssignsAnEmployeeToABusinessUnitAndRemovesIt()
        {
            site.Sql("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES ('RefBU Employees')");
            site.Sql("INSERT INTO EMPLOYEE (COMPANY_ID, EMPLOYEE_NAME) VALUES (1, 'RefBU Kim')");
            object employee = site.Sql("SELECT EMPLOYEE_ID FROM EMPLOYEE WHERE EMPLOYEE_NAME = 'RefBU Kim'");
            WebPage page = WebPage.Get(site, "editor", "Emp_businessunit.aspx").Choose("ddl_BUnit", "RefBU Employees").Event("ddl_BUnit");

            // The dropdown shows the employee's name with a company name in parentheses, and the
            // list box uses the same text.
            page = page.Choose("ddl_emp", "RefBU Kim (Utility Inspection)").Click("btn_add");
            Assert.Contains("INSERT successful", page.Alerts);
            Assert.Equal("RefBU Employees", site.Sql("SELECT B.BUSINESS_UNIT_NAME FROM BUSINESS_UNIT_EMPLOYEE L JOIN BUSINESS_UNIT B ON B.BUSINESS_UNIT_ID = L.BUSINESS_UNIT_ID WHERE L.EMPLOYEE_ID = @p0", employee));

            page = page.Choose("lst_BUnitEmp", "RefBU Kim (Utility Inspection)").Click("btn_delete");
            Assert.Contains("DELETE successful", page.Alerts);
            Assert.Null(site.Sql("SELECT EMPLOYEE_ID FROM BUSINESS_UNIT_EMPLOYEE WHERE EMPLOYEE_ID = @p0", employee));
        }

        [Fact]
        public void AddsUpdatesAndDeletesATrimEventCode()
        {
            site.Sql("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES ('RefEC Unit')");
            site.Sql("INSERT INTO DISTRICT (DISTRICT_NAME) VALUES ('RefEC North'), ('RefEC South')");
            WebPage page = WebPage.Get(site, "editor", "EventCode.aspx");

            // District, code and date are posted together. The date is typed month/day/year, and
            // the query finds it stored as a date with program T.
            page = page.Choose("ddl_BUnit", "RefEC Unit").Choose("ddl_District", "RefEC North").Set("txt_EventCode", "RefEC-100").Set("txt_ProjectTrimDate", "03/15/2026").Click("btn_add");
            Assert.Contains("INSERT successful", page.Alerts);
            object id = site.Sql("SELECT E.EVENT_CODE_ID FROM EVENT_CODE E JOIN BUSINESS_UNIT B ON B.BUSINESS_UNIT_ID = E.BUSINESS_UNIT_ID JOIN DISTRICT D ON D.DISTRICT_ID = E.DISTRICT_ID " +
                "WHERE E.EVENT_CODE = 'RefEC-100' AND E.PROGRAM = 'T' AND E.PROJ_TRIM_DATE = '2026-03-15' AND B.BUSINESS_UNIT_NAME = 'RefEC Unit' AND D.DISTRICT_NAME = 'RefEC North'");
            Assert.NotNull(id);

            page = Select(page, "gdv_EventCode", "RefEC-100");
            Assert.Contains("value=\"03/15/2026\"", page.Html);
            // Clearing the date on update stores NULL, and the district changes to South.
            page = page.Choose("ddl_District", "RefEC South").Set("txt_ProjectTrimDate", "").Click("btn_add");
            Assert.Contains("UPDATE successful", page.Alerts);
            Assert.Equal(1L, site.Sql("SELECT COUNT(*) FROM EVENT_CODE E JOIN DISTRICT D ON D.DISTRICT_ID = E.DISTRICT_ID WHERE E.EVENT_CODE_ID = @p0 AND D.DISTRICT_NAME = 'RefEC South' AND E.PROJ_TRIM_DATE IS NULL", id));

            page = Select(page, "gdv_EventCode", "RefEC-100").Click("btn_delete");
            Assert.Contains("DELETE successful", page.Alerts);
            Assert.Null(site.Sql("SELECT EVENT_CODE_ID FROM EVENT_CODE WHERE EVENT_CODE_ID = @p0", id));
        }

        [Fact]
        public void RefusesABlankEventCodeABadDateAndACodeThatExistsAndKeepsACodeWithWorkAreas()
        {
            // A spray code, and a trim code that has a work area.
            site.Sql("INSERT INTO EVENT_CODE (EVENT_CODE, BUSINESS_UNIT_ID, PROGRAM) VALUES ('RefEC-Spray', 1, 'S'), ('RefEC-Worked', 1, 'T')");
            site.Sql("INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID) SELECT 'RefEC WA', EVENT_CODE_ID FROM EVENT_CODE WHERE EVENT_CODE = 'RefEC-Worked'");
            WebPage page = WebPage.Get(site, "editor", "EventCode.aspx");

            Assert.Contains("Event code could not be blank!", page.Click("btn_add").Alerts);
            // A day-first date is refused.
            Assert.Contains("Invalida date!", page.Set("txt_EventCode", "RefEC-200").Set("txt_ProjectTrimDate", "31/01/2026").Click("btn_add").Alerts);
            // The spray code's name counts as taken, yet the grid, read from gdv_EventCode
            // onwards, never lists it.
            Assert.Contains("Event code already exists", page.Set("txt_EventCode", "RefEC-Spray").Set("txt_ProjectTrimDate", "").Click("btn_add").Alerts);
            Assert.DoesNotContain("RefEC-Spray", page.Html.Substring(page.Html.IndexOf("gdv_EventCode\"")));

            // A code with work areas is kept: delete shows no alert and the row stays.
            page = Select(page, "gdv_EventCode", "RefEC-Worked").Click("btn_delete");
            Assert.Empty(page.Alerts);
            Assert.NotNull(site.Sql("SELECT EVENT_CODE_ID FROM EVENT_CODE WHERE EVENT_CODE = 'RefEC-Worked'"));
        }

        // Adds a row through a one-field list page, renames it and deletes it.
        private void AddsRenamesAndDeletes(string path, string name, string table, string idColumn, string nameColumn)
        {
            // The list pages share txt_desc, gdv_list, btn_add and btn_delete, so one routine
            // covers them all. The saved row is found by name and by the editor's user id.
            WebPage page = WebPage.Get(site, "editor", path).Set("txt_desc", name).Click("btn_add");
            Assert.Contains("INSERT successful", page.Alerts);
            object id = site.Sql("SELECT " + idColumn + " FROM " + table + " WHERE " + nameColumn + " = @p0 AND LAST_UPDATED_USER_ID = 'EDITOR'", name);
            Assert.NotNull(id);

            page = Select(page, "gdv_list", name);
            Assert.Contains("value=\"" + name + "\"", page.Html);
            // The row is still selected, so btn_add renames it, and the id read above must now
            // carry the new name.
            page = page.Set("txt_desc", name + " 2").Click("btn_add");
            Assert.Contains("UPDATE successful", page.Alerts);
            Assert.Equal(name + " 2", site.Sql("SELECT " + nameColumn + " FROM " + table + " WHERE " + idColumn + " = @p0", id));

            page = Select(page, "gdv_list", name + " 2").Click("btn_delete");
            Assert.Contains("DELETE successful", page.Alerts);
            Assert.Null(site.Sql("SELECT " + idColumn + " FROM " + table + " WHERE " + idColumn + " = @p0", id));
        }

        [Fact]
        public void AddsUpdatesAndDeletesAWorkStatus()
        {
            AddsRenamesAndDeletes("Work_status.aspx", "RefWS Crew Booked", "WORK_STATUS", "WORK_STATUS_ID", "WORK_STATUS_DESCRIPTION");
        }

        [Fact]
        public void AddsUpdatesAndDeletesAFlightType()
        {
            AddsRenamesAndDeletes("Flight_type.aspx", "RefFT Patrol", "FLIGHT_TYPE", "FLIGHT_TYPE_ID", "FLIGHT_TYPE_DESC");
        }

        [Fact]
        public void AddsUpdatesAndDeletesAnInspectionIssueStatus()
        {
            AddsRenamesAndDeletes("Inspection_issues.aspx", "RefIS Pending", "ISSUE_STATUS", "ISSUE_STATUS_ID", "ISSUE_STATUS_NAME");
        }

        [Fact]
        public void ListsRefuseABlankNameAndANameThatExists()
        {
            site.Sql("INSERT INTO FLIGHT_TYPE (FLIGHT_TYPE_DESC) VALUES ('RefFT Taken')");
            site.Sql("INSERT INTO ISSUE_STATUS (ISSUE_STATUS_NAME) VALUES ('RefIS Taken')");
            site.Sql("INSERT INTO ISSUE_GROUP (ISSUE_GROUP_NAME) VALUES ('RefIT Taken Group')");
            site.Sql("INSERT INTO ISSUE_TYPE (ISSUE_TYPE, ISSUE_GROUP_ID) SELECT 'RefIT Taken', ISSUE_GROUP_ID FROM ISSUE_GROUP WHERE ISSUE_GROUP_NAME = 'RefIT Taken Group'");
            // Each row holds the page, its name box, a name already taken, the blank alert and the
            // duplicate alert. New is not inserted here, so a work status of that name has to
            // exist already.
            string[,] pages =
            {
                { "Work_status.aspx", "txt_desc", "New", "Work Status could not be blank!", "Work Status already exists" },
                { "Flight_type.aspx", "txt_desc", "RefFT Taken", "Flight type could not be blank!", "Flight type already exists" },
                { "Inspection_issues.aspx", "txt_desc", "RefIS Taken", "Inspection Issue Status could not be blank!", "Inspection Issue Status already exists" },
                { "InspectionIsuueTypes.aspx", "txtIssueType", "RefIT Taken", "Issue type could not be blank!", "Issue type already exists" },
            };
            // Each page is posted blank first and then with the taken name, both from the same
            // loaded page.
            for (int i = 0; i < pages.GetLength(0); i++)
            {
                WebPage page = WebPage.Get(site, "editor", pages[i, 0]);
                Assert.Contains(pages[i, 3], page.Click("btn_add").Alerts);
                Assert.Contains(pages[i, 4], page.Set(pages[i, 1], pages[i, 2]).Click("btn_add").Alerts);
            }
        }

        [Fact]
        public void TellsThatASaveFailed()
        {
            // A name of spaces alone is sent as NULL, which the name columns refuse.
            foreach (string[] list in new[] { new[] { "Flight_type.aspx", "txt_desc" }, new[] { "Inspection_issues.aspx", "txt_desc" }, new[] { "InspectionIsuueTypes.aspx", "txtIssueType" } })
            {
                // Two spaces get past the blank check and fail only at the insert.
                Assert.Contains("INSERT failed", WebPage.Get(site, "editor", list[0]).Set(list[1], "  ").Click("btn_add").Alerts);
            }

            // Another user deletes the company or the issue type meanwhile.
            site.Sql("INSERT INTO COMPANY (COMPANY_NAME) VALUES ('RefBU Gone Crew')");
            // The company is chosen before it is deleted, so the add refers to a row that has
            // gone.
            WebPage page = WebPage.Get(site, "editor", "Company_businessunit.aspx").Choose("ddl_company", "RefBU Gone Crew");
            site.Sql("DELETE FROM COMPANY WHERE COMPANY_NAME = 'RefBU Gone Crew'");
            Assert.Contains("INSERT failed", page.Click("btn_add").Alerts);

            site.Sql("INSERT INTO ISSUE_GROUP (ISSUE_GROUP_NAME) VALUES ('RefST Gone Group')");
            site.Sql("INSERT INTO ISSUE_TYPE (ISSUE_TYPE, ISSUE_GROUP_ID) SELECT 'RefST Gone', ISSUE_GROUP_ID FROM ISSUE_GROUP WHERE ISSUE_GROUP_NAME = 'RefST Gone Group'");
            // The issue type is posted as chosen and then deleted, so the subtype insert names a
            // type that no longer exists.
            page = WebPage.Get(site, "editor", "IssueSubtypes.aspx").Choose("ddlIssueTypeId", "RefST Gone").Event("ddlIssueTypeId");
            site.Sql("DELETE FROM ISSUE_TYPE WHERE ISSUE_TYPE = 'RefST Gone'");
            Assert.Contains("INSERT failed", page.Set("txtSubType", "RefST Moss").Click("btn_add").Alerts);
        }

        [Fact]
        public void ShowsNothingStaleForARowDeletedMeanwhile()
        {
            site.Sql("INSERT INTO FLIGHT_TYPE (FLIGHT_TYPE_DESC) VALUES ('RefFT Kept'), ('RefFT Gone')");
            site.Sql("INSERT INTO ISSUE_STATUS (ISSUE_STATUS_NAME) VALUES ('RefIS Kept'), ('RefIS Gone')");
            site.Sql("INSERT INTO ISSUE_GROUP (ISSUE_GROUP_NAME) VALUES ('RefIT Stale Group')");
            // A cross join with a two-row derived table creates Kept and Gone under the same
            // group. The event code insert below does the same with the district.
            site.Sql("INSERT INTO ISSUE_TYPE (ISSUE_TYPE, ISSUE_GROUP_ID) SELECT N, ISSUE_GROUP_ID FROM ISSUE_GROUP, (SELECT 'RefIT Kept' AS N UNION SELECT 'RefIT Gone') T WHERE ISSUE_GROUP_NAME = 'RefIT Stale Group'");
            site.Sql("INSERT INTO DISTRICT (DISTRICT_NAME) VALUES ('RefEC Stale District')");
            site.Sql("INSERT INTO EVENT_CODE (EVENT_CODE, BUSINESS_UNIT_ID, DISTRICT_ID) SELECT N, 1, DISTRICT_ID FROM DISTRICT, (SELECT 'RefEC Kept' AS N UNION SELECT 'RefEC Gone') T WHERE DISTRICT_NAME = 'RefEC Stale District'");
            // Each row holds the page, its grid, the name prefix, and the SQL that deletes Gone
            // while the page is open.
            string[,] lists =
            {
                { "Flight_type.aspx", "gdv_list", "RefFT", "DELETE FROM FLIGHT_TYPE WHERE FLIGHT_TYPE_DESC = 'RefFT Gone'" },
                { "Inspection_issues.aspx", "gdv_list", "RefIS", "DELETE FROM ISSUE_STATUS WHERE ISSUE_STATUS_NAME = 'RefIS Gone'" },
                { "InspectionIsuueTypes.aspx", "gdv_list", "RefIT", "DELETE FROM ISSUE_TYPE WHERE ISSUE_TYPE = 'RefIT Gone'" },
                { "EventCode.aspx", "gdv_EventCode", "RefEC", "DELETE FROM EVENT_CODE WHERE EVENT_CODE = 'RefEC Gone'" },
            };
            for (int i = 0; i < lists.GetLength(0); i++)
            {
                // Selecting Kept fills the form with its name.
                WebPage page = Select(WebPage.Get(site, "editor", lists[i, 0]), lists[i, 1], lists[i, 2] + " Kept");
                Assert.Contains("value=\"" + lists[i, 2] + " Kept\"", page.Html);
                site.Sql(lists[i, 3]);
                // Gone is still in the page's grid but has been deleted, so selecting it must
                // clear the form and not leave Kept's name behind.
                Assert.DoesNotContain("value=\"" + lists[i, 2] + " Kept\"", Select(page, lists[i, 1], lists[i, 2] + " Gone").Html);
            }
        }

        [Fact]
        public void OnlyFullAccessUpdatesOrDeletesFlightTypesAndIssueStatuses()
        {
            site.Sql("INSERT INTO FLIGHT_TYPE (FLIGHT_TYPE_DESC) VALUES ('RefFT Survey')");
            site.Sql("INSERT INTO ISSUE_STATUS (ISSUE_STATUS_NAME) VALUES ('RefIS Survey')");

            foreach (string[] list in new[] { new[] { "Flight_type.aspx", "RefFT Survey" }, new[] { "Inspection_issues.aspx", "RefIS Survey" } })
            {
                // At level 1 the viewer can select the row and see its name but gets only Add New
                // and no delete button.
                WebPage viewer = Select(WebPage.Get(site, "viewer", list[0]), "gdv_list", list[1]);
                Assert.Contains("value=\"" + list[1] + "\"", viewer.Html);
                Assert.Contains("value=\"Add New\"", viewer.Html);
                Assert.DoesNotContain("btn_delete", viewer.Html);

                WebPage editor = Select(WebPage.Get(site, "editor", list[0]), "gdv_list", list[1]);
                // The editor gets Update for the selected row, plus the delete button.
                Assert.Contains("value=\"Update\"", editor.Html);
                Assert.Contains("btn_delete", editor.Html);
            }
        }

        [Fact]
        public void AddsAnIssueTypeUnderAGroupAndSubgroupUpdatesAndDeletesIt()
        {
            site.Sql("INSERT INTO ISSUE_GROUP (ISSUE_GROUP_NAME) VALUES ('RefIT Clearance'), ('RefIT Safety')");
            site.Sql("INSERT INTO ISSUE_SUBGROUP (ISSUE_GROUP_ID, ISSUE_SUBGROUP_NAME) SELECT ISSUE_GROUP_ID, 'RefIT Primary' FROM ISSUE_GROUP WHERE ISSUE_GROUP_NAME = 'RefIT Clearance'");
            site.Sql("INSERT INTO ISSUE_SUBGROUP (ISSUE_GROUP_ID, ISSUE_SUBGROUP_NAME) SELECT ISSUE_GROUP_ID, 'RefIT Secondary' FROM ISSUE_GROUP WHERE ISSUE_GROUP_NAME = 'RefIT Clearance'");
            WebPage page = WebPage.Get(site, "editor", "InspectionIsuueTypes.aspx").Choose("ddlIssueGroup", "RefIT Clearance").Event("ddlIssueGroup");

            // The type and subgroup are posted together under the Clearance group. The join checks
            // that the subgroup belongs to the type's group.
            page = page.Set("txtIssueType", "RefIT Overhang").Choose("ddlIssueSubGroup", "RefIT Secondary").Click("btn_add");
            Assert.Contains("INSERT successful", page.Alerts);
            object id = site.Sql("SELECT T.ISSUE_ID FROM ISSUE_TYPE T JOIN ISSUE_SUBGROUP S ON S.ISSUE_SUBGROUP_ID = T.ISSUE_SUBGROUP_ID AND S.ISSUE_GROUP_ID = T.ISSUE_GROUP_ID " +
                "WHERE T.ISSUE_TYPE = 'RefIT Overhang' AND S.ISSUE_SUBGROUP_NAME = 'RefIT Secondary'");
            Assert.NotNull(id);

            page = Select(page, "gdv_list", "RefIT Overhang");
            // On selection the saved subgroup is preselected by its id.
            Assert.Contains("selected=\"selected\" value=\"" + site.Sql("SELECT ISSUE_SUBGROUP_ID FROM ISSUE_TYPE WHERE ISSUE_ID = @p0", id) + "\">RefIT Secondary", page.Html);
            // Safety has no subgroups, so switching to it and saving stores the new group with a
            // NULL subgroup.
            page = page.Choose("ddlIssueGroup", "RefIT Safety").Event("ddlIssueGroup").Click("btn_add");
            Assert.Contains("UPDATE successful", page.Alerts);
            Assert.Equal(1L, site.Sql("SELECT COUNT(*) FROM ISSUE_TYPE T JOIN ISSUE_GROUP G ON G.ISSUE_GROUP_ID = T.ISSUE_GROUP_ID WHERE T.ISSUE_ID = @p0 AND G.ISSUE_GROUP_NAME = 'RefIT Safety' AND T.ISSUE_SUBGROUP_ID IS NULL", id));

            page = Select(page, "gdv_list", "RefIT Overhang").Click("btn_delete");
            Assert.Contains("DELETE successful", page.Alerts);
            Assert.Null(site.Sql("SELECT ISSUE_ID FROM ISSUE_TYPE WHERE ISSUE_ID = @p0", id));
        }

        [Fact]
        public void AddsUpdatesAndDeletesAnIssueSubtypeOfAType()
        {
            site.Sql("INSERT INTO ISSUE_GROUP (ISSUE_GROUP_NAME) VALUES ('RefST Group')");
            site.Sql("INSERT INTO ISSUE_TYPE (ISSUE_TYPE, ISSUE_GROUP_ID) SELECT 'RefST Vines', ISSUE_GROUP_ID FROM ISSUE_GROUP WHERE ISSUE_GROUP_NAME = 'RefST Group'");
            object type = site.Sql("SELECT ISSUE_ID FROM ISSUE_TYPE WHERE ISSUE_TYPE = 'RefST Vines'");
            WebPage page = WebPage.Get(site, "editor", "IssueSubtypes.aspx").Choose("ddlIssueTypeId", "RefST Vines").Event("ddlIssueTypeId");

            // The name holds & and single quotes. The query doubles the quotes, so it only matches
            // if the text was stored exactly as typed.
            page = page.Set("txtSubType", "RefST Ivy & 'creeper'").Click("btn_add");
            Assert.Contains("INSERT successful", page.Alerts);
            object id = site.Sql("SELECT ISSUE_SUBTYPE_ID FROM ISSUE_SUBTYPE WHERE ISSUE_ID = @p0 AND ISSUE_SUBTYPE = 'RefST Ivy & ''creeper'''", type);
            Assert.NotNull(id);

            page = Select(page, "gdv_list", "RefST Ivy");
            // The current value is read from the posted form and " high" is appended, so the
            // update keeps the & and quotes.
            page = page.Set("txtSubType", page.Form[page.NameOf("txtSubType")] + " high").Click("btn_add");
            Assert.Contains("UPDATE successful", page.Alerts);
            Assert.Equal("RefST Ivy & 'creeper' high", site.Sql("SELECT ISSUE_SUBTYPE FROM ISSUE_SUBTYPE WHERE ISSUE_SUBTYPE_ID = @p0 AND ISSUE_ID = @p1", id, type));

            page = Select(page, "gdv_list", "RefST Ivy").Click("btn_delete");
            Assert.Contains("DELETE successful", page.Alerts);
            Assert.Null(site.Sql("SELECT ISSUE_SUBTYPE_ID FROM ISSUE_SUBTYPE WHERE ISSUE_SUBTYPE_ID = @p0", id));
        }

        [Fact]
        public void RefusesASubtypeWithoutTypeABlankOneAndOneThatExists()
        {
            site.Sql("INSERT INTO ISSUE_GROUP (ISSUE_GROUP_NAME) VALUES ('RefST Taken Group')");
            site.Sql("INSERT INTO ISSUE_TYPE (ISSUE_TYPE, ISSUE_GROUP_ID) SELECT 'RefST Roots', ISSUE_GROUP_ID FROM ISSUE_GROUP WHERE ISSUE_GROUP_NAME = 'RefST Taken Group'");
            site.Sql("INSERT INTO ISSUE_SUBTYPE (ISSUE_ID, ISSUE_SUBTYPE) SELECT ISSUE_ID, 'RefST Lifted' FROM ISSUE_TYPE WHERE ISSUE_TYPE = 'RefST Roots'");
            WebPage page = WebPage.Get(site, "editor", "IssueSubtypes.aspx");

            // With no issue type chosen, the page asks for one even though a name is filled in.
            Assert.Contains("Please select issue type!", page.Set("txtSubType", "RefST Lifted").Click("btn_add").Alerts);
            page = page.Choose("ddlIssueTypeId", "RefST Roots").Event("ddlIssueTypeId");
            // The duplicate check runs against the chosen type's subtypes, and Lifted is already
            // under Roots.
            Assert.Contains("Issue Sub-type could not be blank!", page.Set("txtSubType", "").Click("btn_add").Alerts);
            Assert.Contains("Issue Sub-type already exists", page.Set("txtSubType", "RefST Lifted").Click("btn_add").Alerts);
        }
    }
}
