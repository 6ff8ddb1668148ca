/*
 * Lets a user choose a business unit, a year and an event code in cascading lists, then shows the
 * matching work rows in a grid and saves each row's tick state as a work status. On the first
 * request the user's role is looked up, the unit list is bound and set to a configured default,
 * and binding the years then flows on to event codes and the grid through the DataBound handlers.
 * A later change to a list rebinds only the lists below it and, through those handlers, the grid.
 * The role is kept in view state so postbacks can decide whether the save button shows. The bound
 * data set is kept there for sorting.
 */
using DataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VMT
{
    public partial class Retreatment : System.Web.UI.Page
    {
        /// <summary>
        /// Stored procedure names are read from application settings, so each binding call runs
        /// whichever procedure is configured rather than a name fixed in code.
        /// </summary>
        private string m_SP_SPRRT_VDM_SELECT_BU = VMT.Properties.Settings.Default.SP_SPRRT_VDM_SELECT_BU;
        private string m_SP_SPRRT_VDM_SELECT_YR = VMT.Properties.Settings.Default.SP_SPRRT_VDM_SELECT_YR;
        private string m_SP_SPRRT_VDM_SELECT_EC = VMT.Properties.Settings.Default.SP_SPRRT_VDM_SELECT_EC;
        private string m_SP_SPRRT_VDM_SELECT_WA = VMT.Properties.Settings.Default.SP_SPRRT_VDM_SELECT_WA;
        private string m_SP_SPRRT_VDM_UPD_STATUS = VMT.Properties.Settings.Default.SP_SPRRT_VDM_UPD_STATUS;
        /// <summary>
        /// Filled only on the first request; a new page object is created for every request, so
        /// postbacks read the copy kept in view state instead.
        /// </summary>
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        /// <summary>
        /// Sent as the page name with the user name to the role lookup.
        /// </summary>
        private string pageName = "Open for Re-treatment";


        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering the export button for a full postback keeps its click out of partial
            // update-panel requests, which cannot return a downloaded file.
            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);
            scriptManager.RegisterPostBackControl(btnExportExcel);
            // Role lookup and list binding run only on the first request; on postbacks the lists
            // keep their items and selections through view state.
            if (!Page.IsPostBack)
            {

                // With the LOCAL setting the account running the process is used, otherwise the
                // authenticated request user; both are uppercased before the lookup.
                if (Properties.Settings.Default.ENVMNT.ToString() == "LOCAL")
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, Environment.UserName.ToUpper());
                }
                else
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                }

                // Role "0" is sent to the default page; the redirect ends the request, so no list
                // is bound for it.
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                    
                }


                // The hidden field puts the role into the rendered page, and the view state copy
                // is what BindGrid reads on later postbacks.
                hdn_role.Value = userRole;
                this.ViewState["userRole"] = userRole;

                // Order matters here: units must be bound and the default unit chosen before
                // BindYear, which reads the selected unit.
                BindBusinessUnit();
                ddlBUnit.SelectedValue = VMT.Properties.Settings.Default.SELECTED_BUNIT;
                BindYear();

            }
        }

        /// <summary>
        /// A failure leaves the list empty or unchanged and tells the user.
        /// </summary>
        private void BindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SPRRT_VDM_SELECT_BU, ddlBUnit);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        /// <summary>
        /// Rebinds the years for the selected unit only. A non-numeric unit or a failed call ends
        /// here with no message and no rebind.
        /// </summary>
        private void BindYear()
        {
            try
            {
                int iBusinessUnit = 0;
                iBusinessUnit = Convert.ToInt32(ddlBUnit.SelectedValue);
                List<OleDbParameter> parameters = new List<OleDbParameter>();
                parameters.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", iBusinessUnit));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRRT_VDM_SELECT_YR, parameters, ddlYear);
            }
            catch { }
        }

        /// <summary>
        /// Filters event codes by both the selected unit and the selected year; a bad selection or
        /// failed call is dropped silently, as in BindYear.
        /// </summary>
        private void BindEventCode()
        {
            try
            {
                int iBusinessUnit = 0;
                int iYear = 0;
                iBusinessUnit = Convert.ToInt32(ddlBUnit.SelectedValue);
                iYear = Convert.ToInt32(ddlYear.SelectedValue);
                List<OleDbParameter> parameters = new List<OleDbParameter>();
                parameters.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", iBusinessUnit));
                parameters.Add(new OleDbParameter("V_YEAR", iYear));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRRT_VDM_SELECT_EC, parameters, ddlEventCode);
            }
            catch { }
        }

        /// <summary>
        /// Rebinding event codes resets the selection. This keeps the user's event code across the
        /// rebind, for example 42 before and 42 after, while the list still holds it.
        /// </summary>
        protected void ResertEventcode()
        {
            int iEventCode = 0;
            iEventCode = Convert.ToInt32(ddlEventCode.SelectedValue);
            BindEventCode();
            ListItem item = ddlEventCode.Items.FindByValue(iEventCode.ToString());
            if (item != null)
            {
                ddlEventCode.SelectedValue = iEventCode.ToString();
            }
        }

        /// <summary>
        /// Needs all three lists to hold numeric selections. Otherwise the conversion throws; the
        /// grid is then emptied, the export button hidden and the user told.
        /// </summary>
        private void BindGrid()
        {
            try
            {
                int ibu = 0;
                int iyear = 0;
                int ieventcode = 0;

                ibu = Convert.ToInt32(ddlBUnit.SelectedValue);
                iyear = Convert.ToInt32(ddlYear.SelectedValue);
                ieventcode = Convert.ToInt32(ddlEventCode.SelectedValue);


                List<OleDbParameter> parameters = new List<OleDbParameter>();
                parameters.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ibu));
                parameters.Add(new OleDbParameter("V_YEAR", iyear));
                parameters.Add(new OleDbParameter("V_EVENT_CODE_ID", ieventcode));


                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SPRRT_VDM_SELECT_WA, parameters, gdvOpenRetreatment);
                // The bound data set is kept in view state so the sorting handler has it on a
                // later postback; if the grid's source is not a DataSet, null is stored.
                this.ViewState["dataTable"] = (gdvOpenRetreatment.DataSource as DataSet);
                // Clears any row selection carried over from an earlier binding.
                gdvOpenRetreatment.SelectedIndex = -1;

                // The export button shows only when at least one row came back.
                if (gdvOpenRetreatment.Rows.Count > 0)
                {
                    btnExportExcel.Visible = true;
                }
                else
                {
                    btnExportExcel.Visible = false;
                }

                // The role comes from view state because the field is empty on postbacks. Roles
                // "2" and "3" get the save button, role "1" does not, and role "0" is sent to the
                // default page; for example role "3" with five rows shows Save.
                string role = Convert.ToString(this.ViewState["userRole"]);

                if (gdvOpenRetreatment.Rows.Count > 0 && role == "2")
                {
                    btnSave.Visible = true;
                }
                else if (gdvOpenRetreatment.Rows.Count > 0 && role == "3")
                {
                    btnSave.Visible = true;
                }
                else if (gdvOpenRetreatment.Rows.Count > 0 && role == "1")
                {
                    btnSave.Visible = false;
                }
                else if (role == "0")
                {
                    Response.Redirect("Default.aspx");
                }

            }
            catch
            {
                // Binding a null source clears the rows shown, and the stored data set is dropped
                // as well, so sorting has nothing left from the failed load.
                gdvOpenRetreatment.DataSource = null;
                gdvOpenRetreatment.DataBind();
                this.ViewState["dataTable"] = null;
                btnExportExcel.Visible = false;
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        /// <summary>
        /// A new unit rebinds the years; the year list's DataBound handler then carries the change
        /// on to event codes and the grid.
        /// </summary>
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindYear();
        }

        /// <summary>
        /// A new year rebinds the event codes, and their DataBound handler then refreshes the grid.
        /// </summary>
        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEventCode();
        }

        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindGrid();
        }

        protected void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Only enabled row boxes follow the header box; a disabled box keeps its current
            // state.
            CheckBox cb = (CheckBox)this.gdvOpenRetreatment.HeaderRow.FindControl("cbSelectAll");
            foreach (GridViewRow row in this.gdvOpenRetreatment.Rows)
            {
                CheckBox chkRow = (CheckBox)row.FindControl("cbSelect");
                if (chkRow.Enabled)
                {
                    if (cb.Checked)
                    {
                        chkRow.Checked = true;
                    }
                    else
                    {
                        chkRow.Checked = false;
                    }
                }
            }
        }

        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // The display texts of the chosen filters, not their ids, are passed to the export
                // along with the grid.
                Dictionary<string, string> filter = new Dictionary<string, string>();
                filter.Add("Business Unit", ddlBUnit.SelectedItem.Text);
                filter.Add("Year", ddlYear.SelectedItem.Text);
                filter.Add("Event Code", ddlEventCode.SelectedItem.Text);

                VDMUtil.ExportGridToExcel(gdvOpenRetreatment, "Open for Retreatment", "Open_for_Retreatment", filter, null);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Export failed')", true);
            }
        }

        
        /// <summary>
        /// Left empty so that the base check, which throws when a control renders outside the
        /// server form, is skipped; this allows the grid to be rendered on its own.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        /// <summary>
        /// Every row is written, not only the ticked ones. Ticked rows get status 9 and unticked
        /// rows get status 8, keyed by company and event code.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {

            int ibu = 0;
            int icompanyId = 0;
            int iResult = 0;
            bool bFailed = false;

            int iEventCode = 0;
            int iStatus = 0;


            // The unit comes from the list, not from the rows, so every row is saved under the
            // unit currently selected.
            ibu = Convert.ToInt32(ddlBUnit.SelectedValue);
            foreach (GridViewRow row in gdvOpenRetreatment.Rows)
            {

                

                // For example, with three rows where only the first is ticked, the updates send
                // statuses 9, 8 and 8 in row order.
                if (((CheckBox)row.FindControl("cbSelect")).Checked == true)
                {
                    iEventCode = Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                    iStatus = 9;
                }
                else
                {
                    iEventCode = Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                    iStatus = 8;
                }

                icompanyId = Convert.ToInt32(((Label)row.FindControl("lbl_COMPANY_ID")).Text);

                try
                {
                    List<OleDbParameter> updateParam = new List<OleDbParameter>();

                    updateParam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ibu));
                    updateParam.Add(new OleDbParameter("V_EVENT_CODE_ID", iEventCode));
                    updateParam.Add(new OleDbParameter("V_COMPANY_ID", icompanyId));
                    updateParam.Add(new OleDbParameter("V_WORK_STATUS_ID", iStatus));
                    // The fixed domain prefix is removed and the rest uppercased, so a login of
                    // that prefix followed by abc is stored as ABC.
                    updateParam.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));

                    // A failing row is skipped and the rest are still saved; bFailed remembers it.
                    iResult = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_SPRRT_VDM_UPD_STATUS, updateParam);

                }
                catch
                {
                    bFailed = true;
                }

            }

            // Any failed row makes the save fail; otherwise the last row's result decides.
            if (bFailed)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update failed')", true);
            }
            else if (iResult == 1)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update successful')", true);
            }
            // ResertEventcode rebinds the event codes, which binds the grid while the list still
            // shows its reset selection; binding again after the code is restored shows the rows
            // for the code the user had.
            ResertEventcode();
            BindGrid();
        }


        /// <summary>
        /// Sorts the data set that BindGrid stored; any error, including a missing data set, is
        /// ignored.
        /// </summary>
        protected void gdvOpenRetreatment_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                VDMUtil.GridviewSorting(gdvOpenRetreatment, e.SortExpression, (DataSet)this.ViewState["dataTable"]);

            }
            catch { }
        }

        /// <summary>
        /// Each time the event code list is bound, the grid is rebound for the list's current
        /// selection.
        /// </summary>
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindGrid();
        }

        /// <summary>
        /// Each binding of the years, on first load or after a unit change, rebinds the event codes
        /// for the new selection.
        /// </summary>
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
        }
    }
}
