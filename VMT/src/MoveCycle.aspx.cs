/*
 * Serves the trim cycle management page: it reads a chosen work area's trim schedule and writes
 * back a new system assigned year, trim year target and cycle. The user narrows the choice through
 * a cascade of lists, from business unit to year to event code to work area, and each level is
 * rebound from a stored procedure filtered by the levels above it. Picking a work area, or binding
 * the work area list while an event code is selected, loads two result sets: one fills the
 * editable fields and the other fills the read-only Spray labels. The user's role is fetched once
 * and kept in ViewState. That role, together with the event code choice, decides whether the
 * update button is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using DataAccess;
//Implement TRIM Cycle Management
namespace VMT
{
    public partial class MoveCycle : System.Web.UI.Page
    {
        /// <summary>
        /// class variable declaration
        /// SP_VDM_CHECK_RATE_MOVE_CYCLE
        /// SP_VDM_SELECT_YR_MOVE_CYCLE
        /// SP_VDM_SELECT_YEAR_MOVE_CYCLE
        /// SP_VDM_SELECT_BU_MOVE_CYCLE
        /// SP_VDM_SELECT_EV_MOVE_CYCLE
        /// SP_VDM_SELECT_WA_MOVE_CYCLE
        /// SP_VDM_SELECT_CHANGE_REASON
        /// SP_VDM_SELECT_WAYR_MOVE_CYCLE
        /// SP_VDM_UPDATE_WA_MOVE_CYCLE
        /// SP_VDM_SELECT_WAYR
        /// User Access
        /// pageName
        /// </summary>
        #region class variable declaration
        private string m_SP_VDM_CHECK_RATE_MOVE_CYCLE = Properties.Settings.Default.SP_VDM_CHECK_RATE_MOVE_CYCLE;
        /// <summary>
        /// Stored procedure names come from application settings, so each field holds a procedure
        /// name and never a query.
        /// </summary>
        private string m_SP_VDM_SELECT_YR_MOVE_CYCLE = Properties.Settings.Default.SP_VDM_SELECT_YR_MOVE_CYCLE;
        private string m_SP_VDM_SELECT_YEAR_MOVE_CYCLE = Properties.Settings.Default.SP_VDM_SELECT_YEAR_MOVE_CYCLE;
        private string m_SP_VDM_SELECT_BU_MOVE_CYCLE = Properties.Settings.Default.SP_VDM_SELECT_BU_MOVE_CYCLE;
        private string m_SP_VDM_SELECT_EV_MOVE_CYCLE = Properties.Settings.Default.SP_VDM_SELECT_EV_MOVE_CYCLE;
        private string m_SP_VDM_SELECT_WA_MOVE_CYCLE = Properties.Settings.Default.SP_VDM_SELECT_WA_MOVE_CYCLE;
        private string m_SP_VDM_SELECT_CHANGE_REASON = Properties.Settings.Default.SP_VDM_SELECT_CHANGE_REASON;
        private string m_SP_VDM_SELECT_WAYR_MOVE_CYCLE = Properties.Settings.Default.SP_VDM_SELECT_WAYR_MOVE_CYCLE;
        private string m_SP_VDM_UPDATE_WA_MOVE_CYCLE = Properties.Settings.Default.SP_VDM_UPDATE_WA_MOVE_CYCLE;
        private string m_SP_VDM_SELECT_WAYR = Properties.Settings.Default.SP_VDM_SELECT_WAYR;
        /// <summary>
        /// Filled only on the first request, because page fields are rebuilt on every postback;
        /// later requests read the role back from ViewState.
        /// </summary>
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        /// <summary>
        /// Passed to the access lookup so that the role returned applies to this page only.
        /// </summary>
        private string pageName = "Trim Cycle Management";//Name of the page as in Database

        #endregion
        //Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            // Everything below runs only on the first request; on postbacks the lists keep their
            // bound items through view state.
            if (!Page.IsPostBack)
            {
                // The user name is upper-cased before the lookup, so the access check ignores
                // letter case in the login.
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                // Copies the role into a hidden field so the browser side can read it as well as
                // the server.
                hdn_role.Value = userRole; //hidden field for role type
                ViewState["userRole"] = userRole;
                btnUpdate.Visible = false; //To hide button at the time of loading
                
                //loading other data.
                BindCycle();
                // The change reason list does not depend on other lists, so it can be bound before
                // the business unit exists.
                BindChangeReson();
                BindBusinessUnit();
                // The default unit is selected after binding, and the year, event and work area
                // lists are bound again so they are filtered by that unit.
                ddlBUnit.SelectedValue = Properties.Settings.Default.SELECTED_BUNIT;                
                BindYr();
                BindEventCode();
                BindWorkArea();                
                
                //loading year drop downs
                BindYear(ddlSysAssnYear);                
                // Both year lists use the same procedure, so their item values match the year
                // columns loaded later.
                BindYear(ddlCycleYear);
                // Starts the work area id list as empty so later code can read it as a string
                // without a null check.
                ViewState["waIds"] = "";
            }
            // Runs on every request, but Page_Load runs before control events, so handlers that
            // change the event code call it again to bring the button up to date.
            CheckSubmitButton();
        }
        //Method: CheckSubmitButton
        private void CheckSubmitButton()
        {
            // Index 0 is the header entry, so no event code is chosen; the loaded schedule fields
            // are cleared to match.
            if (ddlEventCode.SelectedIndex == 0)
            {
                btnUpdate.Visible = false;
                ClearMoveCycleData();
            }
            else
                btnUpdate.Visible = false;

            // Convert.ToString turns a missing ViewState entry into an empty string, which matches
            // no role below and leaves the button hidden.
            string role = Convert.ToString(ViewState["userRole"]);
            // Roles "2" and "3" get the button only once an event code is chosen.
            if (role == "2" && ddlEventCode.SelectedIndex != 0)
            {
                btnUpdate.Visible = true;
            }
            else if (role == "3"  && ddlEventCode.SelectedIndex != 0)
            {
                btnUpdate.Visible = true;
            }
            else if (role == "1")
            {
                btnUpdate.Visible = false;
            }
            else if (role == "0")
            {
                // Role "0" is sent to Default.aspx instead of seeing the page.
                Response.Redirect("Default.aspx");
            }
        }
        //Method:refreshcontrol
        private void refreshcontrol()
        {
            // Rebinds every list below the business unit, which stays as the user chose it.
            BindChangeReson();
            BindYr();
            BindEventCode();
            BindWorkArea();
        }
        //Event: WorkArea Selected Index
        protected void ddlWorkArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<OleDbParameter> sqlParamList = new List<OleDbParameter>();
            try
            {
                // The header entry at index 0 runs no lookup and leaves the shown data as it was.
                if (ddlWorkArea.SelectedIndex != 0)
                {
                    sqlParamList.Add(new OleDbParameter("V_WORKAREA_ID", int.Parse(ddlWorkArea.SelectedItem.Value)));
                    // The value returned by the check procedure is kept as text in a hidden field;
                    // the schedule is then loaded for the new work area.
                    hdnRetainWkID.Value = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_CHECK_RATE_MOVE_CYCLE, sqlParamList).ToString();
                    GetMoveCycleData();
                }                
            }
            catch { }
        }
        //Method: BindYear
        private void BindYear(DropDownList ddlYr)
        {
            try
            {
                // Any error while binding is swallowed, so the list keeps its earlier items.
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VDM_SELECT_YR_MOVE_CYCLE, ddlYr);
            }
            catch { }
        }
        //Method: BindYr
        private void BindYr()
        {
            try
            {
                List<OleDbParameter> sqlParamList = new List<OleDbParameter>();
                // int.Parse throws when no business unit is selected, and the catch then leaves
                // the year list as it was.
                sqlParamList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", int.Parse(ddlBUnit.SelectedValue)));

                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_VDM_SELECT_YEAR_MOVE_CYCLE, sqlParamList, ddlYear);
            }
            catch { }
        }
        //Method:BindCycle
        private void BindCycle()
        {
            // Adds the cycle lengths 1 to 9 with text and value equal, so SelectedValue parses
            // straight to the number of years.
            ddlCycle.Items.AddRange((from c in Enumerable.Range(1, 9) select new ListItem(c.ToString())).ToArray());
            // "-All-" at index 0 is the no-cycle choice that the checks on SelectedIndex look for.
            ddlCycle.Items.Insert(0, "-All-");
        }
        //Method: BindBusiness Unit
        private void BindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VDM_SELECT_BU_MOVE_CYCLE, ddlBUnit);
            }
            catch { }
        }
        //Method: BindEvent
        private void BindEventCode() {
            try
            {
                List<OleDbParameter> sqlParamList = new List<OleDbParameter>();
                sqlParamList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", int.Parse(ddlBUnit.SelectedValue)));
                // Both the business unit and the year must parse, otherwise nothing is rebound.
                sqlParamList.Add(new OleDbParameter("V_YEAR", int.Parse(ddlYear.SelectedValue)));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_VDM_SELECT_EV_MOVE_CYCLE, sqlParamList, ddlEventCode);
                // More than one item means at least one real event code exists; otherwise both the
                // event code and work area lists are locked.
                if (ddlEventCode.Items.Count > 1)
                { 
                    ddlEventCode.Enabled = true;
                    ddlWorkArea.Enabled = true;
                }
                else
                { 
                    ddlEventCode.Enabled = false;
                    ddlWorkArea.Enabled = false;
                }
            }
            catch { }
        }
        //Method:BindWorkArea
        private void BindWorkArea()
        {
            try
            {
                List<OleDbParameter> sqlParamList = new List<OleDbParameter>();
                sqlParamList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", int.Parse(ddlBUnit.SelectedValue)));
                sqlParamList.Add(new OleDbParameter("V_YEAR", int.Parse(ddlYear.SelectedValue)));
                // Filters by all three parent lists; a parse failure on any of them skips the
                // rebind.
                sqlParamList.Add(new OleDbParameter("V_EVENT_CODE_ID", int.Parse(ddlEventCode.SelectedValue)));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_VDM_SELECT_WA_MOVE_CYCLE, sqlParamList, ddlWorkArea);
                // With no real work areas, the editable fields and the main labels are reset,
                // while the Spray labels keep their values.
                if (ddlWorkArea.Items.Count <= 1)
                {
                    lblPrevTrimDt.Text = "";
                    lblSysAssnYear.Text = "";
                    lblCycleYear.Text = "";
                    lblCycle.Text = "";
                    lblChangeReson.Text = "";
                    lblFuTrimYrTarget.Text = "";
                    lblFuFuTrimYrTarget.Text = "";
                    ddlSysAssnYear.SelectedIndex = 0;
                    txtFuTrimYrTarget.Text = "";
                    txtFuFuTrimYrTarget.Text = "";
                    ddlCycle.SelectedIndex = 0;
                }
            }
            catch { }
        }
        //Method:BindChangeReson
        private void BindChangeReson()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VDM_SELECT_CHANGE_REASON, ddlChangeReson);
            }
            catch { }
        }
        //Event: DDLBusiness Unit Selected Index
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinds the whole chain in order, because each level's parameters are read from the
            // list above it.
            BindYr();
            BindEventCode();
            BindWorkArea();
        }
        //Event: DDLEvent Selected Index
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The work area list is rebound first, so the button check sees the new event code
            // state.
            BindWorkArea();
            CheckSubmitButton();
        }
        //Event: Go Button Clicked
        protected void btn_go_Click(object sender, EventArgs e)
        {
            GetMoveCycleData();
        }
        //Method:ClearMoveCycleData
        private void ClearMoveCycleData()
        {
            // Resets every list to its header entry and empties both the main and the Spray
            // displays.
            ddlSysAssnYear.SelectedIndex = 0;
            ddlCycleYear.SelectedIndex = 0;
            ddlCycle.SelectedIndex = 0;
            ddlChangeReson.SelectedIndex = 0;            
            lblPrevTrimDt.Text="";
            lblSysAssnYear.Text = "";
            lblCycleYear.Text = "";
            lblCycle.Text = "";
            lblChangeReson.Text = "";
            txtFuTrimYrTarget.Text = "";
            lblFuTrimYrTarget.Text = "";
            txtFuFuTrimYrTarget.Text = "";
            lblFuFuTrimYrTarget.Text = "";
            lblSprayPrevTrimDt.Text = "";
            lblSpraySysAssnYear.Text = "";
            lblSprayCycleYear.Text = "";
            lblSprayCycle.Text = "";
            lblSprayChangeReson.Text = "";
            lblSprayFuTrimYrTarget.Text = "";
            lblSprayFuFuTrimYrTarget.Text = "";
        }
        //Method:GetMoveCycleData
        private void GetMoveCycleData()
        {
            // Without an event code nothing is queried and the display is only cleared.
            if (ddlEventCode.SelectedIndex == 0)
                ClearMoveCycleData();
            else
            {
                List<OleDbParameter> sqlParamList = new List<OleDbParameter>();
                List<OleDbParameter> sqlParamListWayr = new List<OleDbParameter>();
                try
                {
                    // Clears first, so a failure partway through never leaves values from the
                    // previous work area next to the new ones.
                    ClearMoveCycleData();
                    int nWorkAreaId;
                    // When no work area is picked, the first real entry at index 1 is used; if
                    // that entry does not exist, the exception is caught and the fields stay
                    // cleared.
                    if (ddlWorkArea.SelectedIndex == 0)
                        nWorkAreaId = int.Parse(ddlWorkArea.Items[1].Value);
                    else
                        nWorkAreaId = int.Parse(ddlWorkArea.SelectedValue);

                    sqlParamList.Add(new OleDbParameter("V_WORKAREA_ID", nWorkAreaId));
                    // Only the first row of the first table is read from each result set.
                    DataSet ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_VDM_SELECT_WAYR_MOVE_CYCLE, sqlParamList);

                    //CALL WAYR
                    sqlParamListWayr.Add(new OleDbParameter("V_WORKAREA_ID", nWorkAreaId));
                    // This second result set feeds only the Spray labels.
                    DataSet dsWayr = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_VDM_SELECT_WAYR, sqlParamListWayr);

                    // Setting SelectedValue to a year that the list does not hold throws, which
                    // ends the fill here through the catch.
                    ddlSysAssnYear.SelectedValue = ds.Tables[0].Rows[0]["SYSTEM_ASSIGNED_YEAR"].ToString();
                    // The loaded system assigned year and trim year target are also kept in
                    // ViewState under their own keys.
                    ViewState["sysAssgnYr"] = ds.Tables[0].Rows[0]["SYSTEM_ASSIGNED_YEAR"].ToString();
                    ddlCycleYear.SelectedValue = ds.Tables[0].Rows[0]["trim_year_target"].ToString();
                    ViewState["pjtWorkYr"] = ds.Tables[0].Rows[0]["trim_year_target"].ToString();
                    ddlCycle.SelectedValue = ds.Tables[0].Rows[0]["trim_cycle"].ToString();
                    ddlChangeReson.SelectedValue = ds.Tables[0].Rows[0]["change_reason_id"].ToString();
                    lblPrevTrimDt.Text = ds.Tables[0].Rows[0]["previous_trim_date"].ToString();

                    // WAYR Data Table
                    lblSprayPrevTrimDt.Text = dsWayr.Tables[0].Rows[0]["previous_trim_date"].ToString();
                    lblSysAssnYear.Text = ds.Tables[0].Rows[0]["cycle_year"].ToString();
                    lblSpraySysAssnYear.Text = dsWayr.Tables[0].Rows[0]["cycle_year"].ToString();
                    lblCycleYear.Text = ds.Tables[0].Rows[0]["work_year"].ToString();
                    lblSprayCycleYear.Text = dsWayr.Tables[0].Rows[0]["work_year"].ToString();
                    lblCycle.Text = ds.Tables[0].Rows[0]["trim_cycle"].ToString();
                    lblSprayCycle.Text = dsWayr.Tables[0].Rows[0]["trim_cycle"].ToString();
                    lblChangeReson.Text = ds.Tables[0].Rows[0]["change_description"].ToString();
                    lblSprayChangeReson.Text = dsWayr.Tables[0].Rows[0]["change_description"].ToString();
                    txtFuTrimYrTarget.Text = ds.Tables[0].Rows[0]["FUTURE_TRIM_YR_TGT"].ToString();
                    lblFuTrimYrTarget.Text = ds.Tables[0].Rows[0]["FUTURE_TRIM_YR_TGT"].ToString();
                    lblSprayFuTrimYrTarget.Text = dsWayr.Tables[0].Rows[0]["FUTURE_TRIM_YR_TGT"].ToString();

                    // The target after next is the future target plus the cycle length, for
                    // example 10 plus a cycle of 4 gives 14.
                    txtFuFuTrimYrTarget.Text = (int.Parse(txtFuTrimYrTarget.Text) + int.Parse(ddlCycle.SelectedValue)).ToString();
                    lblFuFuTrimYrTarget.Text = (int.Parse(lblFuTrimYrTarget.Text) + int.Parse(ddlCycle.SelectedValue)).ToString();
                    // The Spray value uses the Spray cycle label, not the cycle list, so each
                    // result set is added to its own cycle.
                    lblSprayFuFuTrimYrTarget.Text = (int.Parse(lblSprayFuTrimYrTarget.Text) + int.Parse(lblSprayCycle.Text)).ToString();
                }
                catch { }
            }
        }
        //Method:CalculateTrimYearTgt
        private void CalculateTrimYearTgt()
        {
            // Recalculates only when a future target is already shown and a real system assigned
            // year is picked.
            if (txtFuTrimYrTarget.Text.Trim().Length > 0 && ddlSysAssnYear.SelectedIndex != 0)
            {
                if (ddlCycle.SelectedIndex != 0)
                {
                    // The new target is the assigned year plus the cycle, and the one after adds
                    // the cycle again; year 10 with cycle 3 gives 13 and then 16.
                    txtFuTrimYrTarget.Text = (int.Parse(ddlSysAssnYear.SelectedItem.Text) + int.Parse(ddlCycle.SelectedValue)).ToString();
                    txtFuFuTrimYrTarget.Text = (int.Parse(txtFuTrimYrTarget.Text) + int.Parse(ddlCycle.SelectedValue)).ToString();
                }
                else
                    txtFuFuTrimYrTarget.Text = "";
            }
        }
        //Event: DropdownCycle Selected Index Change
        protected void ddlCycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            CalculateTrimYearTgt();
        }
        //Event: Drop down cycle year
        protected void ddlCycleYear_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        //Event: Drop down Assigned year - System Assigned Year
        protected void ddlSysAssnYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            CalculateTrimYearTgt();
        }
        //Method:GetWaIds
        private void GetWaIds()
        {
            // Reset on every call, so ids from an earlier update never carry over.
            ViewState["waIds"] = "";
            try
            {
                foreach (ListItem item in ddlWorkArea.Items)
                {
                    // With a specific work area, the result is just that id, set again on each
                    // pass of the loop.
                    if (ddlWorkArea.SelectedIndex != 0)
                        ViewState["waIds"] = ddlWorkArea.SelectedValue;
                    else
                    {
                        // With the header chosen, every item except the one whose text is "-All-"
                        // is joined with commas, for example "12,15,20".
                        if (item.Text == "-All-")
                        {
                        }
                        else if (ViewState["waIds"].ToString().Trim().Length > 0)
                            ViewState["waIds"] = ViewState["waIds"] + "," + item.Value;
                        else
                            ViewState["waIds"] = item.Value;
                    }
                }
            }
            catch { }
            
        }
        //Event: Update Button Clicked
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // Refuses to update until a system assigned year is chosen, and moves focus to that
            // list.
            if (ddlSysAssnYear.SelectedIndex == 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Select a cycle year')", true);
                ddlSysAssnYear.Focus();
            }
            else
            {
                string sIud = string.Empty;
                // Builds the id list in ViewState that the update procedure receives as
                // V_WORKAREA_ID.
                GetWaIds();
                int nReturn = 0;

                sIud = "Delete";
                // The hidden field carries the user's answer to the confirmation; only "Yes"
                // reaches the database.
                string sMsgResult = hfConfirmMsg.Value;
                string sMovCycle = ""; //-So leaving it empty
                // "CR" sends the user to the change reason list and updates nothing.
                if (sMsgResult == "CR")
                {
                    sMsgResult = "";
                    ddlChangeReson.Focus();
                }
                else
                {
                    try
                    {
                        List<OleDbParameter> sqlParamList = new List<OleDbParameter>();
                        sqlParamList.Add(new OleDbParameter("V_DELETE_FLAG", sIud));
                        // The work area parameter is a comma-separated string, so one call can
                        // cover every work area of the event.
                        sqlParamList.Add(new OleDbParameter("V_WORKAREA_ID", ViewState["waIds"].ToString().Trim()));
                        sqlParamList.Add(new OleDbParameter("V_SYSTEM_ASSIGNED_YEAR", int.Parse(ddlSysAssnYear.SelectedValue)));
                        sqlParamList.Add(new OleDbParameter("V_TRIM_YEAR_TARGET", int.Parse(ddlCycleYear.SelectedValue)));
                        sqlParamList.Add(new OleDbParameter("V_FUTURE_TRIM_YR_TGT", txtFuTrimYrTarget.Text));
                        sqlParamList.Add(new OleDbParameter("V_MOVE_CYCLE", sMovCycle));
                        sqlParamList.Add(new OleDbParameter("V_TRIM_CYCLE", ddlCycle.SelectedItem.Text.Trim()));
                        // A fixed domain prefix is removed from the login and the rest is
                        // upper-cased before it is stored as the last updater.
                        sqlParamList.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                        sqlParamList.Add(new OleDbParameter("V_CHANGE_REASON", ddlChangeReson.SelectedValue));
                        // Parameters are built before this check, so a parse failure shows "Update
                        // failed" even when the answer was "No".
                        if (sMsgResult == "No")
                        {
                            ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('No update was performed')", true);
                            return;
                        }
                        if (sMsgResult == "Yes")
                        {
                            // After a write, all dependent lists are rebound and the button
                            // visibility is worked out again.
                            nReturn = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_UPDATE_WA_MOVE_CYCLE, sqlParamList);
                            refreshcontrol();
                            CheckSubmitButton();
                        }
                    }
                    catch
                    {
                        // On an exception nReturn stays 0, so neither result message below appears
                        // as well.
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update failed')", true);
                    }

                    // The procedure returns 1 on success and -1 when the work id is missing; any
                    // other value, or no call at all, shows no message.
                    if (nReturn == 1)
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update successful')", true);
                    }
                    else if (nReturn == -1)
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Work ID does not exist')", true);
                    }
                }
            }
        }
       
        //Event: Checkbox - CheckedChange
        protected void chkMvCycle_CheckedChanged(object sender, EventArgs e)
        {
            // Shares the same recalculation as the cycle and year lists.
            CalculateTrimYearTgt();
        }

        //Event: After Work Area drop down bounded
        protected void ddlWorkArea_DataBound(object sender, EventArgs e)
        {
            // As a DataBound handler this loads the schedule as soon as the work areas are
            // rebound, but only once an event code is chosen.
            if (ddlEventCode.SelectedIndex != 0)
                GetMoveCycleData();
        }
        //Event: After BU dropdown dataBounded
        protected void ddlBUnit_DataBound(object sender, EventArgs e)
        {            
             // As a DataBound handler it continues the cascade: units bind years, years bind event
             // codes, and event codes bind work areas.
             BindYr();
        }
        //Event: DDL Year Selected Index Change
        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
           BindEventCode();
           // The year change can empty the event code list, so the button state is checked again.
           CheckSubmitButton();
        }
        //Event: DDL Year Bounded
        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindEventCode();
        }
        //Event:DDLEvent Bounded
        protected void ddlEventCode_DataBound(object sender, EventArgs e)
        {
            BindWorkArea();
        }
    }
}
