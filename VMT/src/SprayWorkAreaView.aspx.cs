/*
 * Drives a read-only page that shows spray work area details for a business unit, year, status and
 * event code, with an Excel export. The lists cascade in that order, and each is filled from a
 * stored procedure that takes the selections above it. The DataBound and SelectedIndexChanged
 * handlers pass each refill down until BindBidGrid loads gdvWorkArea. The loaded DataSet is kept
 * in ViewState, so sorting can reuse it without another query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using VMT.Properties;
using System.Data.OleDb;
using System.Data;
using DataAccess;

namespace VMT
{
    public partial class SprayWorkAreaView : System.Web.UI.Page
    {
        //Stored procedures from Setting
        private string m_SP_SPR_VDM_SELECT_BU = Settings.Default.SP_SPR_VDM_SELECT_BU;
        private string m_SP_SPR_VDM_SELECT_YEAR_BU = Settings.Default.SP_SPR_VDM_SELECT_YEAR_BU;
        private string m_SP_SPR_VDM_SELECT_EVENT_CODE = Settings.Default.SP_SPR_VDM_SELECT_EVENT_CODE;
        private string m_SP_SPR_VDM_SELECT_WA_DETAIL_S = Settings.Default.SP_SPR_VDM_SELECT_WA_DETAIL;
        private string m_SP_SPR_VDM_SELECT_WA_STATUS = Settings.Default.SP_SPR_VDM_SELECT_WA_STATUS;
        /// <summary>
        /// Filled only on first load, where role "0" redirects; no other role value changes the
        /// page.
        /// </summary>
        string userRole = string.Empty;

        private string m_SP_UR_GET_USER_ACCESS = Settings.Default.SP_UR_GET_USER_ACCESS;
        string pageName = "Project/Event Spray Status";

        #region Get Environment variable
        protected void Page_Load(object sender, EventArgs e)
        {
            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);
            // The export button is registered for a full postback, since a file download cannot be
            // returned through a partial UpdatePanel update.
            scriptManager.RegisterPostBackControl(btnExportExcel);
            if (!this.Page.IsPostBack)
            {
                #region Page Role
                if (Settings.Default.ENVMNT.ToString() == "LOCAL")
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, System.Environment.UserName.ToUpper());
                }
                else
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, System.Web.HttpContext.Current.User.Identity.Name.ToUpper());
                }
                if (userRole == "0")
                {
                    System.Web.HttpContext.Current.Response.Redirect("Default.aspx");
                }
                #endregion

                //Bind Dropdown methods
                BindBusinessUnit();
                ddlBUnit.SelectedValue = Settings.Default.SELECTED_BUNIT;
                BindYear();
                // Selects the last two characters of the current four-digit year, so the selection
                // matches only if the year list uses two-digit values.
                ddlYear.SelectedValue = DateTime.Now.Year.ToString().Substring(DateTime.Now.Year.ToString().Length - 2);
                // The unit and year are set just above because the status procedure reads both.
                BindWorkAreaStatus();

            }
        }
        #endregion
        #region Page Methods
        /// <summary>
        /// Fills ddlBUnit with no filter; a failure only shows an alert.
        /// </summary>
        private void BindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SPR_VDM_SELECT_BU, ddlBUnit);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        /// <summary>
        /// Passes the unit selection as its raw string; any failure is swallowed and the year list
        /// is not refilled.
        /// </summary>
        private void BindYear()
        {
            try
            {
                //Create list if parameter
                List<OleDbParameter> _lstparam = new List<OleDbParameter>();
                _lstparam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddlBUnit.SelectedValue));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPR_VDM_SELECT_YEAR_BU, _lstparam, ddlYear);
            }
            catch
            {
                //Do nothing
            }
        }

        /// <summary>
        /// A unit or year that is not a number skips the bind without a message, leaving
        /// ddlBidStatus as it was.
        /// </summary>
        private void BindWorkAreaStatus()
        {
            int v_BussinessUnit = 0;
            int v_Year = 0;
            try
            {
                v_BussinessUnit = Convert.ToInt32(ddlBUnit.SelectedValue);
                v_Year = Convert.ToInt32(ddlYear.SelectedValue);
                //Create list if parameter
                List<OleDbParameter> _lstparam = new List<OleDbParameter>();

                _lstparam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", v_BussinessUnit));
                _lstparam.Add(new OleDbParameter("V_YEAR", v_Year));

                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPR_VDM_SELECT_WA_STATUS, _lstparam, ddlBidStatus);
            }
            catch
            {
                //Do nothing
            }
        }

        /// <summary>
        /// Changing the status refills the event codes, which reloads the grid through
        /// ddlEventCode_DataBound.
        /// </summary>
        protected void ddlBidStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEventCode();
        }

        /// <summary>
        /// Fills the event codes for the unit, year and status. On any failure, including a
        /// selection that is not a number, the catch clears everything that depends on this list.
        /// </summary>
        private void BindEventCode()
        {
            int v_BussinessUnit = 0;
            int v_Year = 0;
            int v_Status = 0;
            try
            {
                v_BussinessUnit = Convert.ToInt32(ddlBUnit.SelectedValue);
                v_Year = Convert.ToInt32(ddlYear.SelectedValue);
                v_Status = Convert.ToInt32(ddlBidStatus.SelectedValue);
                //Create list if parameter
                List<OleDbParameter> _lstparam = new List<OleDbParameter>();

                _lstparam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", v_BussinessUnit));
                _lstparam.Add(new OleDbParameter("V_YEAR", v_Year));
                _lstparam.Add(new OleDbParameter("V_STATUS", v_Status));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPR_VDM_SELECT_EVENT_CODE, _lstparam, ddlEventCode);
            }
            catch
            {
                //No event codes or work areas of an earlier selection may stay
                ddlEventCode.Items.Clear();
                gdvWorkArea.DataSource = null;
                gdvWorkArea.DataBind();
                this.ViewState["dataTable"] = null;
                btnExportExcel.Visible = false;
            }
        }
        /// <summary>
        /// Loads the work area grid. Unit, year and status must parse as numbers, or the catch
        /// empties the grid and shows an alert. A blank event code is sent as 0 instead of failing.
        /// </summary>
        private void BindBidGrid()
        {
            try
            {
                int v_BussinessUnit = int.Parse(ddlBUnit.SelectedValue.ToString());
                int v_Year = int.Parse(ddlYear.SelectedValue.ToString());
                int v_Status = int.Parse(ddlBidStatus.SelectedValue.ToString());
                int v_EvtCode;
                // An empty event list gives a SelectedValue of "", which becomes event code 0.
                if (ddlEventCode.SelectedValue.Trim() == "")
                    v_EvtCode = 0;
                else
                    v_EvtCode = int.Parse(ddlEventCode.SelectedValue.ToString());
                //Create list if parameter
                List<OleDbParameter> _lstparam = new List<OleDbParameter>();

                _lstparam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", v_BussinessUnit));
                _lstparam.Add(new OleDbParameter("V_YEAR", v_Year));
                _lstparam.Add(new OleDbParameter("V_STATUS", v_Status));
                _lstparam.Add(new OleDbParameter("V_EVTCODE", v_EvtCode));

                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SPR_VDM_SELECT_WA_DETAIL_S, _lstparam, gdvWorkArea);

                //to assign grid into viewstate
                this.ViewState["dataTable"] = gdvWorkArea.DataSource as DataSet;
                // Export shows only when rows were bound.
                if (gdvWorkArea.Rows.Count > 0)
                    btnExportExcel.Visible = true;
                else
                    btnExportExcel.Visible = false;
            }
            catch
            {
                gdvWorkArea.DataSource = null;
                gdvWorkArea.DataBind();
                this.ViewState["dataTable"] = null;
                btnExportExcel.Visible = false;
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        #endregion

        /// <summary>
        /// Sorts from the DataSet in ViewState rather than rerunning the procedure; after a failed
        /// load that copy is null.
        /// </summary>
        protected void gdvWorkArea_Sorting(object sender, GridViewSortEventArgs e)
        {
            VDMUtil.GridviewSorting(gdvWorkArea, e.SortExpression, this.ViewState["dataTable"] as DataSet);
        }
        #region Download excel on click
        /// <summary>
        /// Builds the export header from the texts of all four selected items, so each list needs a
        /// selection for SelectedItem.Text to be read.
        /// </summary>
        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            //to export gridview to excel
            Dictionary<string, string> dicProjectInfo = new Dictionary<string, string>();
            dicProjectInfo.Add("Business Unit", ddlBUnit.SelectedItem.Text);
            dicProjectInfo.Add("Year", ddlYear.SelectedItem.Text);
            dicProjectInfo.Add("Bid Status", ddlBidStatus.SelectedItem.Text);
            dicProjectInfo.Add("Event Code", ddlEventCode.SelectedItem.Text);

            VDMUtil.ExportGridToExcel(gdvWorkArea, "Work Area", "WorkArea", dicProjectInfo, null);
        }

        #endregion

        /// <summary>
        /// Left empty, so rendering a control outside the page's server form does not raise the
        /// check the base class performs.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            /* Verifies that the control is rendered */
        }

        #region dropdownchange event
        /// <summary>
        /// A new year refreshes the statuses and then the event codes; the grid follows through the
        /// event list's handlers.
        /// </summary>
        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindWorkAreaStatus();
            BindEventCode();
        }
        /// <summary>
        /// A new unit refreshes the whole chain from the year list down.
        /// </summary>
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindYear();
            BindWorkAreaStatus();
            BindEventCode();
        }
        #endregion

        /// <summary>
        /// Every status refill carries on to the event codes.
        /// </summary>
        protected void ddlBidStatus_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
        }

        /// <summary>
        /// Every refill of the event list reloads the grid, so the grid matches the shown
        /// selections.
        /// </summary>
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindBidGrid();
        }
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindBidGrid();
        }

        /// <summary>
        /// Every year refill carries on to the status list.
        /// </summary>
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindWorkAreaStatus();
        }
    }
}
