/*
 * Shows a report grid filtered by business unit, year and event code. On first load the three
 * lists are bound independently of one another, and the grid is bound at once using the defaults
 * in view state. The Go button copies the current selections into view state and rebinds, so the
 * grid reflects the last filter applied, not list changes made since.
 */
using DataAccess;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Web.UI;

namespace VMT
{
    public partial class Rpt_Workarea : System.Web.UI.Page
    {
        private string m_SP_VDM_SELECT_BUSINESS_UNIT = VMT.Properties.Settings.Default.SP_VDM_SELECT_BUSINESS_UNIT;
        private string m_SP_VDM_SELECT_YEAR = VMT.Properties.Settings.Default.SP_VDM_SELECT_YEAR;
        private string m_SP_VDM_SELECT_ALL_EVENTCODE = VMT.Properties.Settings.Default.SP_VDM_SELECT_ALL_EVENTCODE;
        private string m_SP_VDM_RPT_WORKAREA = VMT.Properties.Settings.Default.SP_VDM_RPT_WORKAREA;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                BindBusinessUnit();
                BindYear();
                BindEventCode();

                // The first grid load sends these values: unit 0, year 0 and an empty event code.
                // They must be set before BindGrid, which parses them.
                this.ViewState["BUnit"] = "0";
                this.ViewState["Year"] = "0";
                this.ViewState["EventCode"] = "";
                
                BindGrid();
            }
        }


        private void BindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VDM_SELECT_BUSINESS_UNIT, ddlBUnit);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        /// <summary>
        /// Errors here and in BindEventCode are dropped silently, while the unit list alerts the
        /// user.
        /// </summary>
        private void BindYear()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VDM_SELECT_YEAR, ddlYear);
            }
            catch { }
        }

        private void BindEventCode()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VDM_SELECT_ALL_EVENTCODE, ddlEventCode);
            }
            catch { }
        }

        protected void btn_go_Click(object sender, EventArgs e)
        {
            this.ViewState["BUnit"] = ddlBUnit.SelectedValue;
            this.ViewState["Year"] = ddlYear.SelectedValue;
            this.ViewState["EventCode"] = ddlEventCode.SelectedValue;

            BindGrid();
        }

        /// <summary>
        /// A non-numeric unit or year makes int.Parse throw. The catch then empties the grid and
        /// tells the user.
        /// </summary>
        private void BindGrid()
        {
            List<OleDbParameter> parameters = new List<OleDbParameter>();
            try
            {
                parameters.Add(new OleDbParameter("V_BUSINESS_UNIT", int.Parse(this.ViewState["BUnit"].ToString())));
                parameters.Add(new OleDbParameter("V_YEAR", int.Parse(this.ViewState["Year"].ToString())));
                // The event code is passed as its raw view state value without parsing, so an
                // empty selection goes through as an empty string.
                parameters.Add(new OleDbParameter("V_EVENT_CODE", this.ViewState["EventCode"]));
                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_VDM_RPT_WORKAREA, parameters, gdvRptWorkarea);
                gdvRptWorkarea.SelectedIndex = -1;
            }
            catch
            {
                gdvRptWorkarea.DataSource = null;
                gdvRptWorkarea.DataBind();
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
    }
}
