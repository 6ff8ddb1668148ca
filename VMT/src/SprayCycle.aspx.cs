/*
 * Shows and edits cycle data for one spray event code, with a work area record and a spray record
 * loaded side by side, and lets users with a suitable role save a new system assigned year, cycle
 * year, cycle and change reason through a stored procedure. On the first request Page_Load
 * resolves the role into hdn_role and fills the fixed lists (cycles 1 to 9, change reasons, both
 * year lists). It also fills the cascading business unit, year and event code dropdowns, whose
 * DataBound handlers pass each change down the chain. Choosing an event code loads both records in
 * GetMoveCycleData. Changing the cycle or the system assigned year recomputes future targets in
 * CalculateTrimYearTgt. CheckSubmitButton runs on every request to decide whether btnUpdate is
 * shown, and btnUpdate_Click acts on the confirmation answer held in hfConfirmMsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataAccess;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using OfficeOpenXml;
using OfficeOpenXml.Drawing;
using System.Drawing.Imaging;

namespace VMT
{
    public class SprayCycleManagement : System.Web.UI.Page
    {
        protected ScriptManager ScriptManager1;
        protected UpdatePanel UpdatePanel2;
        /// <summary>
        /// btnUpdate_Click reads this value and handles "CR", "Yes" and "No"; any other value saves
        /// nothing.
        /// </summary>
        protected HiddenField hfConfirmMsg;
        protected HiddenField hdnConfirmvalue;
        protected HiddenField hdn_role;
        protected HiddenField hdnRetainWkID;
        protected DropDownList ddlBUnit;
        protected DropDownList ddlYear;
        protected DropDownList ddlEventCode;
        protected Label lblPrevTrimDt;
        protected Label lblSprayPrevTrimDt;
        protected Label lblSysAssnYear;
        protected DropDownList ddlSysAssnYear;
        protected Label lblSpraySysAssnYear;
        protected Label lblCycleYear;
        protected DropDownList ddlCycleYear;
        protected Label lblSprayCycleYear;
        protected Label lblCycle;
        protected DropDownList ddlCycle;
        protected Label lblSprayCycle;
        protected Label lblChangeReson;
        protected DropDownList ddlChangeReson;
        protected Label lblSprayChangeReson;
        protected Label lblFuTrimYrTarget;
        protected TextBox txtFuTrimYrTarget;
        protected Label lblSprayFuTrimYrTarget;
        protected Label lblFuFuTrimYrTarget;
        protected TextBox txtFuFuTrimYrTarget;
        protected Label lblSprayFuFuTrimYrTarget;
        protected Button btnUpdate;
        /// <summary>
        /// Holds work_status_id from the loaded work area record; CheckSubmitButton shows btnUpdate
        /// when it equals "1".
        /// </summary>
        protected HiddenField hfWorkStatusId;


        #region Private Variables

        /// <summary>
        /// Stored procedure names read from application settings; each bind, load or update calls
        /// the one named in its field.
        /// </summary>
        private string m_SP_SPRCM_SELECT_YR = Properties.Settings.Default.SP_SPRCM_SELECT_YR;
        private string m_SP_SPRCM_SELECT_YEAR = VMT.Properties.Settings.Default.SP_SPRCM_SELECT_YEAR;
        private string m_SP_SPRCM_SELECT_BU = VMT.Properties.Settings.Default.SP_SPRCM_SELECT_BU;
        private string m_SP_SPRCM_SELECT_EV = VMT.Properties.Settings.Default.SP_SPRCM_SELECT_EV;
        private string m_SP_VDM_SELECT_CHANGE_REASON = Properties.Settings.Default.SP_VDM_SELECT_CHANGE_REASON;
        private string m_SP_SPRCM_SELECT_WAYR = VMT.Properties.Settings.Default.SP_SPRCM_SELECT_WAYR;
        private string m_SP_SPRCM_UPDATE_WA = VMT.Properties.Settings.Default.SP_SPRCM_UPDATE_WA;
        private string m_SP_SPRCM_SELECT_MOVE_CYCLE = VMT.Properties.Settings.Default.SP_SPRCM_SELECT_MOVE_CYCLE;

        /// <summary>
        /// Set only on the first request; later requests use hdn_role.Value.
        /// </summary>
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Spray Cycle Management";
        #endregion



        //Event to handle Page Load event
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!this.Page.IsPostBack)
            {

                // In the LOCAL environment the process account name is used for the role lookup;
                // elsewhere the authenticated web user is used. Both are uppercased.
                if (VMT.Properties.Settings.Default.ENVMNT.ToString() == "LOCAL")
                {

                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, System.Environment.UserName.ToUpper());

                }
                else
                {

                    userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                }

                // Role "0" redirects to Default.aspx, which ends the request before any bind runs.
                if (userRole == "0")
                {

                    HttpContext.Current.Response.Redirect("Default.aspx");
                }

                this.hdn_role.Value = userRole;

                btnUpdate.Visible = false;

                // BindCycle appends items without clearing, so it runs only here; on postbacks the
                // items come back from view state.
                BindCycle();
                BindChangeReson();
                BindBusinessUnit();
                // The default business unit must be selected before BindYr and BindEventCode read
                // it.
                ddlBUnit.SelectedValue = VMT.Properties.Settings.Default.SELECTED_BUNIT;
                BindYr();
                BindEventCode();
                // Both year dropdowns are filled from the same procedure, so they offer the same
                // years.
                BindYear(ddlSysAssnYear);
                BindYear(ddlCycleYear);
                // Set to an empty string so that btnUpdate_Click can call ToString() on this
                // entry.
                ViewState["waIds"] = "";

            }
            // Runs on every request, including postbacks, so the button state is set before any
            // control event handler runs; handlers may set it again.
            CheckSubmitButton();
        }

        //Method to check if button should be shown as per status
        private void CheckSubmitButton()
        {
            // With no event code selected, the button is hidden and every edit field and label is
            // cleared.
            if (ddlEventCode.SelectedIndex == 0)
            {
                btnUpdate.Visible = false;
                ClearMoveCycleData();
            }
            else if (hfWorkStatusId.Value == "1" && ddlEventCode.SelectedIndex != 0) btnUpdate.Visible = true;
            else btnUpdate.Visible = false;

            // This role check runs after the status check and can override it; for example role
            // "2" with status "5" first hides the button and then shows it again. For roles other
            // than "0" to "3" the status check decides.
            if (hdn_role.Value == "2" && ddlEventCode.SelectedIndex != 0)
            {
                btnUpdate.Visible = true;
            }
            else if (hdn_role.Value == "3" && ddlEventCode.SelectedIndex != 0)
            {
                btnUpdate.Visible = true;
            }
            else if (hdn_role.Value == "1")
            {
                btnUpdate.Visible = false;
            }
            else if (hdn_role.Value == "0")
            {
                Response.Redirect("Default.aspx");
            }

        }

        //Method to perform actions on Change of Events
        private void refreshcontrol()
        {
            // After a save, the change reasons, years and event codes are reloaded so the
            // dropdowns show current data.
            BindChangeReson();
            BindYr();
            BindEventCode();

        }

        //Method to Bind Year to Dropdown
        private void BindYear(DropDownList ddlYr)
        {
            try
            {
                // Fills whichever dropdown is passed in, so one method serves both year lists.
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SPRCM_SELECT_YR, ddlYr);
            }
            catch (Exception ex)
            {
            }
        }

        //Method to Bind Year
        private void BindYr()
        {
            // The button state is checked against the current event selection before the year list
            // is replaced.
            CheckSubmitButton();
            try
            {
                List<OleDbParameter> paramList_com = new List<OleDbParameter>();
                // int.Parse throws on a non-numeric business unit value; the catch leaves ddlYear
                // with its previous items.
                paramList_com.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", int.Parse(ddlBUnit.SelectedValue)));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRCM_SELECT_YEAR, paramList_com, ddlYear);
            }
            catch (Exception ex)
            {
            }
        }


        //Method to Bind Cycle
        private void BindCycle()
        {
            // Adds cycles "1" to "9" with text equal to value, then puts "-All-" at index 0, so
            // index 0 means no cycle chosen and its value cannot be parsed as a number.
            ddlCycle.Items.AddRange(Enumerable.Range(1, 9).Select(n => new ListItem(n.ToString())).ToArray());
            ddlCycle.Items.Insert(0, "-All-");
        }


        //Method to Bind Business Unit
        private void BindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SPRCM_SELECT_BU, ddlBUnit);
            }
            catch (Exception ex)
            {
            }
        }
        
        //Method to Bind Event Code
        private void BindEventCode()
        {
            try
            {

                List<OleDbParameter> paramList_com = new List<OleDbParameter>();
                paramList_com.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", int.Parse(ddlBUnit.SelectedValue)));
                // A non-numeric year selection throws here and leaves ddlEventCode as it was.
                paramList_com.Add(new OleDbParameter("V_YEAR", int.Parse(ddlYear.SelectedValue)));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRCM_SELECT_EV, paramList_com, ddlEventCode);

            }
            catch (Exception ex)
            {
            }
        }

        //Method to Bind Change Reason
        private void BindChangeReson()
        {
            try
            {
                // Change reasons come from a procedure with no parameters; failures are caught and
                // ignored.
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VDM_SELECT_CHANGE_REASON, ddlChangeReson);
            }
            catch (Exception ex)
            {
            }

        }

        //Event to handle change of Business Unit dropdown
        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // After the business unit changes, the years and event codes are rebound in that
            // order, and the button state is checked again for the new event selection.
            BindYr();
            BindEventCode();
            CheckSubmitButton();
        }

        //Event to handle change of Event Code dropdown
        protected void ddlEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The record is loaded before CheckSubmitButton so the check uses the new
            // work_status_id.
            GetMoveCycleData();
            CheckSubmitButton();


        }

        //Event to handle Go button
        protected void btn_go_Click(object sender, EventArgs e)
        {
            GetMoveCycleData();
        }

        //Move Cycle Management Function
        private void ClearMoveCycleData()
        {
            // Every year, cycle and reason dropdown goes back to index 0, and both the work area
            // and spray labels and text boxes are emptied.
            ddlSysAssnYear.SelectedIndex = 0;
            ddlCycleYear.SelectedIndex = 0;
            ddlCycle.SelectedIndex = 0;
            ddlChangeReson.SelectedIndex = 0;

            lblPrevTrimDt.Text = "";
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

        private void GetMoveCycleData()
        {
            // Index 0 means no event selected, so the fields are cleared instead of queried.
            if (ddlEventCode.SelectedIndex == 0) ClearMoveCycleData();
            else
            {
                List<OleDbParameter> paramList_com = new List<OleDbParameter>();
                List<OleDbParameter> paramList_spr = new List<OleDbParameter>();
                try
                {
                    paramList_com.Add(new OleDbParameter("V_EVENTCODE", ddlEventCode.SelectedValue));


                    // The work area and spray records are read with separate parameter lists; only
                    // the first row of each result is used.
                    DataSet dsWa = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SPRCM_SELECT_WAYR, paramList_com);

                    paramList_spr.Add(new OleDbParameter("V_EVENTCODE", ddlEventCode.SelectedValue));


                    DataSet dsSpr = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SPRCM_SELECT_MOVE_CYCLE, paramList_spr);

                    if (dsWa.Tables[0].Rows.Count > 0)
                    {
                        // Assigning a SelectedValue that is not in a list throws
                        // ArgumentOutOfRangeException, which lands in the catch and clears all
                        // fields.
                        ddlSysAssnYear.SelectedValue = dsWa.Tables[0].Rows[0]["SYSTEM_ASSIGNED_YEAR"].ToString();
                        ViewState["sysAssgnYr"] = dsWa.Tables[0].Rows[0]["SYSTEM_ASSIGNED_YEAR"].ToString();

                        ddlCycleYear.SelectedValue = dsWa.Tables[0].Rows[0]["trim_year_target"].ToString();
                        ViewState["pjtWorkYr"] = dsWa.Tables[0].Rows[0]["trim_year_target"].ToString();

                        ddlCycle.SelectedValue = dsWa.Tables[0].Rows[0]["trim_cycle"].ToString();
                        ddlChangeReson.SelectedValue = dsWa.Tables[0].Rows[0]["change_reason_id"].ToString();

                        // The work status is stored for CheckSubmitButton; the label values are
                        // shown for reference beside the editable controls.
                        hfWorkStatusId.Value = dsWa.Tables[0].Rows[0]["work_status_id"].ToString();
                        lblPrevTrimDt.Text = dsWa.Tables[0].Rows[0]["previous_trim_date"].ToString();
                        lblSysAssnYear.Text = dsWa.Tables[0].Rows[0]["cycle_year"].ToString();
                        lblCycleYear.Text = dsWa.Tables[0].Rows[0]["work_year"].ToString();
                        lblCycle.Text = dsWa.Tables[0].Rows[0]["trim_cycle"].ToString();
                        lblChangeReson.Text = dsWa.Tables[0].Rows[0]["change_description"].ToString();
                        txtFuTrimYrTarget.Text = dsWa.Tables[0].Rows[0]["FUTURE_TRIM_YR_TGT"].ToString();
                        lblFuTrimYrTarget.Text = dsWa.Tables[0].Rows[0]["FUTURE_TRIM_YR_TGT"].ToString();

                        // The second target is the first target plus the cycle; a target of 12 and
                        // a cycle of 3 give 15. An empty target or the "-All-" cycle makes
                        // int.Parse throw, and everything is cleared.
                        txtFuFuTrimYrTarget.Text = (int.Parse(txtFuTrimYrTarget.Text) + int.Parse(ddlCycle.SelectedValue)).ToString();
                        lblFuFuTrimYrTarget.Text = (int.Parse(lblFuTrimYrTarget.Text) + int.Parse(ddlCycle.SelectedValue)).ToString();
                    }

                    // The spray record may be missing; then only its labels are blanked and the
                    // work area data stays.
                    if (dsSpr.Tables[0].Rows.Count > 0)
                    {
                        lblSprayPrevTrimDt.Text = dsSpr.Tables[0].Rows[0]["previous_trim_date"].ToString();
                        lblSpraySysAssnYear.Text = dsSpr.Tables[0].Rows[0]["cycle_year"].ToString();
                        lblSprayCycleYear.Text = dsSpr.Tables[0].Rows[0]["work_year"].ToString();
                        lblSprayCycle.Text = dsSpr.Tables[0].Rows[0]["trim_cycle"].ToString();
                        lblSprayChangeReson.Text = dsSpr.Tables[0].Rows[0]["change_description"].ToString();
                        lblSprayFuTrimYrTarget.Text = dsSpr.Tables[0].Rows[0]["FUTURE_TRIM_YR_TGT"].ToString();
                        // The spray record's second target is computed from its own cycle, not
                        // from ddlCycle.
                        lblSprayFuFuTrimYrTarget.Text = (int.Parse(lblSprayFuTrimYrTarget.Text) + int.Parse(lblSprayCycle.Text)).ToString();
                    }
                    else
                    {
                        lblSprayPrevTrimDt.Text = "";
                        lblSpraySysAssnYear.Text = "";
                        lblSprayCycleYear.Text = "";
                        lblSprayCycle.Text = "";
                        lblSprayChangeReson.Text = "";
                        lblSprayFuTrimYrTarget.Text = "";
                        lblSprayFuFuTrimYrTarget.Text = "";
                    }

                }
                catch (Exception ex)
                {
                    // Any failure while loading or parsing leaves the page with no partial data.
                    ClearMoveCycleData();
                }
            }
        }

        //Method to Calculate Trim Year Target When Cycle and System Assigned Year is changed
        private void CalculateTrimYearTgt()
        {
            // Recalculates only when a first target is already loaded and a system assigned year
            // is chosen.
            if (txtFuTrimYrTarget.Text.Trim().Length > 0 && ddlSysAssnYear.SelectedIndex != 0)
            {
                if (ddlCycle.SelectedIndex != 0)
                {
                    // The first target becomes the system year plus the cycle, and the second adds
                    // the cycle again; year text 10 with cycle 3 gives 13 and then 16.
                    txtFuTrimYrTarget.Text = (int.Parse(ddlSysAssnYear.SelectedItem.Text) + int.Parse(ddlCycle.SelectedValue)).ToString();
                    txtFuFuTrimYrTarget.Text = (int.Parse(txtFuTrimYrTarget.Text) + int.Parse(ddlCycle.SelectedValue)).ToString();
                }
                else
                    txtFuFuTrimYrTarget.Text = "";
            }
        }

        #region Event Handlers

        //Event to handle Cycle change
        protected void ddlCycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cycle change feeds straight into the target calculation.
            CalculateTrimYearTgt();
        }

        //Event to handle Cycle Year Change
        protected void ddlCycleYear_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        //Event to handle System Assigned Year change
        protected void ddlSysAssnYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The system assigned year is the base of the first target, so its change recomputes
            // both targets.
            CalculateTrimYearTgt();

        }

        //Event to handle Update button click
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // A system assigned year must be chosen before anything is saved.
            if (ddlSysAssnYear.SelectedIndex == 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Select a cycle year')", true);
                ddlSysAssnYear.Focus();
            }
            else
            {
                string deleteFlag = string.Empty;

                int intResult = 0;
                deleteFlag = "Delete";

                string conMsg = hfConfirmMsg.Value;
                string moveCycle = "";

                // "CR" only moves focus to the change reason list; nothing is saved and no message
                // is shown.
                if (conMsg == "CR")
                {
                    conMsg = "";
                    ddlChangeReson.Focus();
                }
                else
                {

                    try
                    {
                        // The parameters are built before the answer is checked, so a non-numeric
                        // cycle year makes int.Parse throw and shows "Update failed" even when the
                        // answer is "No".
                        List<OleDbParameter> paramList = new List<OleDbParameter>();
                        // This method always sends "Delete" as V_DELETE_FLAG and an empty
                        // V_MOVE_CYCLE.
                        paramList.Add(new OleDbParameter("V_DELETE_FLAG", deleteFlag));
                        paramList.Add(new OleDbParameter("V_WORKAREA_ID", ViewState["waIds"].ToString().Trim()));
                        paramList.Add(new OleDbParameter("V_EVENTCODE", ddlEventCode.SelectedValue));
                        paramList.Add(new OleDbParameter("V_SYSTEM_ASSIGNED_YEAR", ddlSysAssnYear.SelectedValue));
                        paramList.Add(new OleDbParameter("V_TRIM_YEAR_TARGET", int.Parse(ddlCycleYear.SelectedValue)));
                        paramList.Add(new OleDbParameter("V_FUTURE_TRIM_YR_TGT", txtFuTrimYrTarget.Text));
                        paramList.Add(new OleDbParameter("V_MOVE_CYCLE", moveCycle));
                        paramList.Add(new OleDbParameter("V_TRIM_CYCLE", ddlCycle.SelectedItem.Text.Trim()));
                        // The user name is sent with a fixed domain prefix removed and uppercased.
                        paramList.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                        paramList.Add(new OleDbParameter("V_CHANGE_REASON", ddlChangeReson.SelectedValue));

                        // "No" shows a message and returns before the save and the result
                        // messages.
                        if (conMsg == "No")
                        {

                            ScriptManager.RegisterStartupScript(this, this.GetType(), "alert",
                                    "alert('No update was performed')", true);
                            return;
                        }

                        else if (conMsg == "Yes")
                        {
                            // Only "Yes" saves; the dropdowns are then reloaded and the button
                            // state is checked again.
                            intResult = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_SPRCM_UPDATE_WA, paramList);
                            refreshcontrol();
                            CheckSubmitButton();
                        }
                        else ddlCycleYear.Focus();
                    }
                    catch (Exception ex)
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert",
                               "alert('Update failed')", true);
                    }
                    finally
                    {
                    }
                    // A result of 1 reports success and -1 reports a missing work id; any other
                    // value, including 0 when nothing was saved, shows no message from this block.
                    if (intResult == 1)
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert",
                               "alert('Update successful')", true);
                    }
                    else if (intResult == -1)
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert",
                               "alert('Work ID does not exist')", true);
                    }
                }
            }
        }

        //Event to handle change of Move Cycle checkbox
        protected void chkMvCycle_CheckedChanged(object sender, EventArgs e)
        {
            // Recomputes both targets whenever this checkbox changes.
            CalculateTrimYearTgt();
        }


        protected void ddlBUnit_DataBound(object sender, EventArgs e)
        {
            // Rebinding the business unit list rebinds the years, which continues the chain
            // through ddlYear_DataBound.
            BindYr();
        }

        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A year change rebinds the event codes and then checks the button state again for the
            // new selection.
            BindEventCode();
            CheckSubmitButton();
        }

        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            // Whenever the year list is rebound, the event codes are rebound so they match the new
            // year.
            BindEventCode();
        }
        #endregion

    }
}
