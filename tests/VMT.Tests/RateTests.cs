/*
 * Exercises the trim and spray rate pages, the year-end accrual pop-up and Assignment History
 * against the shared Site. The constructor grants the roles the rights these pages check. Each
 * test then calls Setup with its own tag to build a unit, company, event code and two work areas,
 * so different tests never see each other's rows. Helpers insert rates and accruals directly, read
 * back only rows saved under the editor's user id, and post image clicks and add-rate steps in the
 * order a browser would. All rows use this year's two-digit number.
 */
using System;
using System.Net;
using Xunit;

namespace VMT.Tests
{
    /// <summary>The rate pages: trim and spray rate assignment, year-end accruals, assignment history.</summary>
    [Collection("Site")]
    public class RateTests
    {
        private readonly Site site;
        /// <summary>
        /// Year % 100 keeps the last two digits, which is the form used here for WORK_YEAR,
        /// RATE_YEAR_ID, YEAR_ID and the YR and yr query values.
        /// </summary>
        private readonly int year = DateTime.Now.Year % 100;

        public RateTests(Site site)
        {
            this.site = site;
            // The last argument is an access level: 3 for the editor role and 1 for the viewer.
            // The rights test shows that level 1 sees the rates but gets neither add nor delete.
            site.Grant("VMT_EDIT", "Section/WA Rate Assignment", 3);
            site.Grant("VMT_VIEW", "Section/WA Rate Assignment", 1);
            site.Grant("VMT_EDIT", "Assignment History", 3);
        }

        // A business unit, company and event code named by the tag, and its work areas "<tag> A"
        // (Open for Contractor) and "<tag> B" (New) of this year; gives the query string of a rates page.
        private string Setup(string tag, string program)
        {
            site.Sql("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES (@p0)", tag);
            site.Sql("INSERT INTO COMPANY (COMPANY_NAME) VALUES (@p0)", tag + " Co");
            // The event code uses the tag as its text and belongs to the unit found by that same
            // name.
            site.Sql("INSERT INTO EVENT_CODE (EVENT_CODE, BUSINESS_UNIT_ID, PROGRAM) SELECT @p0, BUSINESS_UNIT_ID, @p1 FROM BUSINESS_UNIT WHERE BUSINESS_UNIT_NAME = @p0", tag, program);
            // The derived table S has two rows, suffix ' A' with status 4 and ' B' with status 1.
            // Crossed with the one matching event code and company, it inserts exactly two work
            // areas.
            site.Sql("INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID, COMPANY_ID, WORK_STATUS_ID, WORK_YEAR) " +
                "SELECT CONCAT(@p0, S.N), E.EVENT_CODE_ID, C.COMPANY_ID, S.W, @p1 FROM EVENT_CODE E, COMPANY C, " +
                "(SELECT ' A' N, 4 W UNION ALL SELECT ' B', 1) S WHERE E.EVENT_CODE = @p0 AND C.COMPANY_NAME = CONCAT(@p0, ' Co')", tag, year);
            // Ids are looked up by name after the inserts, and the query string carries BU, YR and
            // EC as the rate pages read them.
            return "?BU=" + Id("BUSINESS_UNIT_ID FROM BUSINESS_UNIT WHERE BUSINESS_UNIT_NAME", tag) + "&YR=" + year + "&EC=" + Id("EVENT_CODE_ID FROM EVENT_CODE WHERE EVENT_CODE", tag);
        }

        private int Id(string selectWhere, string name)
        {
            // selectWhere supplies the column, the table and the compared column up to the equals
            // sign, and only the name is passed as a parameter.
            return Convert.ToInt32(site.Sql("SELECT " + selectWhere + " = @p0", name));
        }

        // A rate of the tag's work area ("<tag> A" or "<tag> B") inserted as the rates pages keep it.
        private void Rate(string tag, string area, int rateType, decimal amount, int? ratio = null)
        {
            // COMPANY_ID and EVENT_CODE_ID are copied from the work area so the rate row carries
            // the area's own links. RATIO stays null unless one is given.
            site.Sql("INSERT INTO WA_COMPANY_RATES (RATE_YEAR_ID, RATE_TYPE_ID, COMPANY_ID, EVENT_CODE_ID, WORK_AREA_ID, RATE_TYPE_AMOUNT, RATIO) " +
                "SELECT @p1, @p2, COMPANY_ID, EVENT_CODE_ID, WORK_AREA_ID, @p3, @p4 FROM WORK_AREA WHERE WORK_AREA_DESC = @p0", tag + " " + area, year, rateType, amount, ratio);
        }

