/*
 * Lists project rows for a chosen business unit, year and event code, lets users with role "2" or
 * "3" push a fixed status onto ticked rows, and exports the grid to Excel. The first request
 * fetches the user's role from a web service and keeps it in view state and a hidden field, and
 * later postbacks read it back through GetUserRole. Lists bind in a cascade of business unit, then
 * year, then event codes, then the grid, and each step reads the selected values of the lists
 * above it. BindGrid alone decides which buttons show, so every handler ends by calling it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataAccess;
using System.Data.OleDb;

namespace VMT
{
    public partial class CloseProject : System.Web.UI.Page
    {
        /// <summary>
        /// Procedure names are read from application settings when the page instance is created;
        /// each bind method and btnSubmit_Click uses one of them.
        /// </summary>
        private string m_SP_VDM_SELECT_BUSINESS_UNIT = Properties.Settings.Default.SP_VDM_SELECT_BUSINESS_UNIT;
        private string m_SP_VDM_SELECT_YEAR_CC = Properties.Settings.Default.SP_VDM_SELECT_YEAR_CC;
        private string m_SP_VDM_SELECT_ALL_EVENTCODE = Properties.Settings.Default.SP_VDM_SELECT_ALL_EVENTCODE;
        private string m_SP_VDM_SELECT_EVENTCODE = Properties.Settings.Default.SP_VDM_SELECT_EVENTCODE;
        private string m_SP_SELECT_CLOSED_PROJECT = Properties.Settings.Default.SP_SELECT_CLOSED_PROJECT;
        private string m_SP_VDM_UPDATE_STATUS_PJTCLOSE = Properties.Settings.Default.SP_VDM_UPDATE_STATUS_PJTCLOSE;
        
        /// <summary>
        /// Holds the role only during the request that set it, because each postback builds a new
        /// page instance; that is why the role is also copied into view state.
        /// </summary>
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        /// <summary>
        /// Page name sent to the role service to scope the access lookup.
        /// </summary>
        private string pageName = "Project/Event Invoice Status";

        protected void Page_Load(object sender, EventArgs e)
        {
            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);

            // Export writes a file into the response, which an asynchronous UpdatePanel postback
            // cannot carry, so the export button is forced to do a full postback.
            scriptManager.RegisterPostBackControl(this.btnExportExcel);
            if (!this.Page.IsPostBack)
            {
                //---------------get userrole start
                if (Properties.Settings.Default.ENVMNT.ToString() == "LOCAL")
                {
                    // In the LOCAL environment the operating-system user name stands in for the
                    // authenticated identity.
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, Environment.UserName.ToUpper());
                }
                else
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                }
                hdn_role.Value = userRole;
                // View state keeps the role across postbacks; GetUserRole reads it from here.
                this.ViewState["userRole"] = userRole;
                //---------------get userrole end

                BindBusinessUnit();


                //Setting active business unit value as the default

                ddlBUnit.SelectedValue = Properties.Settings.Default.SELECTED_BUNIT;



                // The business unit must be selected before this point, because the event-code and
                // grid binds that follow read ddlBUnit.SelectedValue.
                BindYear();
                BindEventCode();
                BindGrid();
            }         
        }

        /// <summary>
        /// Fills the business-unit list; any failure is swallowed so the page still loads.
        /// </summary>
        private void BindBusinessUnit()
        {
            try
            {
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VDM_SELECT_BUSINESS_UNIT, ddlBUnit);
            }
            catch
            {
            }
        }

        private void BindYear()
        {
           
            try
            {   
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VDM_SELECT_YEAR_CC, ddlYear);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads event codes for the selected business unit and year. Convert.ToInt32 throws on an
        /// empty selected value, for example when the year list has no items, and the catch then
        /// empties the event-code list; BindGrid then fails its own conversion and shows an empty
        /// grid.
        /// </summary>
        private void BindEventCode()
        {
            try
            {
                int businessUnitId = 0;
                int year = 0;

                businessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
                year = Convert.ToInt32(ddlYear.SelectedValue);

                List<OleDbParameter> cmdList = new List<OleDbParameter>();
                cmdList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessUnitId));
                cmdList.Add(new OleDbParameter("V_YEAR", year));

                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_VDM_SELECT_EVENTCODE, cmdList, ddlEventCode);
            }
            catch
            {
                ddlEventCode.Items.Clear();
            }
        }

        /// <summary>
        /// Treats the first item of the year and event-code lists as no selection and shows rows
        /// only when both are past it.
        /// </summary>
        private void BindGrid()
        {
            if (ddlYear.SelectedIndex == 0 || ddlEventCode.SelectedIndex == 0)
            {
                gdvCloseProject.DataSource = null;
                gdvCloseProject.DataBind();

                btnExportExcel.Visible = false;
                btnSubmit.Visible = false;
            }
            else
            {
                try
                {
                    int businessUnitId = 0;
                    int year = 0;
                    int eventCodeId = 0;

                    businessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
                    year = Convert.ToInt32(ddlYear.SelectedValue);
                    eventCodeId = Convert.ToInt32(ddlEventCode.SelectedValue);

                    List<OleDbParameter> cmdList = new List<OleDbParameter>();
                    cmdList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessUnitId));
                    cmdList.Add(new OleDbParameter("V_YEAR", year));
                    cmdList.Add(new OleDbParameter("V_EVENT_CODE_ID", eventCodeId));

                    DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SELECT_CLOSED_PROJECT, cmdList, gdvCloseProject);
                    // The bound DataSet is kept in view state so gdvCloseProject_Sorting can
                    // re-sort without another database call.
                    this.ViewState["dataTable"] = gdvCloseProject.DataSource as DataSet;
                    this.gdvCloseProject.SelectedIndex = -1;
                }
                catch
                {
                    // The grid and the cached sort data are cleared together so sorting does not
                    // reuse rows from an earlier search.
                    gdvCloseProject.DataSource = null;
                    gdvCloseProject.DataBind();
                    this.ViewState["dataTable"] = null;
                }
            }

            // Export is offered only when rows are shown, whichever branch produced them.
            if (this.gdvCloseProject.Rows.Count > 0)
            {
                this.gdvCloseProject.SelectedIndex = -1;
                this.btnExportExcel.Visible = true;
            }
            else
            {
                this.btnExportExcel.Visible = false;
            }

            string role = GetUserRole();

            // Submit shows for roles "2" and "3" when there are rows and hides for "1"; for any
            // other role with rows the button keeps whatever visibility it already had.
            if (this.gdvCloseProject.Rows.Count > 0 && role == "2")
            {
                btnSubmit.Visible = true;
            }
            else if (this.gdvCloseProject.Rows.Count > 0 && role == "3")
            {
                btnSubmit.Visible = true;
            }
            else if (this.gdvCloseProject.Rows.Count > 0 && role == "1")
            {
                btnSubmit.Visible = false;
            }
            else if (userRole == "0")
            {
                Response.Redirect("Default.aspx");
            }           
        }

        /// <summary>
        /// Returns the role saved in view state, or an empty string when none was stored, which
        /// matches none of the role checks.
        /// </summary>
        private string GetUserRole()
        {
            return this.ViewState["userRole"] as string ?? string.Empty;
        }

        /// <summary>
        /// If ddlYear_DataBound is attached to the year list, rebinding it here also refreshes
        /// event codes and the grid.
        /// </summary>
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindYear();
        }

        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEventCode();
            BindGrid();
        }

        /// <summary>
        /// Lets any rebind of the year list cascade down to event codes and the grid.
        /// </summary>
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
            BindGrid();
        }

        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindGrid();
        }

        protected void btnGo_Click(object sender, EventArgs e)
        {
            BindGrid();
        }

        /// <summary>
        /// Sends the fixed status id 7 for every ticked row, one procedure call per row. Only roles
        /// "2" and "3" get past the guard; others just see the grid refreshed.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            int result = 0;
            int workAreaId;
            int statusId = 7;
            int eventcodeId;
            // failed records any row whose call did not return 1, while result keeps only the last
            // row's value.
            bool failed = false;

            string role = GetUserRole();
            if (role != "2" && role != "3")
            {
                BindGrid();
                return;
            }

            foreach (GridViewRow row in this.gdvCloseProject.Rows)
            {
                if (((CheckBox)row.FindControl("cbSelect")).Checked)
                {
                    workAreaId = Convert.ToInt32(((Label)row.FindControl("lbl_WORK_AREA_ID")).Text);
                    eventcodeId = Convert.ToInt32(((Label)row.FindControl("lbl_event_code_id")).Text);

                    List<OleDbParameter> cmdList = new List<OleDbParameter>();
                    cmdList.Add(new OleDbParameter("V_EVENT_CODE_ID", eventcodeId));
                    cmdList.Add(new OleDbParameter("V_WORK_AREA_ID", workAreaId));
                    cmdList.Add(new OleDbParameter("V_WORK_STATUS_ID", statusId));
                    // The user id is the identity name with a fixed domain prefix removed,
                    // upper-cased.
                    cmdList.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                    result = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_UPDATE_STATUS_PJTCLOSE, cmdList);
                    if (result != 1)
                    {
                        failed = true;
                    }
                }
            }

            // With ticked rows returning 1, 0 and 1, failed is true and "Update failed" shows;
            // with no rows ticked, result stays 0 and failed false, so no message appears.
            if (failed)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Update failed')", true);
            }
            else if (result == 1)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Update successful')", true);
            }

            // Rebinding reloads the rows so the updated statuses show.
            BindGrid();
        }

        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // The captions describe the current selections in the exported file; a list with
                // no selected item makes SelectedItem null, which ends in the 'Export failed'
                // alert.
                Dictionary<string, string> filter = new Dictionary<string, string>();
                filter.Add("Business Unit",this.ddlBUnit.SelectedItem.Text);
                filter.Add("Year",this.ddlYear.SelectedItem.Text);
                filter.Add("Event Code", this.ddlEventCode.SelectedItem.Text);

                VDMUtil.ExportGridToExcel(gdvCloseProject, "Close Project", "Close_Project", filter, null);
            }
            catch 
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Export failed')", true);
            }
        }          

        /// <summary>
        /// Left empty to turn off the check that a control renders inside a server form, which
        /// rendering the grid on its own for export would otherwise trip.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }

        /// <summary>
        /// Copies the header checkbox state onto every enabled row checkbox; disabled rows keep
        /// their state.
        /// </summary>
        protected void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            //find the select all checkbox
            CheckBox selectAllCb = (CheckBox)this.gdvCloseProject.HeaderRow.FindControl("cbSelectAll");
            foreach (GridViewRow row in gdvCloseProject.Rows)
            {
                CheckBox cb = (CheckBox)row.FindControl("cbSelect");
                if (cb.Enabled)
                {
                    if (selectAllCb.Checked)
                        cb.Checked = true;
                    else
                        cb.Checked = false;
                }
            }
        }

        protected void gdvCloseProject_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                // Uses the DataSet cached by BindGrid; when it is missing or sorting throws, the
                // error is swallowed and the grid stays as it is.
                VDMUtil.GridviewSorting(gdvCloseProject, e.SortExpression, this.ViewState["dataTable"] as DataSet);
            }
            catch
            {
            }
        }
    }

}
