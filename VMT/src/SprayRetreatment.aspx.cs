/*
 * Drives a page that lists spray re-treatment inspections and lets a user change the status of the
 * listed rows. On every request the open and close radio buttons set m_InspectionStatus. Each list
 * is filled from a stored procedure that is filtered by that status and by the selections above
 * it, in the order business unit, year, event code, then the grid. The DataBound handlers carry
 * each refill down this chain. The role read on first load is kept in ViewState and decides
 * whether the save button shows. Saving sends one status update per grid row and then rebinds the
 * event codes and the grid.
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
    public partial class SprayRetreatment : System.Web.UI.Page
    {
        #region Variable Declaration
        /// <summary>
        /// Set by InspectionStatus at the start of every load, so the handlers and binders see 10
        /// when the open option is checked and 11 otherwise; it is not kept between requests.
        /// </summary>
        private int m_InspectionStatus = 0;
        //Stored procedures from Setting
        private string m_SP_SPRRT_VDM_INP_SELECT_BU = Settings.Default.SP_SPRRT_VDM_INP_SELECT_BU;
        private string m_SP_SPRRT_VDM_INP_SELECT_YR = Settings.Default.SP_SPRRT_VDM_INP_SELECT_YR;
        private string m_SP_SPRRT_VDM_INP_SEL_EC = Settings.Default.SP_SPRRT_VDM_INP_SEL_EC;
        private string m_SP_SPRRT_VDM_INP_SEL_WA = Settings.Default.SP_SPRRT_VDM_INP_SEL_WA;
        /// <summary>
        /// Run once for each grid row by btnSave_Click; a return value of 2 marks an event whose
        /// spray punches are still unresolved.
        /// </summary>
        private string m_SP_SPRRT_VDM_INP_UPD_STATUS = Settings.Default.SP_SPRRT_VDM_INP_UPD_STATUS;
        /// <summary>
        /// Filled only on first load, so later requests read the copy saved in ViewState instead.
        /// </summary>
        string userRole = string.Empty;
        /// <summary>
        /// Set by btnSave_Click to "Open" or "Close" and sent as the inspection option of each
        /// update.
        /// </summary>
        string inspectOption = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Settings.Default.SP_UR_GET_USER_ACCESS;
        /// <summary>
        /// Passed to the role lookup together with the user name.
        /// </summary>
        string pageName = "Spray Re-treatment Inspection";
        #endregion

        #region Get Environment variable
        /// <summary>
        /// Page_Load runs before any control event, so the status is recomputed from the radio
        /// buttons before a handler uses it; the role lookup and first binding happen only on the
        /// first request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The export button is registered for a full postback, since a file download cannot be
            // returned through a partial UpdatePanel update.
            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);
            scriptManager.RegisterPostBackControl(btnExportExcel);

            InspectionStatus();

            if (!this.Page.IsPostBack)
            {
                #region Page Role
                // In the LOCAL environment the role is looked up by the machine's logged-on user
                // name, elsewhere by the authenticated web identity; both are upper-cased.
                if (Settings.Default.ENVMNT.ToString() == "LOCAL")
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, System.Environment.UserName.ToUpper());
                }
                else
                {
                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, System.Web.HttpContext.Current.User.Identity.Name.ToUpper());
                }
                // Role "0" sends the user to Default.aspx, and Response.Redirect ends the
                // response, so the binds below do not run for that user.
                if (userRole == "0")
                {
                    System.Web.HttpContext.Current.Response.Redirect("Default.aspx");
                }
                //To store page role
                hdn_role.Value = userRole;
                // Kept in ViewState because userRole is empty on postbacks; BindGrid reads this
                // copy to decide on the save button.
                this.ViewState["pageRole"] = userRole;
                #endregion

                // The unit list must be filled and the default unit selected before BindYear runs,
                // because BindYear reads ddlBUnit's selection.
                BindBusinessUnit();
                //To present default selection
                ddlBUnit.SelectedValue = Settings.Default.SELECTED_BUNIT;
                // The year list's DataBound handler carries the chain on to the event codes and
                // then the grid.
                BindYear();
            }
        }
        #endregion

        #region Page Methods
        /// <summary>
        /// Maps the radio buttons to the status code sent to every procedure: 10 when rbt_open is
        /// checked, otherwise 11, which includes the case where neither is checked.
        /// </summary>
        protected void InspectionStatus()
        {
            if (rbt_open.Checked == true)
            {
                m_InspectionStatus = 10;
            }
            else
            {
                m_InspectionStatus = 11;
            }
        }
        /// <summary>
        /// Fills ddlBUnit with the units the procedure returns for the current status; any failure
        /// shows a browser alert instead of throwing.
        /// </summary>
        private void BindBusinessUnit()
        {
            try
            {
                //Business Unit
                int v_InspectionStatus = 0;

                v_InspectionStatus = m_InspectionStatus;

                //Create list if parameter
                List<OleDbParameter> _lstparam = new List<OleDbParameter>();

                //Add value to list of parameter
                _lstparam.Add(new OleDbParameter("V_INSPECTION_STATUS", v_InspectionStatus));

                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRRT_VDM_INP_SELECT_BU, _lstparam, ddlBUnit);
            }
            catch
            {
                System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }

        /// <summary>
        /// Fills ddlYear for the current status and the selected unit. A unit value that is not a
        /// number, such as an empty selection, is sent as 0, and any other failure is swallowed
        /// without a message.
        /// </summary>
        private void BindYear()
        {
            try
            {
                int v_BussinessUnit = 0;
                int v_InspectionStatus = 0;
                v_InspectionStatus = m_InspectionStatus;
                try
                {
                    v_BussinessUnit = Convert.ToInt32(ddlBUnit.SelectedValue);
                }
                catch
                {
                    //Do nothing
                }

                //Create list if parameter
                List<OleDbParameter> _lstparam = new List<OleDbParameter>();

                //Add value to list of parameter
                _lstparam.Add(new OleDbParameter("V_INSPECTION_STATUS", v_InspectionStatus));
                _lstparam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", v_BussinessUnit));

                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRRT_VDM_INP_SELECT_YR, _lstparam, ddlYear);
            }
            catch
            {
                //Do nothing
            }
        }

        /// <summary>
        /// Fills ddlEventCode from the status, unit and year. The unit falls back to 0, but a year
        /// that cannot be converted throws before the bind call, so the exception is swallowed and
        /// the event list keeps its earlier items.
        /// </summary>
        private void BindEventCode()
        {
            try
            {
                int v_BussinessUnit = 0;
                int v_Year = 0;
                int v_InspectionStatus = m_InspectionStatus;
                try
                {
                    v_BussinessUnit = Convert.ToInt32(ddlBUnit.SelectedValue);
                }
                catch
                {
                    //Do nothing
                }
                v_Year = Convert.ToInt32(ddlYear.SelectedValue);

                //Create list if parameter
                List<OleDbParameter> _lstparam = new List<OleDbParameter>();

                //Add value to list of parameter
                _lstparam.Add(new OleDbParameter("V_INSPECTION_STATUS", v_InspectionStatus));
                _lstparam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", v_BussinessUnit));
                _lstparam.Add(new OleDbParameter("V_YEAR", v_Year));

                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRRT_VDM_INP_SEL_EC, _lstparam, ddlEventCode);

            }
            catch
            {
                //Do nothing
            }
        }
        /// <summary>
        /// Rebinds the event codes but keeps the user's choice: if event 42 was selected and the
        /// new list still holds 42, it is selected again, otherwise the list's own default stays.
        /// </summary>
        protected void ResertEventcode()
        {
            int selectedvalue = 0;
            // Read before BindEventCode, because the rebind replaces both the items and the
            // selection.
            selectedvalue = Convert.ToInt32(ddlEventCode.SelectedValue);
            BindEventCode();
            //To keep the selection while the list still holds it
            ListItem item = ddlEventCode.Items.FindByValue(selectedvalue.ToString());
            if (item != null)
            {
                ddlEventCode.SelectedValue = selectedvalue.ToString();
            }
        }
        /// <summary>
        /// Loads the rows for status, unit, year and event code into gdvOpenContractor and keeps
        /// the DataSet in ViewState. It then sets the save and export buttons from the row count
        /// and the stored role. Any failure empties the grid, clears the ViewState copy, hides
        /// export and shows an alert.
        /// </summary>
        private void BindGrid()
        {
            try
            {
                int v_BussinessUnit = 0;
                int v_Year = 0;
                int v_EventCode = 0;
                int v_InspectStatus = 0;


                v_InspectStatus = m_InspectionStatus;
                try
                {
                    v_BussinessUnit = Convert.ToInt32(ddlBUnit.SelectedValue);
                }
                catch
                {
                    //Do nothing
                }
                // Year and event code have no fallback: a value that is not a number, such as the
                // empty value of an empty list, drops into the catch below.
                v_Year = Convert.ToInt32(ddlYear.SelectedValue);
                v_EventCode = Convert.ToInt32(ddlEventCode.SelectedValue);

                //Create list if parameter
                List<OleDbParameter> _lstparam = new List<OleDbParameter>();

                //Add value to list of parameter
                _lstparam.Add(new OleDbParameter("V_INSPECTION_STATUS", v_InspectStatus));
                _lstparam.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", v_BussinessUnit));
                _lstparam.Add(new OleDbParameter("V_YEAR", v_Year));
                _lstparam.Add(new OleDbParameter("V_EVENT_CODE_ID", v_EventCode));

                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_SPRRT_VDM_INP_SEL_WA, _lstparam, gdvOpenContractor);

                //to assign gridview into viewstate
                this.ViewState["dataTable"] = gdvOpenContractor.DataSource as DataSet;

                //to sort grid
                DataSet ds = gdvOpenContractor.DataSource as DataSet;
                DataView dv = new DataView();
                dv.Table = ds.Tables[0];
                dv.Sort = "inspection_due_date DESC";

                // Make it so no row is selected
                gdvOpenContractor.SelectedIndex = -1;


                // Both buttons first follow the row count; the role checks below then change only
                // the save button.
                if (gdvOpenContractor.Rows.Count > 0)
                {
                    btnSave.Visible = true;
                    btnExportExcel.Visible = true;
                }
                else
                {
                    btnSave.Visible = false;
                    btnExportExcel.Visible = false;
                }

                //To check authority
                string pageRole = this.ViewState["pageRole"] as string ?? string.Empty;
                // When rows exist, roles "2" and "3" show save and role "1" hides it. With no rows
                // the first three branches are skipped, so save stays hidden from above. Role "0"
                // redirects whether or not there are rows, and an empty or any other role changes
                // nothing.
                if (gdvOpenContractor.Rows.Count > 0 && pageRole == "2")
                {
                    btnSave.Visible = true;
                }
                else if (gdvOpenContractor.Rows.Count > 0 && pageRole == "3")
                {
                    btnSave.Visible = true;
                }
                else if (gdvOpenContractor.Rows.Count > 0 && pageRole == "1")
                {
                    btnSave.Visible = false;
                }
                else if (pageRole == "0")
                {
                    Response.Redirect("Default.aspx");
                }
                // Relabels the status column header: control 3 of header cell 2 must be a Label,
                // or the cast throws into the catch below. Status 10 gives the open text and any
                // other status the close text.
                if (gdvOpenContractor.Rows.Count > 0)
                {
                    if(v_InspectStatus == 10)
                    {
                        ((Label)gdvOpenContractor.HeaderRow.Cells[2].Controls[3]).Text = "RE-TREAT INSP OPEN";
                    }
                    else
                    {
                        ((Label)gdvOpenContractor.HeaderRow.Cells[2].Controls[3]).Text = "RE-TREAT INSP CLOSE";
                    }
                }
            }
            catch
            {
                // Binding null empties the grid, so rows from an earlier selection are not left on
                // screen after a failed load.
                gdvOpenContractor.DataSource = null;
                gdvOpenContractor.DataBind();
                this.ViewState["dataTable"] = null;
                btnExportExcel.Visible = false;
                System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Data could not be loaded')", true);
            }
        }
        #endregion

        #region event methods
        /// <summary>
        /// Switching to open recomputes the status and rebinds the unit and year lists for it; both
        /// buttons stay hidden until a grid with rows is bound again.
        /// </summary>
        protected void rbt_open_CheckedChanged(object sender, EventArgs e)
        {
            InspectionStatus();
            BindBusinessUnit();
            BindYear();
            btnSave.Visible = false;
            btnExportExcel.Visible = false;
        }

        /// <summary>
        /// Same refresh as rbt_open_CheckedChanged, for the close option.
        /// </summary>
        protected void rbt_close_CheckedChanged(object sender, EventArgs e)
        {
            InspectionStatus();
            BindBusinessUnit();
            BindYear();

            btnSave.Visible = false;
            btnExportExcel.Visible = false;
        }

        /// <summary>
        /// A new unit refills only the year list; the event codes and grid follow through the year
        /// list's DataBound handler.
        /// </summary>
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
        /// Every refill of the year list carries on down to the event code list.
        /// </summary>
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
        }
        /// <summary>
        /// Save is hidden for the "-1" entry and shown for any other entry while open is checked,
        /// before BindGrid sets both buttons again from the rows and the role.
        /// </summary>
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlEventCode.SelectedValue == "-1")
            {
                btnSave.Visible = false;
            }
            if (ddlEventCode.SelectedValue != "-1" && rbt_open.Checked == true)
            {
                btnSave.Visible = true;
            }
            BindGrid();
        }
        /// <summary>
        /// Every refill of the event codes reloads the grid, so the grid always matches the shown
        /// selection.
        /// </summary>
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindGrid();
        }

        /// <summary>
        /// Copies the header check box state to every enabled row check box; disabled rows are left
        /// as they are.
        /// </summary>
        protected void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cball = (CheckBox)gdvOpenContractor.HeaderRow.FindControl("cbSelectAll");
            foreach (GridViewRow row in gdvOpenContractor.Rows)
            {
                CheckBox cb = (CheckBox)row.FindControl("cbSelect");
                if (cb.Enabled == true)
                {
                    if (cball.Checked == true)
                    {
                        cb.Checked = true;
                    }
                    else
                    {
                        cb.Checked = false;
                    }
                }
            }
        }

        #endregion

        #region Save Event
        /// <summary>
        /// Sends every grid row, checked or not, to the update procedure, with a work status
        /// derived from m_InspectionStatus. In open mode (10) a checked row gets 11 and an
        /// unchecked row gets 10; in close mode (11) a checked row gets 12 and an unchecked row
        /// gets 11. One alert then sums up all rows, and the event codes and grid are rebound.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            // The option text follows the same radio button as m_InspectionStatus, so the two
            // always agree.
            if(rbt_open.Checked == true)
            {
                inspectOption = "Open";
            }
            else
            {
                inspectOption = "Close";
            }

            string strRetunForSelWA = string.Empty;

            int v_BussinessUnit = 0;
            int v_RetVal = 0;
            int v_EventCode = 0;
            int v_WorkStatus = 0;
            int v_CompanyId = 0;
            bool v_Failed = false;
            string v_EventCodeText = string.Empty;

            // Converted with no fallback, so a unit value that is not a number throws out of the
            // handler before any update is sent.
            v_BussinessUnit = Convert.ToInt32(ddlBUnit.SelectedValue);

            foreach (GridViewRow gvr in gdvOpenContractor.Rows)
            {
                if (((CheckBox)gvr.FindControl("cbSelect")).Checked == true)
                {
                    v_EventCode = Convert.ToInt32(((Label)gvr.FindControl("lbl_EVENT_CODE_ID")).Text);
                    v_EventCodeText = ((Label)gvr.FindControl("lbl_EVENT_CODE")).Text;
                    if (m_InspectionStatus == 10)
                    {
                        v_WorkStatus = 11;
                    }
                    else
                    {
                        v_WorkStatus = 12;
                    }
                }
                else
                {
                    v_EventCode = Convert.ToInt32(((Label)gvr.FindControl("lbl_EVENT_CODE_ID")).Text);
                    v_EventCodeText = ((Label)gvr.FindControl("lbl_EVENT_CODE")).Text;
                    if (m_InspectionStatus == 10)
                    {
                        v_WorkStatus = 10;
                    }
                    else
                    {
                        v_WorkStatus = 11;
                    }
                }
                // Read outside the try, so a company label that is not a number throws out of the
                // handler and stops the remaining rows.
                v_CompanyId =Convert.ToInt32(((Label)gvr.FindControl("lbl_COMPANY_ID")).Text);
                try
                {
                    //Create list if parameter
                    List<OleDbParameter> param = new List<OleDbParameter>();
                    //Add value to list of parameter
                    param.Add(new OleDbParameter("V_INSPECTION_OPT", inspectOption));
                    param.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", v_BussinessUnit));
                    param.Add(new OleDbParameter("V_EVENT_CODE_ID", v_EventCode));
                    param.Add(new OleDbParameter("V_COMPANY_ID", v_CompanyId));
                    param.Add(new OleDbParameter("V_WORK_STATUS_ID", v_WorkStatus));
                    // The user id sent is the web identity name, with a fixed domain prefix
                    // removed and the rest upper-cased.
                    param.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                    v_RetVal = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_SPRRT_VDM_INP_UPD_STATUS, param);
                    // A return of 2 adds the row's event code text with a leading comma; for
                    // example, rows for events A and B build ",A,B".
                    if (v_RetVal == 2)
                    {
                        strRetunForSelWA = strRetunForSelWA + "," + v_EventCodeText;
                    }
                }
                catch
                {
                    //A failed row fails the save
                    v_Failed = true;
                }
            }

            // A failed row takes precedence, so the failure alert shows even when other rows
            // returned 2 or succeeded.
            if (v_Failed)
            {
                System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update failed')", true);
            }
            else if (strRetunForSelWA != "")
            {
                // Drops the leading comma, so ",A,B" becomes "A,B" for the message.
                strRetunForSelWA = strRetunForSelWA.Substring(1, strRetunForSelWA.Length - 1);
                System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Spray punches not yet resolved for Event " + strRetunForSelWA + ". Please close them before closing inspection.')", true);
            }
            else
            {
                System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update successful')", true);
            }
            // The event codes are rebound with the selection kept, then the grid reloads to show
            // the saved statuses.
            ResertEventcode();
            BindGrid();
        }
        #endregion
        #region Download excel on click
        /// <summary>
        /// Exports the grid with a header of the unit, year and event code texts; a list with no
        /// selected item, or any failure of the export, ends in the alert.
        /// </summary>
        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                //to export gridview to excel
                Dictionary<string, string> dicProjectInfo = new Dictionary<string, string>();
                dicProjectInfo.Add("Business Unit", ddlBUnit.SelectedItem.Text);
                dicProjectInfo.Add("Year", ddlYear.SelectedItem.Text);
                dicProjectInfo.Add("Event Code", ddlEventCode.SelectedItem.Text);

                VDMUtil.ExportGridToExcel(gdvOpenContractor, "Open/Close for Inspection", "InspectionOPenClose", dicProjectInfo, null);
            }
            catch
            {
                System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Export failed')", true);
            }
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
    }
}