        private object RateAmount(string tag, int rateType)
        {
            // Only rows with LAST_UPDATED_USER_ID 'EDITOR' count, so rates inserted by Rate, which
            // leaves that column out, are ignored. A null result means the page saved nothing.
            return site.Sql("SELECT R.RATE_TYPE_AMOUNT FROM WA_COMPANY_RATES R JOIN EVENT_CODE E ON E.EVENT_CODE_ID = R.EVENT_CODE_ID " +
                "WHERE E.EVENT_CODE = @p0 AND R.RATE_TYPE_ID = @p1 AND R.LAST_UPDATED_USER_ID = 'EDITOR'", tag, rateType);
        }

        // An image button's click, as a browser posts it.
        private static WebPage ClickImage(WebPage page, string id)
        {
            // A browser posts an image button's click as x and y coordinates under the button's
            // form name, and NameOf gives that name.
            page.Form[page.NameOf(id) + ".x"] = "1";
            page.Form[page.NameOf(id) + ".y"] = "1";
            // The form is posted with both coordinates in it, and they are what mark the click.
            return page.Event("__EVENTTARGET");
        }

        private static WebPage AddRate(WebPage page, string area, string rateType, string amount)
        {
            // btnshowhide opens the add panel. The work area is posted before the rate type, and
            // the rate type before the amount and the add click, because each choice is posted
            // back before the next one is made.
            page = ClickImage(page, "btnshowhide").Choose("ddl_gridWorkArea", area).Event("ddl_gridWorkArea");
            return page.Choose("ddl_RateTypes", rateType).Event("ddl_RateTypes").Set("txt_Rateamount", amount).Click("btn_addRates");
        }

        [Fact]
        public void AssignsAndDeletesATrimRate()
        {
            string query = Setup("WaRate Trim", "T");
            WebPage page = AddRate(WebPage.Get(site, "editor", "WA_Rates_Company.aspx" + query), "WaRate Trim A", "Climbing", "12.5");

            // "12.5" is stored as 12.50 under rate type 3, the type Climbing is saved as.
            Assert.Equal(12.50m, RateAmount("WaRate Trim", 3));
            Assert.Contains("<td>WaRate Trim A</td><td>Climbing</td><td>Per Mile</td><td>12.50</td>", page.Html);
            // A rate type the area already has is removed from the type list.
            Assert.DoesNotContain(">Climbing</option>", page.Html);

            // ctl02 is the grid's first data row, and its LinkButton1 deletes that rate.
            page.Event("gdv_Rate_Company$ctl02$LinkButton1");
            Assert.Null(RateAmount("WaRate Trim", 3));
        }

        [Fact]
        public void RefusesABlankOrNonNumericAmount()
        {
            WebPage page = ClickImage(WebPage.Get(site, "editor", "WA_Rates_Company.aspx" + Setup("WaRate Amount", "T")), "btnshowhide");

            // The blank check comes before the numeric one: an empty box gives the first alert and
            // "ten" gives the second.
            Assert.Contains("Rate Amount could not be blank!", page.Click("btn_addRates").Alerts);
            Assert.Contains("Rate Amount could not be non-Numeric!", page.Set("txt_Rateamount", "ten").Click("btn_addRates").Alerts);
        }

