/*
 * Shows a grid of map-printing rows filtered by business unit, cycle year and a group-by option,
 * each list and the grid being filled by a stored procedure whose name comes from settings. On the
 * first request the unit list is filled, the configured default unit is selected, and the years
 * for that unit are loaded. Changing the unit or year resets the option to its first entry, and
 * BindGrid only queries when another option is chosen. The grid's DataSet is kept in ViewState so
 * sorting can reuse it on later postbacks, and the export button appears only while the grid has
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;




namespace VMT
{
    public partial class MapPrinting : System.Web.UI.Page
    {

        #region Declaration

        private string m_SP_MP_SELECT_BU = VMT.Properties.Settings.Default.SP_MP_SELECT_BU;
        private string m_SP_MP_SELECT_YR = VMT.Properties.Settings.Default.SP_MP_SELECT_YR;
        private string m_SP_MP_SELECT_MAP_PRINTING = VMT.Properties.Settings.Default.SP_MP_SELECT_MAP_PRINTING;

        #endregion

        #region PageEvents

        protected void Page_Load(object sender, EventArgs e)
        {
            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);
            // Registering the button as a postback control makes it do a full postback, so the
            // Excel file written by the export can reach the browser instead of being handled as a
            // partial page update.
            scriptManager.RegisterPostBackControl(btnExportExcel);

            // Postbacks keep the dropdown contents from view state, so the lists are filled only
            // on the first request.
            if (!this.Page.IsPostBack)
            {
                this.BindBusinessUnit();
                this.ddlBunit.SelectedValue = Properties.Settings.Default.SELECTED_BUNIT;
                this.BindYear(); // the years follow the default unit, not the first one listed
            }
        }

        #endregion

        #region user_def_method

        private void BindBusinessUnit()
        {
            try
            {
                // Calls the procedure without parameters and fills ddlBunit from its result.
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(this.m_SP_MP_SELECT_BU, ddlBunit);
            }
            catch { }
        }

        /// <summary>
        /// Reads the selected unit ID and passes it as V_BUSINESS_UNIT_ID; an empty or non-numeric
        /// selection makes Convert.ToInt32 throw, and ddlCycleYear is not rebound.
        /// </summary>
        private void BindYear()
        {
            int iBUnit = 0;

            try
            {
                iBUnit = Convert.ToInt32(this.ddlBunit.SelectedValue);
                List<OleDbParameter> oParamsCol = new List<OleDbParameter>();
                oParamsCol.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", iBUnit));

                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(this.m_SP_MP_SELECT_YR, oParamsCol, ddlCycleYear);

            }
            catch { }
        }

        /// <summary>
        /// Index 0 of ddlOption acts as "nothing chosen": in that case no procedure runs and the
        /// grid is only rebound with whatever DataSource it holds in this request.
        /// </summary>
        private void BindGrid()
        {
            if (this.ddlOption.SelectedIndex != 0)
            {
                int iBUnit = 0;
                int iYear = 0;
                string confGroupBy = "";
                try
                {
                    iBUnit = Convert.ToInt32(this.ddlBunit.SelectedValue);
                    iYear = Convert.ToInt32(this.ddlCycleYear.SelectedValue);
                    confGroupBy = this.ddlOption.SelectedValue;

                    List<OleDbParameter> oParamsCol = new List<OleDbParameter>();
                    oParamsCol.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", iBUnit));
                    oParamsCol.Add(new OleDbParameter("V_YEAR_ID", iYear));
                    oParamsCol.Add(new OleDbParameter("V_GROUP_BY", confGroupBy));

                    DataAccess.DataAccessUtility.BindGridViewWithConditionViaProcedure(this.m_SP_MP_SELECT_MAP_PRINTING, oParamsCol, gdvMapPrinting);
                    // The bound DataSet is kept in ViewState so gdvMapPrinting_Sorting can re-sort
                    // on a later postback without calling the procedure again; a source that is
                    // not a DataSet is stored as null.
                    this.ViewState["dataTable"] = gdvMapPrinting.DataSource as DataSet;
                    // The rows are new, so any earlier row selection is cleared.
                    gdvMapPrinting.SelectedIndex = -1;
                }
                catch { }
            }
            else
                gdvMapPrinting.DataBind();

            // Checked after either branch, so the export button tracks the grid as it now stands.
            if (gdvMapPrinting.Rows.Count > 0)
                btnExportExcel.Visible = true;
            else
                btnExportExcel.Visible = false;
        }

        #endregion

        #region Controls_SelectedIndexChanged

        /// <summary>
        /// Years are rebound first so they belong to the new unit; the option is then reset to 0,
        /// so BindGrid skips the query and leaves the grid without fresh data.
        /// </summary>
        protected void ddlBunit_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindYear();
            this.ddlOption.SelectedIndex = 0;            
            this.BindGrid();
        }

        protected void ddlBunit_DataBound(object sender, EventArgs e)
        {
            this.BindYear();
            this.ddlOption.SelectedIndex = 0;
            this.BindGrid();
        }

        /// <summary>
        /// Same reset as a year change, run once the year list has been bound.
        /// </summary>
        protected void ddlCycleYear_DataBound(object sender, EventArgs e)
        {
            this.ddlOption.SelectedIndex = 0;
            this.BindGrid();
        }

        protected void ddlCycleYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ddlOption.SelectedIndex = 0;
            this.BindGrid();
        }

        /// <summary>
        /// Choosing a real option (index above 0) is what runs the map-printing query.
        /// </summary>
        protected void ddlOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindGrid();
        }

        protected void ddlOption_DataBound(object sender, EventArgs e)
        {
            this.BindGrid();
        }

        #endregion

        #region Export To Excel

        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            // The header row is forced on so the exported sheet has column titles.
            this.gdvMapPrinting.ShowHeader = true;

            try
            {                
                // The selected text of each list is passed as caption and value, so the export
                // shows which filters produced the rows.
                Dictionary<string, string> dictFilterList = new Dictionary<string, string>();
                dictFilterList.Add("Business Unit", this.ddlBunit.SelectedItem.Text);
                dictFilterList.Add("Cycle Year", this.ddlCycleYear.SelectedItem.Text);
                dictFilterList.Add("Group By", this.ddlOption.SelectedItem.Text);

                List<int> exceptionColumns = new List<int>() { };

                VDMUtil.ExportGridToExcel(this.gdvMapPrinting, "Map Printing", "Map_Printing", dictFilterList, exceptionColumns);
            }
            catch { }
        }

        /// <summary>
        /// Page's own check throws when a control renders outside a server form; the empty override
        /// lets the grid be rendered on its own for the export.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            // for export to excel
        }

        #endregion

        #region GridView_Sorting

        protected void gdvMapPrinting_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                // Sorts the DataSet saved by BindGrid, so it reflects the last query rather than
                // the current dropdown values.
                VDMUtil.GridviewSorting(this.gdvMapPrinting, e.SortExpression, (DataSet)this.ViewState["dataTable"]);
            }
            catch { }
        }

        #endregion
    }
}
