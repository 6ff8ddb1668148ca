/*
 * Lets a user choose a business unit, a year and an event code in cascading lists, lists the
 * matching work rows, and writes each row's tick state back as a work status. The first request
 * checks the user's role and binds units and then years; the DataBound handlers carry that on to
 * event codes and the grid. Rows whose line flag is "1" get a disabled tick box, which select-all
 * leaves alone. The role and the bound data set are kept in view state so that later postbacks can
 * set the save button and sort the grid.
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
    public partial class SpOpenforContRetreat : System.Web.UI.Page
    {
        /// <summary>
        /// Stored procedure names come from application settings, so each call runs whichever
        /// procedure is configured.
        /// </summary>
        private string m_SP_SPROCT_SEL_BUSINESS_UNIT = VMT.Properties.Settings.Default.SP_SPROCT_SEL_BUSINESS_UNIT;
        private string m_SP_SPROCT_SEL_YEAR = VMT.Properties.Settings.Default.SP_SPROCT_SEL_YEAR;
        private string m_SP_SPROCT_SEL_ALL_EVENTCODE = VMT.Properties.Settings.Default.SP_SPROCT_SEL_ALL_EVENTCODE;
        private string m_SP_SPROCT_OPEN_CONT_RETREAT = VMT.Properties.Settings.Default.SP_SPROCT_OPEN_CONT_RETREAT;
        private string m_SP_SPROCT_UPD_OPN_CONT_RETREAT = VMT.Properties.Settings.Default.SP_SPROCT_UPD_OPN_CONT_RETREAT;
        /// <summary>
        /// Set only on the first request; postbacks use the view state copy because each request
        /// gets a fresh page object.
        /// </summary>
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Spray Retreatment Contractor Open";


        protected void Page_Load(object sender, EventArgs e)
        {
            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);
            // A full postback for the export button is needed because a partial update-panel
            // request cannot return a downloaded file.
            scriptManager.RegisterPostBackControl(btnExportExcel);

            if (!Page.IsPostBack)
            {

                // With the LOCAL setting the process account name is used; otherwise the
                // authenticated user name is used. Both are uppercased.
                if (Properties.Settings.Default.ENVMNT.ToString() == "LOCAL")
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, Environment.UserName.ToUpper());
                }
                else
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                }

                // Role "0" is redirected, and the redirect ends the request before any list is
                // bound.
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");

                }

                hdn_role.Value = userRole;
                this.ViewState["userRole"] = userRole;

                BindBusinessUnit();
                // No default unit is chosen first, so the years are bound for whichever unit the
                // list selects after its own binding.
                BindYear();
            }
        }

        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new unit rebinds the years, and the year DataBound handler then refreshes the
            // event codes and the grid.
            BindYear();
        }

        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEventCode();
        }

        /// <summary>
        /// Every binding of the years, whether on first load or after a unit change, is followed by
        /// a rebind of the event codes.
        /// </summary>
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
        }

        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindGrid();
        }

        /// <summary>
        /// Every binding of the event codes is followed by a rebind of the grid for the current
        /// selection.
        /// </summary>
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindGrid();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            int iResult = 0;
            bool bFailed = false;

            int iEventCode = 0;
        
            int iStatus = 0;
            int iCompanyId = 0;
            // Every row is updated, ticked or not: ticked rows get status 10 and the rest get 9,
            // so two rows with only the second ticked send 9 and then 10.
            foreach (GridViewRow row in gdvOpenContretreat.Rows)
            {
                if (((CheckBox)row.FindControl("cbSelect")).Checked == true)
                {
                    iEventCode = Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                    iStatus = 10;
                }
                else
                {
                    iEventCode = Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                    iStatus = 9;
                }

                iCompanyId = Convert.ToInt32(((Label)row.FindControl("lbl_COMPANY_ID")).Text);

                try
                {
                    List<OleDbParameter> updateParam = new List<OleDbParameter>();

                    // The update is keyed by company and event code only; the selected unit is not
                    // sent.
                    updateParam.Add(new OleDbParameter("V_COMPANY_ID", iCompanyId));
                    updateParam.Add(new OleDbParameter("V_EVENT_CODE_ID", iEventCode));
                    updateParam.Add(new OleDbParameter("V_WORK_STATUS_ID", iStatus));
                    // The fixed domain prefix is stripped and the remainder uppercased before it
                    // is stored as the updating user.
                    updateParam.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));

                    // A failed row is skipped and the loop continues; bFailed remembers it.
                    iResult = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_SPROCT_UPD_OPN_CONT_RETREAT, updateParam);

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

            // Restoring the event code after its rebind, then binding again, shows the rows for
            // the code the user had rather than for the list's reset selection.
            ResertEventcode();
            BindGrid();
        }

        /// <summary>
        /// Keeps the chosen event code across the rebind, which would otherwise reset the
        /// selection, while the list still holds it.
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


        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> filter = new Dictionary<string, string>();
                filter.Add("Business Unit", ddlBUnit.SelectedItem.Text);
                filter.Add("Year", ddlYear.SelectedItem.Text);
                filter.Add("Event Code", ddlEventCode.SelectedItem.Text);

                VDMUtil.ExportGridToExcel(gdvOpenContretreat, "Open for Re-Treatment Contractor", "Open_for_Re-Treatment_Contractor", filter, null);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Export failed')", true);
            }
        }

        /// <summary>
        /// Sorts the data set stored by BindGrid; errors, including a missing data set, are
        /// ignored.
        /// </summary>
        protected void gdvOpenContretreat_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                VDMUtil.GridviewSorting(gdvOpenContretreat, e.SortExpression, (DataSet)this.ViewState["dataTable"]);

            }
            catch { }
        }

        /// <summary>
        /// An empty override skips the base check that throws when a control renders outside the
        /// server form, which allows the grid to be rendered by itself.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
       
        protected void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Only enabled row boxes follow the header box, so rows locked in RowDataBound keep
            // their state.
            CheckBox cb = (CheckBox)this.gdvOpenContretreat.HeaderRow.FindControl("cbSelectAll");
            foreach (GridViewRow row in this.gdvOpenContretreat.Rows)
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


        private void BindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SPROCT_SEL_BUSINESS_UNIT, ddlBUnit);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        /// <summary>
        /// Loads the years for the selected unit; a non-numeric unit or a failed call ends silently
        /// without a rebind.
        /// </summary>
        private void BindYear()
        {
            try
            {
                int iBusinessUnit = 0;
                iBusinessUnit = Convert.ToInt32(ddlBUnit.SelectedValue);
                List<OleDbParameter> parameters = new List<OleDbParameter>();
                parameters.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", iBusinessUnit));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPROCT_SEL_YEAR, parameters, ddlYear);
            }
            catch { }
        }

        /// <summary>
        /// Event codes depend on both the selected unit and the selected year; failures are dropped
        /// without a message.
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
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPROCT_SEL_ALL_EVENTCODE, parameters, ddlEventCode);
            }
            catch { }
        }

        /// <summary>
        /// All three selections must be numeric. A failure empties the grid, hides the export
        /// button and tells the user.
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
                // The year goes out as V_YEAR_ID here, while the year and event-code list calls
                // name it V_YEAR.
                parameters.Add(new OleDbParameter("V_YEAR_ID", iyear));
                parameters.Add(new OleDbParameter("V_EVENT_CODE_ID", ieventcode));


                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SPROCT_OPEN_CONT_RETREAT, parameters, gdvOpenContretreat);
                // The bound data set is kept for the sorting handler; a source that is not a
                // DataSet stores null.
                this.ViewState["dataTable"] = (gdvOpenContretreat.DataSource as DataSet);
                gdvOpenContretreat.SelectedIndex = -1;

                // The export button is shown only when rows came back.
                if (gdvOpenContretreat.Rows.Count > 0)
                {
                    btnExportExcel.Visible = true;
                }
                else
                {
                    btnExportExcel.Visible = false;
                }


                // Read from view state because the field is empty on postbacks. Roles "2" and "3"
                // show Save, "1" hides it, and "0" is redirected to the default page.
                string role = Convert.ToString(this.ViewState["userRole"]);

                if (gdvOpenContretreat.Rows.Count > 0 && role == "2")
                {
                    btnSave.Visible = true;
                }
                else if (gdvOpenContretreat.Rows.Count > 0 && role == "3")
                {
                    btnSave.Visible = true;
                }

                else if (gdvOpenContretreat.Rows.Count > 0 && role == "1")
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
                // Binding a null source empties the grid, and clearing the stored data set leaves
                // nothing stale for sorting.
                gdvOpenContretreat.DataSource = null;
                gdvOpenContretreat.DataBind();
                this.ViewState["dataTable"] = null;
                btnExportExcel.Visible = false;
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        protected void gdvOpenContretreat_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows are skipped; only data rows carry the flag label and the tick
            // box.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblLineExist = (Label)e.Row.FindControl("lbl_LINE_EXISTS");
                CheckBox chkRow = (CheckBox)e.Row.FindControl("cbSelect");
                // A flag of "1" locks the row's tick box, so select-all passes over it; any other
                // text, including an empty one, leaves the box enabled.
                if (lblLineExist.Text == "1")
                {
                    chkRow.Enabled = false;
                }
                else
                {
                    chkRow.Enabled = true;
                }
            }
        }

    }
}
