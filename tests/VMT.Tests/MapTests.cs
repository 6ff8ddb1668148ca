/*
 * Drives the map pages against the shared Site fixture. Each test seeds business units, event
 * codes, work areas and map lines with SQL, loads pages as the editor or viewer, posts dropdown,
 * grid and button events through WebPage, and then reads the rendered HTML. Every test prefixes
 * its rows with its own name, so tests that share the database only match rows they made.
 * PrintingPage builds one unit with two event codes and four work areas and leaves the printing
 * page on year 26, and the printing tests then group, sort and export from there.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace VMT.Tests
{
    [Collection("Site")]
    public class MapTests
    {
        private readonly Site site;

        public MapTests(Site site)
        {
            this.site = site;
        }

        // Inserts a row and gives its new id.
        private int Insert(string sql, params object[] values)
        {
            // SELECT LAST_INSERT_ID() is appended to the insert, so the value the batch returns is
            // the id of the row just added, converted to int.
            return Convert.ToInt32(site.Sql(sql + "; SELECT LAST_INSERT_ID()", values));
        }

        private int EventCode(string code, string program, int unit, object lat = null, object lng = null)
        {
            // The values go in as code, unit, program, lat, lng to match @p0 to @p4, which is not
            // the order of this method's parameters. lat and lng default to null, which gives an
            // event code with no midpoint.
            return Insert("INSERT INTO EVENT_CODE (EVENT_CODE, BUSINESS_UNIT_ID, PROGRAM, MIDPOINT_LAT, MIDPOINT_LONG) VALUES (@p0, @p1, @p2, @p3, @p4)", code, unit, program, lat, lng);
        }

        private int WorkArea(string name, int eventCode, int year, decimal miles = 1)
        {
            // miles defaults to 1 for tests that never look at mileage.
            return Insert("INSERT INTO WORK_AREA (WORK_AREA_DESC, EVENT_CODE_ID, WORK_YEAR, MILES) VALUES (@p0, @p1, @p2, @p3)", name, eventCode, year, miles);
        }

        private WebPage PrintingPage(string unit)
        {
            int id = Insert("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES (@p0)", unit);
            // There are two event codes in the unit. P1 gets Long and Short, 3.5 + 1.25 = 4.75
            // miles, and P2 gets Mid in year 26 and Later in year 27, so choosing year 26 has to
            // leave Later out.
            int p1 = EventCode(unit + " P1", "T", id), p2 = EventCode(unit + " P2", "T", id);
            WorkArea(unit + " WA Long", p1, 26, 3.5m);
            WorkArea(unit + " WA Short", p1, 26, 1.25m);
            WorkArea(unit + " WA Mid", p2, 26, 2m);
            WorkArea(unit + " WA Later", p2, 27, 9m);
            WebPage page = WebPage.Get(site, "editor", "MapPrinting.aspx");
            // The unit is posted before the year is chosen, because the years offered depend on
            // the unit that is selected.
            return page.Choose("ddlBunit", unit).Event("ddlBunit").Choose("ddlCycleYear", "26").Event("ddlCycleYear");
        }

        private static string Hidden(WebPage page, string id)
        {
            // Takes the value attribute of the element with the given id. The value group is
            // optional, so an element without a value gives an empty string, which the tests read
            // as nothing located.
            return Regex.Match(page.Html, "id=\"" + id + "\"[^>]*?(?:value=\"([^\"]*)\")?\\s*/>").Groups[1].Value;
        }

        [Fact]
        public void PrintsTheWorkAreasOfAUnitAndYearAndSortsThem()
        {
            WebPage page = PrintingPage("MapTests Print");

            // Work Area grouping lists only the unit's year-26 areas, so Later, which belongs to
            // year 27, must not appear.
            page = page.Choose("ddlOption", "Work Area").Event("ddlOption");
            Assert.Contains("MapTests Print WA Short", page.Html);
            Assert.DoesNotContain("MapTests Print WA Later", page.Html);
            // Posting the same sort event twice reverses the order. The first post puts Short
            // (1.25) above Long (3.5), and the second puts it below.
            page = page.Event("gdvMapPrinting", "Sort$MILES");
            Assert.True(page.RowOf("gdvMapPrinting", "WA Short") < page.RowOf("gdvMapPrinting", "WA Long"));
            page = page.Event("gdvMapPrinting", "Sort$MILES");
            Assert.True(page.RowOf("gdvMapPrinting", "WA Short") > page.RowOf("gdvMapPrinting", "WA Long"));
        }

        [Fact]
        public void GroupsByEventCodeAndShowsNothingUntilAGroupingIsChosen()
        {
            int other = Insert("INSERT INTO BUSINESS_UNIT (BUSINESS_UNIT_NAME) VALUES ('Aaa MapTests')");
            WorkArea("MapTests Other WA", EventCode("MapTests Other", "T", other), 14);
            // Unit 1 gets a year-15 area and the other unit a year-14 one, so the years on a fresh
            // page show which unit they were read for.
            WorkArea("MapTests Central WA", EventCode("MapTests Central", "T", 1), 15);
            // A unit listed before the default one: the years shown are still the default unit's.
            WebPage first = WebPage.Get(site, "editor", "MapPrinting.aspx");
            Assert.Contains("value=\"15\">15</option>", first.Html);
            Assert.DoesNotContain("value=\"14\">14</option>", first.Html);

            WebPage page = PrintingPage("MapTests Group").Choose("ddlOption", "Event Code").Event("ddlOption");
            // The P1 row has an empty second cell, 2 work areas and 3.5 + 1.25 = 4.75 miles, and
            // the export button appears with the grid.
            Assert.Contains("MapTests Group P1</td><td>&nbsp;</td><td>2</td><td>4.75</td>", page.Html);
            Assert.Contains("value=\"Export to Excel\"", page.Html);
            // Going back to -- Select -- clears both the grid and the export button.
            page = page.Choose("ddlOption", "-- Select --").Event("ddlOption");
            Assert.DoesNotContain("MapTests Group P1", page.Html);
            Assert.DoesNotContain("value=\"Export to Excel\"", page.Html);
        }

        [Fact]
        public void ExportsTheGridWithItsSelections()
        {
            // The export runs after a Work Area grouping. SheetTexts gives the cells of the
            // workbook that comes back, joined here with | so neighbouring cells can be matched
            // together.
            WebPage page = PrintingPage("MapTests Export").Choose("ddlOption", "Work Area").Event("ddlOption").Click("btnExportExcel");

            string cells = string.Join("|", page.SheetTexts);
            // The sheet carries the chosen unit as a label and value pair ahead of the grid rows.
            Assert.Contains("Business Unit|MapTests Export", cells);
            Assert.Contains("MapTests Export WA Short", cells);
        }

        [Fact]
        public void LocatesAWorkAreaOrALineOnTheTrimMaps()
        {
            int code = EventCode("MapTests Locate", "T", 1);
            // Both areas share one event code, and the map line belongs to the second area, so
            // pairing the line with the first area's WkID must locate nothing.
            int wa = WorkArea("MapTests Locate WA", code, 26), other = WorkArea("MapTests Locate WA2", code, 26);
            int line = Insert("INSERT INTO MAP_LINE (WORK_AREA_ID, LINE_NAME) VALUES (@p0, 'MapTests line')", other);

            foreach (string map in new[] { "LocateWA_Map.aspx", "TrimIssue_Map.aspx" })
            {
                WebPage page = WebPage.Get(site, "editor", map + "?WORK_AREA_ID=" + wa);
                Assert.Equal("MapTests Locate", Hidden(page, "hdnEventCode"));
                Assert.Equal("MapTests Locate WA", Hidden(page, "hdnWworkArea"));
                // A LINE_ID with its own area's WkID locates that area. LINE_ID=Summary uses the
                // WkID's area, and a line paired with another area's WkID gives an empty value.
                Assert.Equal("MapTests Locate WA2", Hidden(WebPage.Get(site, "editor", map + "?LINE_ID=" + line + "&WkID=" + other), "hdnWworkArea"));
                Assert.Equal("MapTests Locate WA", Hidden(WebPage.Get(site, "editor", map + "?LINE_ID=Summary&WkID=" + wa), "hdnWworkArea"));
                Assert.Equal("", Hidden(WebPage.Get(site, "editor", map + "?LINE_ID=" + line + "&WkID=" + wa), "hdnWworkArea"));
                // With no query string at all, no work area label is rendered.
                Assert.DoesNotContain("lblWa", WebPage.Get(site, "editor", map).Html);
            }
        }

        [Fact]
        public void LocatesOnlySprayWorkAreasOnTheSprayMaps()
        {
            // Program S marks a spray event code and T a trim one, and the spray maps must only
            // locate the first.
            int spray = WorkArea("MapTests Spray WA", EventCode("MapTests Spray", "S", 1), 26);
            int trim = WorkArea("MapTests Trim WA", EventCode("MapTests Trim", "T", 1), 26);

            foreach (string map in new[] { "SprayWA_MAP.aspx", "LocateWAHist_Map.aspx" })
            {
                WebPage page = WebPage.Get(site, "editor", map + "?WORK_AREA_ID=" + spray);
                Assert.Equal("MapTests Spray", Hidden(page, "hdnEventCode"));
                Assert.Contains("MapTests Spray WA</span>", page.Html);
                // A trim area opened on a spray map leaves the event code empty.
                Assert.Equal("", Hidden(WebPage.Get(site, "editor", map + "?WORK_AREA_ID=" + trim), "hdnEventCode"));
                Assert.DoesNotContain("lblWa", WebPage.Get(site, "editor", map).Html);
            }
        }

        [Fact]
        public void ProjectMapPicksAnEventCodeItsWorkAreasAndItsCentre()
        {
            // Only the first event code has a midpoint, and the plain one gets null coordinates.
            int centred = EventCode("MapTests Centred", "T", 1, 34.1m, -80.5m), plain = EventCode("MapTests Plain", "T", 1);
            int wa = WorkArea("MapTests Centred WA", centred, 26);
            WorkArea("MapTests Plain WA", plain, 26);

            WebPage page = WebPage.Get(site, "editor", "MapView_PS.aspx?EVENT_CODE_ID=" + centred + "&WORK_AREA_ID=" + wa);
            // Both query values are used: the event code's areas are listed and the given area is
            // preselected.
            Assert.Contains("<option selected=\"selected\" value=\"" + wa + "\">MapTests Centred WA</option>", page.Html);
            Assert.Contains("Map centre: 34.1, -80.5", page.Html);

            page = page.Choose("ddl_EventCode", "MapTests Plain").Event("ddl_EventCode");
            Assert.Contains("MapTests Plain WA", page.Html);
            Assert.DoesNotContain("MapTests Centred WA", page.Html);
            // An event code with no midpoint of its own is centred on this fixed point.
            Assert.Contains("Map centre: 33.9897, -81.0324", page.Html);
        }

        [Fact]
        public void PagesWithoutWorkOfTheirOwnOpen()
        {
            foreach (string name in new[] { "TreeRemoval_Map", "Mapviewer", "History", "Administration", "Analysis" })
            {
                // These pages only have to answer 200 OK for the viewer.
                Assert.Equal(HttpStatusCode.OK, WebPage.Get(site, "viewer", name + ".aspx").Status);
            }
        }
    }
}