        [Fact]
        public void RoleRatesAndWorkStatusDecideAddingAndDeleting()
        {
            string query = Setup("WaRate Role", "T");
            string path = "WA_Rates_Company.aspx" + query;
            // Area A before any rate exists: the editor gets no add button.
            WebPage page = WebPage.Get(site, "editor", path).Choose("ddl_WorkArea", "WaRate Role A").Event("ddl_WorkArea");
            Assert.DoesNotContain("btn_addRates", page.Html);

            Rate("WaRate Role", "A", 1, 5m);
            Rate("WaRate Role", "B", 2, 6m);
            // Once rates exist, area B offers the add button but no delete link. The unfiltered
            // grid's first row does have a delete link.
            page = WebPage.Get(site, "editor", path).Choose("ddl_WorkArea", "WaRate Role B").Event("ddl_WorkArea");
            Assert.Contains("id=\"btn_addRates\"", page.Html);
            Assert.DoesNotContain("LinkButton1", page.Html);
            Assert.Contains("gdv_Rate_Company$ctl02$LinkButton1", WebPage.Get(site, "editor", path).Html);

            // The viewer sees B's rate as 6.00 but gets neither the add button nor a delete link.
            page = WebPage.Get(site, "viewer", path);
            Assert.Contains("<td>6.00</td>", page.Html);
            Assert.DoesNotContain("btn_addRates", page.Html);
            Assert.DoesNotContain("LinkButton1", page.Html);

            page = WebPage.Get(site, "nobody", path);
            // A user with no grant gets 302 Found with a Location ending in default.aspx.
            Assert.Equal(HttpStatusCode.Found, page.Status);
            Assert.EndsWith("/default.aspx", page.Location, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void EditorAssignsAndDeletesASprayRateAndViewerOnlySeesIt()
        {
            string path = "Spray_WA_Rates_Company.aspx" + Setup("WaRate Spray", "S");
            WebPage page = AddRate(WebPage.Get(site, "editor", path), "WaRate Spray B", "Helicopter", "45");
            // Helicopter is saved as rate type 4, and 45 is kept as 45.
            Assert.Equal(45m, RateAmount("WaRate Spray", 4));

            WebPage view = WebPage.Get(site, "viewer", path);
            Assert.Contains("<td>WaRate Spray B</td><td>Helicopter</td><td>Per Mile</td><td>45.00</td>", view.Html);
            Assert.DoesNotContain("btn_addRates", view.Html);
            Assert.DoesNotContain("LinkButton1", view.Html);

            // The delete is posted from the editor page loaded before the viewer's request, so
            // that request has not changed the editor's form.
            page.Event("gdv_Rate_Company$ctl02$LinkButton1");
            Assert.Null(RateAmount("WaRate Spray", 4));
        }

        [Theory]
        [InlineData("WA_Rates_Company.aspx", "T")]
        [InlineData("Spray_WA_Rates_Company.aspx", "S")]
        public void AFailedAddSaysSoAndKeepsTheAmount(string path, string program)
        {
            string tag = "Rate Fail " + program;
            // This amount makes the save fail. The alert says so and the box still holds the
            // entered digits.
            WebPage page = AddRate(WebPage.Get(site, "editor", path + Setup(tag, program)), tag + " A", "Climbing", "99999999999");
            Assert.Contains("INSERT failed", page.Alerts);
            Assert.Contains("value=\"99999999999\"", page.Html);

            // Another user adds the same rate meanwhile.
            Rate(tag, "A", 3, 9m);
            // The page still offers Climbing, but type 3 now exists for area A, so this add also
            // fails, the box keeps 12 and no editor row is saved.
            page = page.Set("txt_Rateamount", "12").Click("btn_addRates");
            Assert.Contains("INSERT failed", page.Alerts);
            Assert.Contains("value=\"12\"", page.Html);
            Assert.Null(RateAmount(tag, 3));
        }

        [Theory]
        [InlineData("WA_Rates_Company.aspx", "T")]
        [InlineData("Spray_WA_Rates_Company.aspx", "S")]
        public void AnEventCodeOrUnitWithoutContractorsShowsNoRatesOfTheFormerOne(string path, string program)
        {
            string tag = "Rate Stale " + program;
            string query = Setup(tag, program);
            // A rate on area A gives the first event code's grid a row that must disappear later.
            Rate(tag, "A", 1, 5m);
            // An event code whose work area has no contractor yet, and a business unit without work areas.
            site.Sql("INSERT INTO EVENT_CODE (EVENT_CODE, BUSINESS_UNIT_ID, PROGRAM) SELECT CONCAT(@p0, ' 2'), BUSINESS_UNIT_ID, @p1 FROM BUSINESS_UNIT WHERE BUSINESS_UNIT_NAME = @p0", tag, program);
            site.Sql("INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID, WORK_YEAR) SELECT CONCAT(@p0, ' 2 A'), EVENT_CODE_ID, @p1 FROM EVENT_CODE WHERE EVENT_CODE = CONCAT(@p0, ' 2')", tag, year);
            // The second unit has no event codes or work areas.
            site.Sql("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES (CONCAT(@p0, ' 2'))", tag);
            // The page is loaded again on each pass, so both the event code list and the unit list
            // start from the first event code.
            foreach (string list in new[] { "ddl_EventCode", "ddl_Bunit" })
            {
                WebPage page = WebPage.Get(site, "editor", path + query);
                Assert.Contains("<td>" + tag + " A</td>", page.Html);
                page = page.Choose(list, tag + " 2").Event(list);
                // After the switch, neither the grid nor the work area list may still show area A
                // of the earlier choice.
                Assert.DoesNotContain("<td>" + tag + " A</td>", page.Html);
                Assert.DoesNotContain(">" + tag + " A</option>", page.Html);
            }
        }

        private string AccrualPath(string tag, string mode)
        {
            // The pop-up's query names the unit, event code, area B, the company and the year.
            // mode is appended as given, and an empty mode opens the detailed form.
            return "AddVMSAccrual.aspx?bu=" + Id("BUSINESS_UNIT_ID FROM BUSINESS_UNIT WHERE BUSINESS_UNIT_NAME", tag) + "&ec=" + Id("EVENT_CODE_ID FROM EVENT_CODE WHERE EVENT_CODE", tag) +
                "&wa=" + Id("WORK_AREA_ID FROM WORK_AREA WHERE WORK_AREA_DESC", tag + " B") + "&ci=" + Id("COMPANY_ID FROM COMPANY WHERE COMPANY_NAME", tag + " Co") + "&yr=" + year + mode;
        }

        private object Accrual(string tag, string column)
        {
            // Takes the newest row by OBJECTID that the editor saved for area B this year, so rows
            // inserted directly without a user are never read.
            return site.Sql("SELECT A." + column + " FROM VAC_YR_END_ACCRUAL A JOIN WORK_AREA W ON W.WORK_AREA_ID = A.WORK_AREA_ID " +
                "WHERE W.WORK_AREA_DESC = @p0 AND A.YEAR_ID = @p1 AND A.LAST_UPDATED_USER_ID = 'EDITOR' ORDER BY A.OBJECTID DESC LIMIT 1", tag + " B", year);
        }

        [Fact]
        public void SavesAYearEndAccrualAndClicksTheOpenersAddButton()
        {
            Setup("Accrual Save", "T");
            WebPage page = WebPage.Get(site, "editor", AccrualPath("Accrual Save", ""))
                .Set("txtMileage", "123456789").Set("txtBillable", "7").Set("txtNonBillable", "2").Set("txtUrbanMiles", "7").Set("txtUrbanAmount", "700").Click("btn_addRates");
            // A mileage too large to keep fails: the pop-up says so and stays open with the entry.
            Assert.Contains("insert failed.", page.Alerts);
            Assert.DoesNotContain("window.close", page.Html);
            // The billable box still holds the 7 that was entered.
            Assert.Contains("value=\"7\" maxlength=\"12\" name=\"txtBillable\"", page.Html);

            // Only the mileage changes. The other boxes keep their values, so the second save
            // stores billable 7 and urban amount 700.
            page = page.Set("txtMileage", "10").Click("btn_addRates");

            Assert.Equal(7m, Accrual("Accrual Save", "BILLABLE"));
            Assert.Equal(700m, Accrual("Accrual Save", "URBAN_AMT"));
            // On success the pop-up clicks the opener's add button, and the rates page does render
            // a btn_addRates for that click to reach.
            Assert.Contains("window.opener.document.getElementById('btn_addRates').click()", page.Html);
            Assert.Contains("id=\"btn_addRates\"", WebPage.Get(site, "editor", "WA_Rates_Company.aspx").Html);
        }

        [Fact]
        public void ModeAAsksForOneAmount()
        {
            Setup("Accrual ModeA", "T");
            // Mode A leaves out the mileage box and asks only for txtAmount.
            WebPage page = WebPage.Get(site, "editor", AccrualPath("Accrual ModeA", "&om=A"));
            Assert.DoesNotContain("txtMileage", page.Html);
            // Another user opens the pop-up in the detailed mode meanwhile.
            WebPage.Get(site, "editor", AccrualPath("Accrual ModeA", ""));

            // The request in between opened the detailed mode, yet this page, opened in mode A,
            // still saves OPR_MODE A.
            Assert.Contains("Amount could not be blank.", page.Click("btn_addRates").Alerts);
            page.Set("txtAmount", "1234.5").Click("btn_addRates");
            // "1234.5" is stored as 1234.50.
            Assert.Equal(1234.50m, Accrual("Accrual ModeA", "ACCRUED_AMOUNT"));
            Assert.Equal("A", Accrual("Accrual ModeA", "OPR_MODE"));
        }

        [Fact]
        public void PrefillsFromTheLastAccrualAndListsTheChosenEventCodesWorkAreas()
        {
            Setup("Accrual Prefill", "T");
            // A second event code in the same unit has no program, and its area is Accrual Other
            // A.
            site.Sql("INSERT INTO EVENT_CODE (EVENT_CODE, BUSINESS_UNIT_ID) SELECT 'Accrual Other', BUSINESS_UNIT_ID FROM EVENT_CODE WHERE EVENT_CODE = 'Accrual Prefill'");
            site.Sql("INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID) SELECT 'Accrual Other A', EVENT_CODE_ID FROM EVENT_CODE WHERE EVENT_CODE = 'Accrual Other'");
            // An earlier accrual of area B with billable 3.25 and no user, which the pop-up
            // prefills from.
            site.Sql("INSERT INTO VAC_YR_END_ACCRUAL (YEAR_ID, WORK_AREA_ID, BILLABLE) SELECT @p1, WORK_AREA_ID, 3.25 FROM WORK_AREA WHERE WORK_AREA_DESC = @p0", "Accrual Prefill B", year);
            WebPage page = WebPage.Get(site, "editor", AccrualPath("Accrual Prefill", ""));
            Assert.Contains("value=\"3.25\" maxlength=\"12\" name=\"txtBillable\"", page.Html);

            // Choosing the other event code reloads the area list with only that code's areas.
            page = page.Choose("ddlEventCode", "Accrual Other").Event("ddlEventCode");
            Assert.Contains(">Accrual Other A</option>", page.Html);
            Assert.DoesNotContain(">Accrual Prefill A</option>", page.Html);
        }

        // The end of the total amount box whose value is asserted.
        private const string TotalAmount = "\" name=\"ctl00$cphMainContentPlaceHolder$txtTotBillAmt\"";

        // Assignment History, opened on the tag's work area A.
        private WebPage History(string tag)
        {
            // The unit is posted before area A is chosen, because the area list depends on the
            // unit.
            WebPage page = WebPage.Get(site, "editor", "DraviRiaCompanyHistory.aspx").Choose("ddlBUnit", tag).Event("ddlBUnit");
            return page.Choose("ddlWorkArea", tag + " A").Event("ddlWorkArea");
        }

        [Fact]
        public void ShowsRateHistoryAndTotalsTheNewRates()
        {
            Setup("History", "T");
            // Area A gets two rates: 100 at ratio 60 and 50 at ratio 40, so the ratios add up to
            // 100.
            Rate("History", "A", 1, 100m, 60);
            Rate("History", "A", 2, 50m, 40);
            // Accrual of area A: mileage 10, billable 7, non-billable 2 and urban amount 550.
            site.Sql("INSERT INTO VAC_YR_END_ACCRUAL (YEAR_ID, WORK_AREA_ID, MILEAGE, BILLABLE, NON_BILLABLE, URBAN_AMT) SELECT @p1, WORK_AREA_ID, 10, 7, 2, 550 FROM WORK_AREA WHERE WORK_AREA_DESC = @p0", "History A", year);
            WebPage page = History("History");

            Assert.Contains("<td>Urban</td><td>Per Mile</td><td>100.00</td><td>60</td>", page.Html);
            // 1.00 agrees with mileage less billable and non-billable: 10 − 7 − 2.
            Assert.Contains("lblSkipped\">1.00<", page.Html);
            Assert.Contains("lblTotBillAmt\">550.00<", page.Html);
            Assert.Matches("lblTotalRatio[^>]*>100<", page.Html);
            // 560.00 agrees with billable miles times the ratio-weighted amounts: 7 × (100 × 0.60
            // + 50 × 0.40) = 7 × 80.
            Assert.Contains("value=\"560.00" + TotalAmount, page.Html);

            page = ClickImage(page, "btnshowhide");
            // Flat is not among the rate types offered here.
            Assert.DoesNotContain(">Flat</option>", page.Html);
            page = page.Choose("ddlRateTypes", "Climbing").Event("ddlRateTypes").Set("txtRateamount", "200").Set("txtRatio", "10").Click("btnAddRates");
            // Climbing 200 at ratio 10 brings the ratio to 110 and the total to 7 × (60 + 20 + 20)
            // = 700.
            Assert.Matches("lblTotalRatio[^>]*>110<", page.Html);
            Assert.Contains("value=\"700.00" + TotalAmount, page.Html);

            // Delete$1 removes the second row, 50 at ratio 40, so the ratio becomes 110 − 40 = 70
            // and that row's type, Rural, comes back to the list.
            page = page.Event("gdvRateNew", "Delete$1");
            Assert.Matches("lblTotalRatio[^>]*>70<", page.Html);
            Assert.Contains(">Rural</option>", page.Html);
        }

        [Fact]
        public void EditingARatioOrTheBillableMilesRecomputesTheTotal()
        {
            Setup("History Edit", "T");
            Rate("History Edit", "A", 1, 30m, 100);
            // Billable 10 with one rate of 30 at ratio 100 gives 10 × 30 = 300.
            WebPage page = History("History Edit").Set("txtBillable", "10").Event("txtBillable");
            Assert.Contains("value=\"300.00" + TotalAmount, page.Html);

            // Ratio 50 halves it: 10 × 30 × 0.50 = 150.
            page = page.Set("gdvRateNew$ctl02$txtRateRatio", "50").Event("gdvRateNew$ctl02$txtRateRatio");
            Assert.Matches("lblTotalRatio[^>]*>50<", page.Html);
            Assert.Contains("value=\"150.00" + TotalAmount, page.Html);

            // Amount 40 at ratio 50 gives 10 × 40 × 0.50 = 200.
            page = page.Set("gdvRateNew$ctl02$txtRateTypeAmount", "40").Event("gdvRateNew$ctl02$txtRateTypeAmount");
            Assert.Contains("value=\"200.00" + TotalAmount, page.Html);

            // A cleared amount or a ratio with decimals is not taken; the total stays.
            page = page.Set("gdvRateNew$ctl02$txtRateTypeAmount", "").Event("gdvRateNew$ctl02$txtRateTypeAmount");
            Assert.Contains("value=\"200.00" + TotalAmount, page.Html);
            page = page.Set("gdvRateNew$ctl02$txtRateRatio", "1.5").Event("gdvRateNew$ctl02$txtRateRatio");
            Assert.Contains("value=\"200.00" + TotalAmount, page.Html);
        }

        [Fact]
        public void NoRatesOfAnEarlierSelectionStay()
        {
            Setup("History Gone", "T");
            Rate("History Gone", "A", 1, 30m, 100);
            // Area B gets a rate too, so choosing it would show rows if they still existed.
            Rate("History Gone", "B", 2, 20m, 100);
            // The second unit has no rate history.
            site.Sql("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES ('History Gone 2')");
            WebPage page = History("History Gone");
            Assert.Contains("txtRateTypeAmount", page.Html);

            // A business unit without rate history, and a work area whose rates another user deleted meanwhile.
            WebPage other = page.Choose("ddlBUnit", "History Gone 2").Event("ddlBUnit");
            Assert.DoesNotContain("<td>Per Mile</td>", other.Html);
            Assert.DoesNotContain("txtRateTypeAmount", other.Html);
            site.Sql("DELETE R FROM WA_COMPANY_RATES R JOIN WORK_AREA W ON W.WORK_AREA_ID = R.WORK_AREA_ID WHERE W.WORK_AREA_DESC = 'History Gone B'");
            // The rates were deleted after page was loaded, so area B is chosen from a list that
            // still holds it, and the grid must come back empty.
            other = page.Choose("ddlBUnit", "History Gone").Choose("ddlWorkArea", "History Gone B").Event("ddlWorkArea");
            Assert.DoesNotContain("<td>Per Mile</td>", other.Html);
            Assert.DoesNotContain("txtRateTypeAmount", other.Html);
        }
    }
}
