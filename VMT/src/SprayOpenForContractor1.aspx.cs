/*
 * Lists work rows for a chosen business unit, year and event code and saves, for every row, status
 * 4 if its box is checked and 1 if not. The dropdowns cascade: years depend on the unit, event
 * codes on unit and year, and the DataBound handlers carry a year rebind down to the grid. The
 * bound DataSet is kept in ViewState so sorting can reuse it. Rows whose line already exists get a
 * disabled checkbox that select-all leaves alone. The role loaded on first request decides whether
 * Save is shown.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataAccess;

namespace VMT
{
    public partial class SprayOpenForContractor1 : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            // The export writes a file to the response, so its button must cause a full postback
            // rather than a partial one.
            ScriptManager ScriptMan = ScriptManager.GetCurrent(this.Page);
            ScriptMan.RegisterPostBackControl(this.btnExportExcel);

            if (!Page.IsPostBack)
            {
                // Locally the role is looked up by the machine account, otherwise by the
                // authenticated identity; a role of 0 redirects to Default.aspx.
                if (VMT.Properties.Settings.Default.ENVMNT.ToString() == "LOCAL")
                { userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, Environment.UserName.ToUpper()); }
                else
                { userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper()); }

                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                ViewState["userRole"] = userRole;
                hdn_role.Value = userRole;
                // Business units are listed without any filter, the configured default is
                // selected, and years are then bound for that unit.
                BindBusinessUnit();
                ddlBUnit.SelectedValue = VMT.Properties.Settings.Default.SELECTED_BUNIT;
                BindYear();
            }
        }
        #region "Method"
        #region "Global Variable" 
        string m_SP_SPROC_SEL_BUSINESS_UNIT_S =  VMT.Properties.Settings.Default.SP_SPROC_SEL_BUSINESS_UNIT;
        string m_SP_SPROC_SEL_YEAR_S = VMT.Properties.Settings.Default.SP_SPROC_SEL_YEAR;
        string m_SP_SPROC_SEL_EVENTCODE_S = VMT.Properties.Settings.Default.SP_SPROC_SEL_EVENTCODE;
        string m_SP_SPROC_OPEN_CONTRACTOR_S = VMT.Properties.Settings.Default.SP_SPROC_OPEN_CONTRACTOR;
        string m_SP_SPR_UPD_OPEN_CONT_STATUS_S = VMT.Properties.Settings.Default.SP_SPR_UPD_OPEN_CONT_STATUS;
        string userRole = string.Empty;
        string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        string pageName = "Open Work for Spray Contractor";
        
        #endregion

        private void BindBusinessUnit()
        {
            try
            {               
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SPROC_SEL_BUSINESS_UNIT_S, ddlBUnit);
            }
            catch
            {                
            }
        }
        /// <summary>
        /// The business unit conversion is not guarded here, so a non-numeric value ends in the
        /// catch and ddlYear keeps its old items.
        /// </summary>
        private void BindYear()
        {
            try
            {
                int BusinessUnitId = 0;
                BusinessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);

                List<System.Data.OleDb.OleDbParameter> lstParam = new List<System.Data.OleDb.OleDbParameter>();
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_BUSINESS_UNIT_ID", BusinessUnitId));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPROC_SEL_YEAR_S, lstParam, ddlYear);
            }

            catch
            {               
            }
        }
        /// <summary>
        /// A non-numeric unit or year skips the rebind through the empty catch, leaving
        /// ddlEventCode as it was.
        /// </summary>
        private void BindEventCode()
        {
            try
            {
                int BusinessUnitId = 0;
                int Year = 0;
                BusinessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
                Year = Convert.ToInt32(ddlYear.SelectedValue);
                List<System.Data.OleDb.OleDbParameter> lstParam = new List<System.Data.OleDb.OleDbParameter>();
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_BUSINESS_UNIT_ID", BusinessUnitId));
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_YEAR", Year));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPROC_SEL_EVENTCODE_S, lstParam, ddlEventCode);
            }

            catch
            {
            }
        }

        private string GetUserRole()
        {
            return ViewState["userRole"] as string ?? string.Empty;
        }

        /// <summary>
        /// The current code is saved and the list is rebuilt. The code is reselected only if the
        /// new list still contains it.
        /// </summary>
        protected void ResertEventcode()//For Eventcode reset after click on Button save
        {
            int EventCode = 0;
            EventCode = Convert.ToInt32(ddlEventCode.SelectedValue);
            BindEventCode();
            if (ddlEventCode.Items.FindByValue(EventCode.ToString()) != null)
            {
                ddlEventCode.SelectedValue = EventCode.ToString();
            }
        }

        /// <summary>
        /// Queries rows by business unit, year and event code, then sets the Export and Save
        /// buttons from the row count and the stored role.
        /// </summary>
        private void BindGrid()
        {
            try
            {
                int BusinessUnitId = 0;
                int Year = 0;
                int EventCode = 0;
                BusinessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
                Year = Convert.ToInt32(ddlYear.SelectedValue);
                EventCode = Convert.ToInt32(ddlEventCode.SelectedValue);

                List<System.Data.OleDb.OleDbParameter> lstParam = new List<System.Data.OleDb.OleDbParameter>();
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_BUSINESS_UNIT_ID", BusinessUnitId));
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_YEAR", Year));
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_EVENT_CODE_ID", EventCode));

                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SPROC_OPEN_CONTRACTOR_S, lstParam, gdvOpenContractor);

                // Read back by gdvOpenContractor_Sorting, which sorts this DataSet instead of
                // querying again.
                ViewState["dataTable"] = gdvOpenContractor.DataSource as System.Data.DataSet;
                
                gdvOpenContractor.SelectedIndex = -1;
                if (gdvOpenContractor.Rows.Count > 0)
                {
                    btnExportExcel.Visible = true;
                }
                else
                {
                    btnExportExcel.Visible = false;
                }
                // With rows, roles 2 and 3 see Save and role 1 does not. With no rows and a role
                // other than 0, Save keeps its current visibility.
                string currentRole = GetUserRole();
                if (gdvOpenContractor.Rows.Count > 0 && currentRole == "2")
                {
                    btnSave.Visible = true;
                }
                else if (gdvOpenContractor.Rows.Count > 0 && currentRole == "3")
                {
                    btnSave.Visible = true;
                }
                else if (gdvOpenContractor.Rows.Count > 0 && currentRole == "1")
                {
                    btnSave.Visible = false;
                }
                else if (currentRole == "0")
                {
                    Response.Redirect("Default.aspx");
                }
            }
            catch
            {
              
            }
        }
        #endregion
        
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindYear();
        }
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
            // The header checkbox state is copied only to enabled row checkboxes, so rows disabled
            // in gdvOpenContractor_RowDataBound keep their state.
            CheckBox cbHeader = (CheckBox)gdvOpenContractor.HeaderRow.FindControl("cbSelectAll");

            foreach (GridViewRow row in gdvOpenContractor.Rows)
            {
                CheckBox cbRow = (CheckBox)row.FindControl("cbSelect");

                if(cbRow.Enabled==true)
                {
                    if (cbHeader.Checked == true)
                    {
                        cbRow.Checked = true;
                    }
                    else
                    {
                        cbRow.Checked = false;
                    }
                }              
            }
        }

        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> dicSelbox = new Dictionary<string, string>();
                dicSelbox.Add("Business Unit", ddlBUnit.SelectedItem.Text);
                dicSelbox.Add("Year", ddlYear.SelectedItem.Text);
                dicSelbox.Add("Event Code", ddlEventCode.SelectedItem.Text);

                VDMUtil.ExportGridToExcel(gdvOpenContractor, "Open for Contractor", "Open_for_Contractor", dicSelbox, null);
            }
            catch
            { }
        }

        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        /// <summary>
        /// Every row is written, not just checked ones, so clearing a box and saving also changes
        /// that row's stored status.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            int result = 0;
            bool updateFailed = false;
            int iEventCodeId, iWorkStatus, iCompanyId;
            foreach (GridViewRow row in gdvOpenContractor.Rows)
            {
                if(((CheckBox)row.FindControl("cbSelect")).Checked)
                {
                    iEventCodeId = Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                    iWorkStatus = 4;
                }
                else
                {
                    iEventCodeId = Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                    iWorkStatus = 1;//if row is checked then 4 (open) else 1 (Close)
                }
                
                iCompanyId = Convert.ToInt32(((Label)row.FindControl("lbl_COMPANY_ID")).Text);
                
                try
                {
                    List<System.Data.OleDb.OleDbParameter> lstParam = new List<System.Data.OleDb.OleDbParameter>();
                    lstParam.Add(new System.Data.OleDb.OleDbParameter("V_COMPANY_ID", iCompanyId));
                    lstParam.Add(new System.Data.OleDb.OleDbParameter("V_EVENT_CODE_ID", iEventCodeId));
                    lstParam.Add(new System.Data.OleDb.OleDbParameter("V_WORK_STATUS_ID", iWorkStatus));
                    // The user id is the identity name with its domain prefix stripped,
                    // upper-cased.
                    lstParam.Add(new System.Data.OleDb.OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace(@"PRINORIX\","").ToUpper()));

                    result = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_SPR_UPD_OPEN_CONT_STATUS_S, lstParam);
                }
                catch
                {
                    updateFailed = true;
                }
            }

            // An exception on any row gives the failure alert. Otherwise success is reported only
            // if the last row's call returned 1; any other last result, or no rows at all (result
            // stays 0), shows no message.
            if (updateFailed)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update failed')", true);
            }
            else if (result == 1)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update successful')", true);
            }
            // The event code selection is kept across the rebuild, then the grid is rebound to
            // show the saved statuses.
            ResertEventcode();
            BindGrid();
        }
        

        /// <summary>
        /// Sorting works on the DataSet saved by BindGrid; if it is missing or sorting fails, the
        /// error is swallowed and the grid stays as it is.
        /// </summary>
        protected void gdvOpenContractor_Sorting(object sender, GridViewSortEventArgs e)
        {
            try
            {
                VDMUtil.GridviewSorting(gdvOpenContractor, e.SortExpression, ViewState["dataTable"] as System.Data.DataSet);
            }
            catch { }
        }

        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindGrid();
        }

        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
        }

        /// <summary>
        /// A row whose lbl_LINE_EXISTS text is "1" gets a disabled checkbox; any other value,
        /// including an empty one, leaves the checkbox enabled.
        /// </summary>
        protected void gdvOpenContractor_RowDataBound(object sender, GridViewRowEventArgs e)
        {            
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblLineExists = (Label)e.Row.FindControl("lbl_LINE_EXISTS");
                CheckBox cbSelect = (CheckBox)e.Row.FindControl("cbSelect");
                if (lblLineExists.Text == "1")
                {
                    cbSelect.Enabled = false;

                }                
                else
                {
                    cbSelect.Enabled = true;
                }
            }
        }
    }
}
