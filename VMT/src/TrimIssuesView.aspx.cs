/*
 * Drives the project trim issues page, where business unit, event code, work area and foreman
 * dropdowns narrow a grid of issues loaded by stored procedure only when btnGo is clicked. On the
 * first request the caller's access is looked up by operating system or authenticated user name,
 * role "0" is redirected to Default.aspx, and the configured unit is preselected. Each bind reads
 * the selections above it, and the DataBound and SelectedIndexChanged handlers pass each completed
 * bind on to the next list down. The grid's DataSet is cached in ViewState for sorting, and the
 * grid can be exported to Excel with the filter texts as header values.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data;

namespace VMT
{
    public partial class TrimIssuesView : System.Web.UI.Page
    {
        /// <summary>
        /// Stored procedure names from application settings, one per dropdown level plus one for
        /// the issue rows.
        /// </summary>
        private string m_SP_TIV_SEL_BUSINESS_UNIT = Properties.Settings.Default.SP_TIV_SEL_BUSINESS_UNIT;
        private string m_SP_TIV_SEL_EVENTCODE = Properties.Settings.Default.SP_TIV_SEL_EVENTCODE;
        private string m_SP_TIV_SEL_WORKAREA = Properties.Settings.Default.SP_TIV_SEL_WORKAREA;
        private string m_SP_TIV_SEL_FOREMAN = Properties.Settings.Default.SP_TIV_SEL_FOREMAN;
        private string m_SP_TIV_SEL_TRIM_ISSUES = Properties.Settings.Default.SP_TIV_SEL_TRIM_ISSUES;

        string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Project Trim Issues";

        protected void Page_Load(object sender, EventArgs e)
        {
            // A full postback for the export button lets the Excel file written to the response
            // reach the browser instead of being lost in a partial update.
            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);
            scriptManager.RegisterPostBackControl(btnExportExcel);
            if (!Page.IsPostBack)
            {
                // In the LOCAL environment the operating system user name identifies the caller,
                // elsewhere the authenticated request identity does, both upper-cased.
                if (VMT.Properties.Settings.Default.ENVMNT.ToString() == "LOCAL")
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, System.Environment.UserName.ToUpper());
                }
                else
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                }

                // Response.Redirect ends the response, so a role "0" user never reaches the
                // binding below.
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                BindBusinessUnit();
                ddlBUnit.SelectedValue = VMT.Properties.Settings.Default.SELECTED_BUNIT;
                // Setting SelectedValue in code raises no change event, so the event codes for the
                // configured unit are bound explicitly.
                BindEventCode();
            }
        }
        /// <summary>
        /// To Bind Business Unit
        /// </summary>
        private void BindBusinessUnit()
        {
            try
            {
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_TIV_SEL_BUSINESS_UNIT, ddlBUnit);

            }
            catch
            {
                // Only the unit bind tells the user about a failure, through a browser alert
                // registered to run when the page loads; the other binds fail silently.
                ScriptManager.RegisterStartupScript(this, GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        /// <summary>
        /// Event : Business unit change event
        /// Procedure: To bind EventCode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEventCode();
        }
        /// <summary>
        /// Event : Business Unit Databound
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlBUnit_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
        }

        /// <summary>
        /// Bind Event Code details on individual EC dropdown
        /// </summary>
        private void BindEventCode()
        {
            int i_BUSINESS_UNIT_ID = 0;

            try
            {
                // If the unit value is empty or non-numeric, the empty catch leaves the event code
                // list with whatever items it had, without clearing it.
                i_BUSINESS_UNIT_ID = Convert.ToInt32(ddlBUnit.SelectedValue);
                List<OleDbParameter> parameters1 = new List<OleDbParameter>();
                {
                    parameters1.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", i_BUSINESS_UNIT_ID));
                }
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_TIV_SEL_EVENTCODE, parameters1, ddlEventCode);
            }
            catch { }
        }

        /// <summary>
        ///  Event: Event Code dropdown SelectedIndexChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindWorkArea();
        }
        /// <summary>
        /// Event: Event Code dropdown Databound 
        /// Procedure: To bind workarea details 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindWorkArea();
        }
        /// <summary>
        /// Procedure: To bind workarea details 
        /// </summary>
        private void BindWorkArea()
        {
            int i_BUSINESS_UNIT_ID = 0;
            int i_EVENT_CODE = 0;
            try
            {
                // Work areas depend on unit and event code; a failed conversion leaves the
                // previous work areas in place, and the foreman list is then not rebound from
                // here.
                i_BUSINESS_UNIT_ID = Convert.ToInt32(ddlBUnit.SelectedValue);
                i_EVENT_CODE = Convert.ToInt32(ddlEventCode.SelectedValue);

                List<OleDbParameter> parameters1 = new List<OleDbParameter>();
                {
                    parameters1.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", i_BUSINESS_UNIT_ID));
                    parameters1.Add(new OleDbParameter("V_EVENT_CODE_ID", i_EVENT_CODE));
                }
                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_TIV_SEL_WORKAREA, parameters1, ddlWorkArea);
            }
            catch { }
        }
        /// <summary>
        /// Event: WorkArea dropdown SelectedIndexChanged, DataBound 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlWorkArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bindforeman();
        }
        protected void ddlWorkArea_DataBound(object sender, EventArgs e)
        {
            Bindforeman();
        }
        /// <summary>
        /// Procedure: To bind foreman details based WorkArea 
        /// </summary>
        private void Bindforeman()
        {
            int i_BUSINESS_UNIT_ID = 0;
            int i_EVENT_CODE = 0;
            int i_WORK_AREA = 0;
            try
            {
                // Foremen are filtered by all three selections above them, so each must hold a
                // numeric value.
                i_BUSINESS_UNIT_ID = Convert.ToInt32(ddlBUnit.SelectedValue);
                i_EVENT_CODE = Convert.ToInt32(ddlEventCode.SelectedValue);
                i_WORK_AREA = Convert.ToInt32(ddlWorkArea.SelectedValue);

                List<OleDbParameter> parameters1 = new List<OleDbParameter>();
                {
                    parameters1.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", i_BUSINESS_UNIT_ID));
                    parameters1.Add(new OleDbParameter("V_EVENT_CODE_ID", i_EVENT_CODE));
                    parameters1.Add(new OleDbParameter("V_WORK_AREA_ID", i_WORK_AREA));
                }

                DataAccess.DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_TIV_SEL_FOREMAN, parameters1, ddlForeman);
            }
            catch { }
        }
        /// <summary>
        /// Populates the gridview with details
        /// </summary>
        private void BindTrimIssuesGrid()
        {
            int V_BUSINESS_UNIT_ID = 0;
            int V_EVENT_CODE_ID = 0;
            int V_WORK_AREA_ID = 0;
            int V_FOREMAN_ID = 0;

            try
            {
                // All four selections must be numeric; the first parse failure skips the query and
                // empties the grid.
                V_BUSINESS_UNIT_ID = int.Parse(ddlBUnit.SelectedValue.ToString());
                V_EVENT_CODE_ID = Convert.ToInt32(ddlEventCode.SelectedValue);
                V_WORK_AREA_ID = Convert.ToInt32(ddlWorkArea.SelectedValue);
                V_FOREMAN_ID = Convert.ToInt32(ddlForeman.SelectedValue);
                List<OleDbParameter> parameters1 = new List<OleDbParameter>();
                {
                    parameters1.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", V_BUSINESS_UNIT_ID));
                    parameters1.Add(new OleDbParameter("V_EVENT_CODE_ID", V_EVENT_CODE_ID));
                    parameters1.Add(new OleDbParameter("V_WORK_AREA_ID", V_WORK_AREA_ID));
                    // The foreman selection is sent as V_EMPLOYEE_ID, and since OLE DB matches
                    // parameters by position, the order of these Add calls is what counts.
                    parameters1.Add(new OleDbParameter("V_EMPLOYEE_ID", V_FOREMAN_ID));
                }
                DataAccess.DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_TIV_SEL_TRIM_ISSUES, parameters1, gdvWorkArea);
                // Cached so the Sorting handler can reorder the rows on later postbacks; null if
                // the helper's DataSource is not a DataSet.
                ViewState["dataTable"] = gdvWorkArea.DataSource as DataSet;
                gdvWorkArea.SelectedIndex = -1;

                // Export is offered only when at least one issue row came back.
                if (gdvWorkArea.Rows.Count > 0)
                {
                    btnExportExcel.Visible = true;
                }
                else
                {
                    btnExportExcel.Visible = false;
                }
            }
            catch
            {
                // On failure the grid, its cache and the export button are cleared, so sorting and
                // export cannot act on an older result.
                gdvWorkArea.DataSource = null;
                gdvWorkArea.DataBind();
                ViewState["dataTable"] = null;
                btnExportExcel.Visible = false;
            }
        }
        /// <summary>
        /// Populates the gridview with issues
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            // The grid is bound only here, so changing a dropdown leaves the earlier results on
            // screen until Go is clicked again.
            BindTrimIssuesGrid();
        }
        protected void gdvWorkArea_Sorting(object sender, GridViewSortEventArgs e)
        {
            // No try block surrounds this call, so any exception from the sorting helper,
            // including one caused by a null cache after a failed load, is not caught here.
            VDMUtil.GridviewSorting(gdvWorkArea, e.SortExpression, (DataSet)ViewState["dataTable"]);
        }
        /// <summary>
        /// Export the result to excel file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            // Each filter's shown text becomes an export header value; every dropdown needs a
            // selected item, as SelectedItem is null on an empty list and nothing here catches the
            // error.
            Dictionary<String, String> parameterList = new Dictionary<String, String>();
            parameterList.Add("Business Unit", ddlBUnit.SelectedItem.Text);
            parameterList.Add("Event Code", ddlEventCode.SelectedItem.Text);
            parameterList.Add("Work Area", ddlWorkArea.SelectedItem.Text);
            parameterList.Add("Foreman", ddlForeman.SelectedItem.Text);
            VDMUtil.ExportGridToExcel(gdvWorkArea, "Issue List", "TrimIssue", parameterList, null);
        }
        /// <summary>
        /// Left empty so the base check for rendering inside a form with runat=server does not
        /// throw when the grid is rendered on its own for export.
        /// </summary>
        public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
        {
        }
    }
}
