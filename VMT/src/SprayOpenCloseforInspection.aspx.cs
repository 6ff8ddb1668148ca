/*
 * Lets a user move spray events between inspection-open and inspection-closed states, narrowed by
 * business unit, year and event code, and saves a new work status for every listed row. Each
 * request first sets m_InspectionStatus from the radio buttons: 4 for open, 6 for close. Every
 * dropdown and grid query passes that value, so only items in the chosen state are listed. Years
 * depend on the business unit, event codes on unit and year, and the grid on all three. The role
 * fetched on first load is kept in ViewState and decides whether Save is shown.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataAccess;

namespace VMT
{
    public partial class SprayOpenCloseforInspection : System.Web.UI.Page
    {
        #region Global variable

        /// <summary>
        /// The page object is new on every request, so this is 0 until InspectionStatus() runs;
        /// binding before that call would query with status 0 instead of 4 or 6.
        /// </summary>
        int m_InspectionStatus = 0;
        /// <summary>
        /// Stored procedure names are read from application settings; each one feeds the dropdown,
        /// grid or update that uses it below.
        /// </summary>
        string m_SP_SPRPI_VDM_INP_SELECT_BU_S = VMT.Properties.Settings.Default.SP_SPRPI_VDM_INP_SELECT_BU;
        string m_SPRPI_VDM_INP_SELECT_YR_S = VMT.Properties.Settings.Default.SP_SPRPI_VDM_INP_SELECT_YR;
        string m_SP_SPRPI_VDM_INP_SEL_EC_S = VMT.Properties.Settings.Default.SP_SPRPI_VDM_INP_SEL_EC;
        string m_SP_SPRPI_VDM_INP_SEL_WA_S = VMT.Properties.Settings.Default.SP_SPRPI_VDM_INP_SEL_WA;
        string m_SP_SPRPI_VDM_INP_UPD_STATUS_S = VMT.Properties.Settings.Default.SP_SPRPI_VDM_INP_UPD_STATUS;
        /// <summary>
        /// Set only on the first load; later postbacks read the role back through GetUserRole from
        /// ViewState.
        /// </summary>
        string userRole = string.Empty;
        /// <summary>
        /// Holds Open or Close for the update procedure and lives only for the current request.
        /// </summary>
        string inspectOption = string.Empty;
        string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        string pageName = "Spray Project/Event Inspection";

        #endregion

        
        protected void Page_Load(object sender, EventArgs e)
        {
            // The export writes a file straight to the response, which a partial postback cannot
            // carry, so the export button is forced to do a full postback.
            ScriptManager ScriptMan = ScriptManager.GetCurrent(this.Page);
            ScriptMan.RegisterPostBackControl(this.btnExportExcel);

            // Runs on postbacks too, so event handlers that fire after Page_Load see the status
            // that matches the radio state restored from the postback.
            InspectionStatus();
            if (!Page.IsPostBack)
            {
                // In the LOCAL environment the role is looked up by the machine's logged-on
                // account, otherwise by the authenticated web identity; both are upper-cased.
                if (VMT.Properties.Settings.Default.ENVMNT.ToString() == "LOCAL")
                { userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, Environment.UserName.ToUpper()); }
                else
                { userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper()); }

                // A role of 0 means no access, and the user is redirected to Default.aspx.
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                // The role is stored in ViewState for later postbacks and copied to hdn_role so
                // the rendered page carries it as well.
                ViewState["userRole"] = userRole;
                hdn_role.Value = userRole;
                BindBusinessUnit();
                // The configured default business unit is selected after the list is bound, and
                // only then are years bound, so they are filtered by that unit.
                ddlBUnit.SelectedValue = VMT.Properties.Settings.Default.SELECTED_BUNIT;
                BindYear();
            }
        }

        /// <summary>
        /// Anything other than rbt_open being checked, including neither button being checked,
        /// counts as close.
        /// </summary>
        protected void InspectionStatus()
        {
            //if rbt_open.Checked m_InspectionStatus =4 else m_InspectionStatus=6
            if (rbt_open.Checked)
            {
                m_InspectionStatus = 4;//Open event
            }
            else
            {
                m_InspectionStatus = 6;//Close event                               
            }
        }

        #region "Method"

        /// <summary>
        /// Lists only business units that have items in the current inspection state; any failure
        /// is swallowed and leaves ddlBUnit unchanged.
        /// </summary>
        private void BindBusinessUnit()
        {
            try
            {
                int InspectionStatus = 0;
                InspectionStatus = m_InspectionStatus;

                List<System.Data.OleDb.OleDbParameter> lstParam = new List<System.Data.OleDb.OleDbParameter>();
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_INSPECTION_STATUS", InspectionStatus));

                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRPI_VDM_INP_SELECT_BU_S, lstParam, ddlBUnit);
            }

            catch
            {
            }
        }
        private void BindYear()
        {
            try
            {
                int BusinessUnitId = 0;
                int InspectionStatus = 0;

                InspectionStatus = m_InspectionStatus;
                // If the business unit value is not a number, for example when the list is empty,
                // BusinessUnitId stays 0 and years are still queried with 0.
                try
                {
                    BusinessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
                }
                catch
                {
                }
                List<System.Data.OleDb.OleDbParameter> lstParam = new List<System.Data.OleDb.OleDbParameter>();
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_INSPECTION_STATUS", InspectionStatus));
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_BUSINESS_UNIT_ID", BusinessUnitId));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SPRPI_VDM_INP_SELECT_YR_S, lstParam, ddlYear);
            }

            catch
            {
            }
        }
        private void BindEventCode()
        {
            try
            {
                int BusinessUnitId = 0;
                int Year = 0;
                int InspectionStatus = 0;

                //if rbt_open.Checked m_InspectionStatus =4 else m_InspectionStatus=6

                InspectionStatus = m_InspectionStatus;

                try
                {
                    BusinessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
                }
                catch
                {
                }
                // Unlike the business unit, the year is not guarded, so a non-numeric year jumps
                // to the outer catch and ddlEventCode is not rebound.
                Year = Convert.ToInt32(ddlYear.SelectedValue);

                List<System.Data.OleDb.OleDbParameter> lstParam = new List<System.Data.OleDb.OleDbParameter>();
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_INSPECTION_STATUS", InspectionStatus));
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_BUSINESS_UNIT_ID", BusinessUnitId));
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_YEAR", Year));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRPI_VDM_INP_SEL_EC_S, lstParam, ddlEventCode);
            }

            catch
            {
            }
        }

        /// <summary>
        /// A missing ViewState entry yields an empty string, which matches none of the role checks
        /// in BindGrid.
        /// </summary>
        private string GetUserRole()
        {
            return ViewState["userRole"] as string ?? string.Empty;
        }

        /// <summary>
        /// The current code is saved and the list is rebuilt for the current unit and year. The old
        /// code is selected again only if it is still listed; otherwise the list keeps whatever
        /// selection binding left.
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
        /// Queries rows by status, business unit, year and event code, then sets the Export and
        /// Save buttons and the header caption from the result.
        /// </summary>
        private void BindGrid()
        {
            try
            {
                int BusinessUnitId = 0;
                int Year = 0;
                int EventCode = 0;
                int InspectionStatus = 0;

                InspectionStatus = m_InspectionStatus;
                try
                {
                    BusinessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
                }
                catch
                {
                }
                Year = Convert.ToInt32(ddlYear.SelectedValue);
                EventCode = Convert.ToInt32(ddlEventCode.SelectedValue);

                List<System.Data.OleDb.OleDbParameter> lstParam = new List<System.Data.OleDb.OleDbParameter>();
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_INSPECTION_STATUS", InspectionStatus));
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_BUSINESS_UNIT_ID", BusinessUnitId));
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_YEAR", Year));
                lstParam.Add(new System.Data.OleDb.OleDbParameter("V_EVENT_CODE_ID", EventCode));

                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SPRPI_VDM_INP_SEL_WA_S, lstParam, gdvOpenContractor);

                // The bound DataSet is put into ViewState so it is carried into later postbacks of
                // the page.
                ViewState["dataTable"] = gdvOpenContractor.DataSource as System.Data.DataSet;

                //sort dataview 

                System.Data.DataSet dsSort = gdvOpenContractor.DataSource as System.Data.DataSet;
                System.Data.DataView dv = new System.Data.DataView();
                dv.Table = dsSort.Tables[0];
                dv.Sort = "inspection_due_date DESC";

                // Clears any row selection left over from the previous data.
                gdvOpenContractor.SelectedIndex = -1;
                if (gdvOpenContractor.Rows.Count > 0)
                {
                    btnExportExcel.Visible = true;
                }
                else
                {
                    btnExportExcel.Visible = false;
                }
                // With rows, roles 2 and 3 see Save and role 1 does not. With no rows and any role
                // other than 0, Save keeps the visibility it already had.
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

                // The third header cell's fourth control is cast to a Label and captioned for the
                // mode. If the header row or that control is missing, the failure lands in the
                // empty catch and the caption stays unchanged.
                if(InspectionStatus==4)
                {
                    ((Label)(this.gdvOpenContractor.HeaderRow.Cells[2].Controls[3])).Text = "INSPECTION OPEN";
                }
                else
                {
                    ((Label)(this.gdvOpenContractor.HeaderRow.Cells[2].Controls[3])).Text = "INSPECTION CLOSE";
                }
            }
            catch
            {
            }
        }
        #endregion
        /// <summary>
        /// Switching mode recomputes the status first and then rebinds business units and years
        /// under it. Both buttons stay hidden until a grid with rows is bound again.
        /// </summary>
        protected void rbt_open_CheckedChanged(object sender, EventArgs e)
        {
            InspectionStatus();
            BindBusinessUnit();
            BindYear();
            btnSave.Visible = false;
            btnExportExcel.Visible = false;
        }
        protected void rbt_close_CheckedChanged(object sender, EventArgs e)
        {
            inspectOption = "Close";
            InspectionStatus();
            BindBusinessUnit();
            BindYear();
            btnSave.Visible = false;
            btnExportExcel.Visible = false;
        }
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindYear();
        }

        protected void ddlBUnit_DataBound(object sender, EventArgs e)
        {
        }

        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEventCode();
        }
        /// <summary>
        /// Rebinding years raises this handler, which rebinds event codes. That binding raises
        /// ddlEventCode_DataBound, which rebinds the grid, so one BindYear call refreshes
        /// everything below it.
        /// </summary>
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
        }

        /// <summary>
        /// The first two checks treat -1 and 0 as placeholder entries and show Save only in open
        /// mode. The third check reads the grid before it is rebound, so it counts the previous
        /// event code's rows. BindGrid then applies the role rules, which can override this when
        /// the new grid has rows.
        /// </summary>
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlEventCode.SelectedValue == "-1" || ddlEventCode.SelectedValue == "0")
            {
                btnSave.Visible = false;
            }
            if (ddlEventCode.SelectedValue != "-1" && ddlEventCode.SelectedValue != "0" && rbt_open.Checked)
            {
                btnSave.Visible = true;
            }

            if (ddlEventCode.SelectedValue != "-1" && ddlEventCode.SelectedValue != "0" && rbt_open.Checked && gdvOpenContractor.Rows.Count == 0)
            {
                btnSave.Visible = false;
            }
            BindGrid();
        }
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindGrid();
        }

        protected void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the header checkbox state to every enabled row checkbox; disabled rows keep
            // their own state.
            CheckBox cbHeader = (CheckBox)gdvOpenContractor.HeaderRow.FindControl("cbSelectAll");

            foreach (GridViewRow row in gdvOpenContractor.Rows)
            {
                CheckBox cbRow = (CheckBox)row.FindControl("cbSelect");

                if (cbRow.Enabled == true)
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

        /// <summary>
        /// Writes a status for every grid row, checked or not, and collects the event codes of rows
        /// whose update returned 2 or threw.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            if (rbt_open.Checked)
            {
                inspectOption = "Open";
            }
            else
            {
                inspectOption = "Close";
            }
            string strLegend = string.Empty;
            int BusinessUnitId = 0;
            int result = 0;
            int iEventCodeId, iWorkStatus, iCompanyId;

            string strDueDate = string.Empty;

            BusinessUnitId = Convert.ToInt32(ddlBUnit.SelectedValue);
            string strEventCode;
            foreach (GridViewRow row in gdvOpenContractor.Rows)
            {
                // Checked rows get 6 in open mode and 8 in close mode; unchecked rows get 4 and 6.
                // For example, an unchecked row in close mode is written as 6.
                if(((CheckBox)row.FindControl("cbSelect")).Checked)
                {
                    iEventCodeId = Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                    strEventCode = ((Label)row.FindControl("lbl_EVENT_CODE")).Text;
                    if (m_InspectionStatus == 4)
                    {
                        iWorkStatus = 6;
                    }
                    else
                    {
                        iWorkStatus = 8;
                    }
                }
                else
                {
                    iEventCodeId = Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                    strEventCode = ((Label)row.FindControl("lbl_EVENT_CODE")).Text;
                    if (m_InspectionStatus == 4)
                    {
                        iWorkStatus = 4;//if row is checked then 6 (open) else 4 (Close)
                    }
                    else
                    {
                        iWorkStatus = 6;
                    }
                }
                
                iCompanyId = Convert.ToInt32(((Label)row.FindControl("lbl_COMPANY_ID")).Text);

                try
                {
                    List<System.Data.OleDb.OleDbParameter> lstParam = new List<System.Data.OleDb.OleDbParameter>();
                    lstParam.Add(new System.Data.OleDb.OleDbParameter("V_INSPECTION_OPT", inspectOption));
                    lstParam.Add(new System.Data.OleDb.OleDbParameter("V_BUSINESS_UNIT_ID", BusinessUnitId));
                    lstParam.Add(new System.Data.OleDb.OleDbParameter("V_EVENT_CODE_ID", iEventCodeId));
                    lstParam.Add(new System.Data.OleDb.OleDbParameter("V_WORK_STATUS_ID", iWorkStatus));
                    // The user id is the identity name with its domain prefix removed,
                    // upper-cased.
                    lstParam.Add(new System.Data.OleDb.OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace(@"PRINORIX\", "").ToUpper()));
                    lstParam.Add(new System.Data.OleDb.OleDbParameter("V_DUE_DATE", strDueDate));

                    result = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_SPRPI_VDM_INP_UPD_STATUS_S, lstParam);
                    // A result of 2 is treated as a failed update for that row's event code, the
                    // same as an exception.
                    if(result==2)
                    {
                        strLegend = strLegend + "," + strEventCode;

                    }
                }
                catch
                {
                    strLegend = strLegend + "," + strEventCode;
                }
            }

            if (strLegend != "")
            {
                // Each entry was added with a leading comma, so dropping the first character turns
                // ",A,B" into "A,B" for the alert.
                strLegend = strLegend.Substring(1, strLegend.Length - 1);
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('The following event code could not be updated:" + strLegend + "')", true);

            }
            else
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update successful')", true);
            }

            // The event code list is rebuilt with its selection kept, then the grid is rebound so
            // it shows the statuses just written.
            ResertEventcode();
            BindGrid();

        }

        /// <summary>
        /// The selected business unit, year and event code texts go to the export as labelled
        /// values. Any error, such as a list with no selected item, is swallowed and nothing is
        /// exported.
        /// </summary>
        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> dicSelbox = new Dictionary<string, string>();
                dicSelbox.Add("Business Unit", ddlBUnit.SelectedItem.Text);
                dicSelbox.Add("Year", ddlYear.SelectedItem.Text);
                dicSelbox.Add("Event Code", ddlEventCode.SelectedItem.Text);

                VDMUtil.ExportGridToExcel(gdvOpenContractor, "Open/Close for Inspection", "InspectionOPenClose", dicSelbox, null);
            }
            catch
            { }
        }

        /// <summary>
        /// Left empty so that rendering the grid for export skips the usual check that server
        /// controls sit inside a form with runat=server.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
