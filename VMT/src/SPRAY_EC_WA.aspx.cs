/*
 * Maintains spray event codes for a business unit: the user either starts a new code or picks an
 * existing one, edits its cycle, years, district and comment, and saves through one
 * insert-or-update stored procedure. On first load the page checks access, fills the business
 * unit, district, cycle and two year lists, defaults both years to the last two digits of the
 * current year and derives the future target. The radio list switches ddlEventCode between a
 * single "-New-" item with value -1 and the unit's stored codes. btnSubmit_Click1 reads that value
 * to choose INSERT or UPDATE. Picking an existing code reloads every field from its detail row,
 * and a successful save switches to existing mode and reselects the saved code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataAccess;
using System.Data;
using System.Data.OleDb;

namespace VMT
{
    public partial class Spray_EC_WA : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the role string returned by the access check; it is only read in Page_Load on the
        /// first request, since instance fields do not survive postbacks.
        /// </summary>
        private string userRole = string.Empty;
        #region Variables
        /// <summary>
        /// Stored procedure names read from application settings; each is passed to
        /// DataAccessUtility by the method that binds or saves the matching data.
        /// </summary>
        private string m_SP_SPRECWA_VDM_SEL_BU = VMT.Properties.Settings.Default.SP_SPRECWA_VDM_SEL_BU;
        private string m_SP_SPRECWA_SELECT_EC = VMT.Properties.Settings.Default.SP_SPRECWA_SELECT_EC;
        private string m_SP_SPRECWA_DISTRICT = VMT.Properties.Settings.Default.SP_SPRECWA_DISTRICT;
        private string m_SP_SPRECWA_CYCLE = VMT.Properties.Settings.Default.SP_SPRECWA_CYCLE;
        private string m_SP_SPRECWA_SEL_EVENT_CODE_DET = VMT.Properties.Settings.Default.SP_SPRECWA_SEL_EVENT_CODE_DET;
        private string m_SP_SPRECWA_EC_WA_INS_UPD = VMT.Properties.Settings.Default.SP_SPRECWA_EC_WA_INS_UPD;
        private string m_SP_SPRECWA_SEL_EXIST_EVENTCODE = VMT.Properties.Settings.Default.SP_SPRECWA_SEL_EXIST_EVENTCODE;
        private string m_SP_UR_GET_USER_ACCESS = VMT.Properties.Settings.Default.SP_UR_GET_USER_ACCESS;

        /// <summary>
        /// Page name sent with the upper-cased user name to the role web service to look up access
        /// for this page.
        /// </summary>
        private string pageName = "Spray Event Code Maintenance";
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // The access check and list binding happen only on the first request; on postbacks the
            // controls keep their items and selections through view state.
            if (!this.Page.IsPostBack)
            {
                //-- Call to new user role web services
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                // A role of "0" sends the user away; Response.Redirect with its default end of
                // response stops the rest of this method from running.
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }

                // ddlBunit_DataBound calls BindEventCode, so the unit list is bound before
                // anything reads ddlBunit.
                this.bindBusinessUnit();
                this.bindDistrict();
                this.BindCycle(this.ddlCycle);
                this.BindYear(this.ddlCycleYear);
                this.BindYear(this.ddlSprayYear);
                // Year lists are keyed by two-digit strings: the last two characters of the
                // four-digit year are selected, and that value must be among the items bound by
                // BindYear.
                this.ddlCycleYear.SelectedValue = (DateTime.Now.Year.ToString()).Substring(DateTime.Now.Year.ToString().Length - 2);
                this.ddlSprayYear.SelectedValue = (DateTime.Now.Year.ToString()).Substring(DateTime.Now.Year.ToString().Length - 2);
                // Runs only after both the cycle and the cycle year are selected, because it
                // parses both selections.
                this.CalculateTrimYearTgt();
            }
        }

        /// <summary>
        /// Resets the entry fields after a business unit change: the cycle goes back to the
        /// configured default and both years to the current two-digit year, while district and trim
        /// date keep their values.
        /// </summary>
        private void clearfield()
        {
            this.txtEventCode.Text = "";
            this.txtEventDescription.Text = "";
            this.txtEventCode.Enabled = true;
            this.ddlCycle.Enabled = true;
            this.ddlCycleYear.Enabled = true;
            this.txtFSYT.Enabled = true;
            this.BindCycle(this.ddlCycle);            
            this.txtComment.Text = "";
            this.ddlCycleYear.SelectedValue = (DateTime.Now.Year.ToString()).Substring(DateTime.Now.Year.ToString().Length - 2);
            this.ddlSprayYear.SelectedValue = (DateTime.Now.Year.ToString()).Substring(DateTime.Now.Year.ToString().Length - 2);
        }

        /// <summary>
        /// The future spray year target is the two-digit cycle year plus the cycle, so cycle year
        /// "24" and cycle "5" give "29", and "98" plus "5" gives "103" with no wrap; int.Parse
        /// throws if either selection is empty or not numeric.
        /// </summary>
        private void CalculateTrimYearTgt()
        {
            this.txtFSYT.Text = (Int32.Parse(ddlCycleYear.SelectedValue) + Int32.Parse(ddlCycle.SelectedValue)).ToString();
        }
        /// <summary>
        /// Fills the cycle list with 1 through 9, using each number as both text and value, then
        /// selects the configured default; that setting must be one of those nine values or the
        /// assignment throws.
        /// </summary>
        private void BindCycle(DropDownList ddlCycle)
        {
            ddlCycle.Items.Clear();
            ddlCycle.Items.AddRange(Enumerable.Range(1, 9).Select(e => new ListItem(e.ToString())).ToArray());
            ddlCycle.SelectedValue = VMT.Properties.Settings.Default.SELECTED_CYCLE;
        }
        /// <summary>
        /// Both year lists come from the same procedure; any failure is caught and ignored, leaving
        /// the list as it was.
        /// </summary>
        private void BindYear(DropDownList ddlYr)
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SPRECWA_CYCLE, ddlYr);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Any failure while loading districts is ignored and the list keeps its earlier items.
        /// </summary>
        private void bindDistrict()
        {
            try
            {                
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SPRECWA_DISTRICT, this.ddlDistrict);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the list's items with a single "-New-" entry whose value "-1" is what
        /// btnSubmit_Click1 treats as an insert.
        /// </summary>
        private void BindNewText(DropDownList ddl)
        {
            Dictionary<string, string> newEC = new Dictionary<string, string>(); ;
            newEC.Add("-1", "-New-");
            ddl.DataSource = newEC;
            ddl.DataValueField = "Key";
            ddl.DataTextField = "Value";
            ddl.DataBind();
        }

        /// <summary>
        /// Both cycle handlers recompute the future target, overwriting any value typed in txtFSYT
        /// or loaded from the database.
        /// </summary>
        protected void ddlCycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.CalculateTrimYearTgt();
        }

        protected void ddlCycleYear_SelectedIndexChanged1(object sender, EventArgs e)
        {
            this.CalculateTrimYearTgt();
        }

        protected void rblEventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Value "0" is the new-code mode: the code list is disabled and reduced to the single
            // "-New-" item, and all entry fields are cleared and enabled.
            if (this.rblEventCode.SelectedValue == "0")
            {
                this.ddlEventCode.ClearSelection();
                this.ddlEventCode.Enabled = false;
                this.txtEventCode.Text = "";
                this.txtEventDescription.Text = "";
                this.ddlDistrict.ClearSelection();
                this.txtEventCode.Enabled = true;
                this.ddlCycle.Enabled = true;
                this.ddlCycleYear.Enabled = true;
                this.txtFSYT.Enabled = true;
                this.BindNewText(this.ddlEventCode);
                this.txtComment.Text = "";
            }
            else
            {
                // Any other value reloads the unit's stored codes; the fields stay empty until a
                // code is picked, which fills them through BindEventCodeTextBox.
                this.BindEventCode();
                this.ddlEventCode.Enabled = true;
                this.txtEventCode.Enabled = true;
                this.txtEventCode.Text = "";
                this.txtEventDescription.Text = "";
                this.ddlDistrict.ClearSelection();
            }
        }

        /// <summary>
        /// Loads the selected unit's event codes into ddlEventCode, but only outside new-code mode,
        /// so the "-New-" item is kept while the radio list reads "0". A non-numeric unit value or
        /// a data error is caught and leaves the list unchanged.
        /// </summary>
        private void BindEventCode()
        {
            int businessUnitId = 0; ;
            try
            {
                businessUnitId = System.Convert.ToInt32(ddlBunit.SelectedValue);

                if (this.rblEventCode.SelectedValue != "0")
                {
                    List<OleDbParameter> bindConJobCode = new List<OleDbParameter>();
                    bindConJobCode.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessUnitId));
                    DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SPRECWA_SELECT_EC,
                        bindConJobCode, this.ddlEventCode);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A new unit invalidates the loaded code, so the fields are reset before that unit's codes
        /// are loaded.
        /// </summary>
        protected void ddlBunit_SelectedIndexChanged(object sender, EventArgs e)
        {
            //clear all fields
            this.clearfield();
            //bind event code
            this.BindEventCode();
        }
        /// <summary>
        /// Checks the typed code, trimmed and upper-cased, against stored codes. The helper's
        /// integer result is read as the number of matches, and any count above zero shows an
        /// alert, clears the box and returns focus to it.
        /// </summary>
        protected void txtEventCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string eventCode = this.txtEventCode.Text.Trim().ToUpper();
                List<OleDbParameter> bindConJobCode = new List<OleDbParameter>();
                bindConJobCode.Add(new OleDbParameter("V_EVENT_CODE", eventCode));

                int countExists = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_SPRECWA_SEL_EXIST_EVENTCODE,
                    bindConJobCode);

                if (countExists > 0)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('This event code exists.')", true);
                    this.txtEventCode.Text = "";
                    this.txtEventCode.Focus();
                }
            }
            catch
            {
            }
        }
        private void bindBusinessUnit()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(
                    m_SP_SPRECWA_VDM_SEL_BU, this.ddlBunit);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reloads event codes whenever the business unit list is data-bound, so the code list
        /// follows the unit list's selection.
        /// </summary>
        protected void ddlBunit_DataBound(object sender, EventArgs e)
        {
            this.BindEventCode();
        }

        protected void ddlEventCode_SelectedIndexChanged1(object sender, EventArgs e)
        {
            this.BindEventCodeTextBox();
        }
        /// <summary>
        /// Loads the selected code's detail row and copies it into the form. Empty columns leave
        /// cycle, years, target and trim date as they were, while description and district are
        /// cleared. Any failure, such as an empty result where Rows[0] throws or a stored value
        /// missing from a list, clears every field in the catch block.
        /// </summary>
        private void BindEventCodeTextBox()
        {
            int eventCodeID = 0;
            try
            {
                // Convert.ToInt32 throws for an empty selection, which lands in the catch and
                // clears the form.
                eventCodeID = System.Convert.ToInt32(ddlEventCode.SelectedValue);

                List<OleDbParameter> bindConJobCode = new List<OleDbParameter>();
                bindConJobCode.Add(new OleDbParameter("V_EVENT_CODE_ID", eventCodeID));
                DataSet ds = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SPRECWA_SEL_EVENT_CODE_DET,
                    bindConJobCode);
                this.txtEventCode.Text = ds.Tables[0].Rows[0]["EVENT_CODE"].ToString();
                if (ds.Tables[0].Rows[0]["event_code_description"].ToString() != "")
                {
                    this.txtEventDescription.Text = ds.Tables[0].Rows[0]["event_code_description"].ToString();
                }
                else
                {
                    this.txtEventDescription.Text = "";
                }
                if (ds.Tables[0].Rows[0]["SPRAY_CYCLE"].ToString() != "")
                {
                    this.ddlCycle.SelectedValue = ds.Tables[0].Rows[0]["SPRAY_CYCLE"].ToString();
                }
                if (ds.Tables[0].Rows[0]["SYSTEM_ASSIGNED_YEAR"].ToString() != "")
                {
                    this.ddlCycleYear.SelectedValue = ds.Tables[0].Rows[0]["SYSTEM_ASSIGNED_YEAR"].ToString();
                }
                if (ds.Tables[0].Rows[0]["SPRAY_YEAR_TARGET"].ToString() != "")
                {
                    this.ddlSprayYear.SelectedValue = ds.Tables[0].Rows[0]["SPRAY_YEAR_TARGET"].ToString();
                }
                // A stored future target replaces the value CalculateTrimYearTgt would derive.
                if (ds.Tables[0].Rows[0]["FUTURE_SPRAY_YR_TGT"].ToString() != "")
                {
                    this.txtFSYT.Text = ds.Tables[0].Rows[0]["FUTURE_SPRAY_YR_TGT"].ToString();
                }
                if (ds.Tables[0].Rows[0]["INSPECTION_DUE_DATE"].ToString() != "")
                {
                    this.txtTrimDate.Text = ds.Tables[0].Rows[0]["INSPECTION_DUE_DATE"].ToString();
                }
                if (ds.Tables[0].Rows[0]["DISTRICT_ID"].ToString() != "")
                {
                    this.ddlDistrict.SelectedValue = ds.Tables[0].Rows[0]["DISTRICT_ID"].ToString();
                }
                else
                {
                    this.ddlDistrict.ClearSelection();
                }
            }
            catch
            {
                this.txtEventCode.Text = "";
                this.txtEventDescription.Text = "";
                this.ddlCycle.ClearSelection();
                this.ddlCycleYear.ClearSelection();
                this.ddlSprayYear.ClearSelection();
                this.txtFSYT.Text = "";
                this.txtTrimDate.Text = "";
                this.ddlDistrict.ClearSelection();
            }
        }

        /// <summary>
        /// Saves the form through one procedure that both inserts and updates. The event code must
        /// be non-blank and the future target numeric; each failed check shows an alert, focuses
        /// the field and saves nothing.
        /// </summary>
        protected void btnSubmit_Click1(object sender, EventArgs e)
        {
            string returnValue = string.Empty;
            string eventCodeOption = string.Empty;

            int businessUnitID = 0;
            int eventCodeID = 0;
            string eventCode = string.Empty;
            string eventDes = string.Empty;
            int spraycycle = 0;
            int Systemassingnedyear = 0;
            int Sprayyeartraget = 0;
            int futuresprayyrtgt = 0;
            int dictrictID = 0;
            string comment = string.Empty;
            string lastUpdatedUserID = string.Empty;

            if (txtEventCode.Text.Trim().Length == 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Project / EventCode could not be blank!')", true);
                txtEventCode.Focus();
            }
            else
            {
                // The "-New-" item bound by BindNewText has value -1, so that selection means
                // INSERT and any stored code ID means UPDATE. The same value is sent as
                // V_EVENT_CODE_ID, so an insert passes -1.
                if (System.Convert.ToInt32(ddlEventCode.SelectedValue) == -1)
                {
                    eventCodeOption = "INSERT";
                }
                else
                {
                    eventCodeOption = "UPDATE";
                }

                businessUnitID = System.Convert.ToInt32(ddlBunit.SelectedValue);
                eventCode = this.txtEventCode.Text.Trim();
                eventCodeID = System.Convert.ToInt32(ddlEventCode.SelectedValue);
                eventDes = this.txtEventDescription.Text;
                // Cycle and year selections are converted without checks; an empty or non-numeric
                // value throws here, outside the try block.
                spraycycle = System.Convert.ToInt32(ddlCycle.SelectedValue);
                Systemassingnedyear = System.Convert.ToInt32(ddlCycleYear.SelectedValue);
                Sprayyeartraget = System.Convert.ToInt32(ddlSprayYear.SelectedValue);
                if (!Int32.TryParse(this.txtFSYT.Text, out futuresprayyrtgt))
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Future Spray Year Target must be a number!')", true);
                    txtFSYT.Focus();
                    return;
                }

                // Index 0 is treated as no district and sent as 0.
                if (this.ddlDistrict.SelectedIndex > 0)
                {
                    dictrictID = System.Convert.ToInt32(this.ddlDistrict.SelectedValue.ToString());
                }

                comment = this.txtComment.Text;
                // The audit user ID is the login name with a fixed domain prefix removed,
                // upper-cased.
                lastUpdatedUserID = HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper();
                try
                {
                    // OLE DB binds parameters by position, so this order must match the
                    // procedure's parameter list.
                    List<OleDbParameter> bindConJobCode = new List<OleDbParameter>();
                    bindConJobCode.Add(new OleDbParameter("V_EC_OPTION", eventCodeOption));
                    bindConJobCode.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", businessUnitID));
                    bindConJobCode.Add(new OleDbParameter("V_EVENT_CODE_ID", eventCodeID));
                    bindConJobCode.Add(new OleDbParameter("V_EVENT_CODE", eventCode));
                    bindConJobCode.Add(new OleDbParameter("V_EVENT_DESCRIPTION", eventDes));
                    bindConJobCode.Add(new OleDbParameter("V_SPRAY_CYCLE", spraycycle));
                    bindConJobCode.Add(new OleDbParameter("V_SYSTEM_ASSIGNED_YEAR", Systemassingnedyear));
                    bindConJobCode.Add(new OleDbParameter("V_SPRAY_YEAR_TARGET", Sprayyeartraget));
                    bindConJobCode.Add(new OleDbParameter("V_FUTURE_SPRAY_YR_TGT", futuresprayyrtgt));
                    bindConJobCode.Add(new OleDbParameter("V_DISTRICT_ID", dictrictID));
                    bindConJobCode.Add(new OleDbParameter("V_TRANSACTION_COMMENT", comment));
                    bindConJobCode.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", lastUpdatedUserID));

                    returnValue = DataAccessUtility.InsUpdDelViaStoreProcedureParam(this.m_SP_SPRECWA_EC_WA_INS_UPD,
                        bindConJobCode);

                    // Result "1" means the code already exists; any other non-empty result is
                    // taken as the saved code's ID, and an empty result as failure.
                    if (returnValue == "1")
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Project/EventCode already exists.')", true);
                    }
                    else if (returnValue != "")
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Spray Event code saved successfully.')", true);
                        // Switches to existing-code mode before rebinding, because BindEventCode
                        // skips binding while the radio list reads "0". The returned ID is then
                        // selected, which throws into the catch if it is not among the reloaded
                        // codes.
                        this.rblEventCode.SelectedValue = "1";
                        this.ddlEventCode.Enabled = true;
                        //bind event code
                        this.BindEventCode();
                        this.ddlEventCode.SelectedValue = returnValue;
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Save failed')", true);
                    }
                }
                catch
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Save failed')", true);
                }
                finally
                {
                }
            }
        }

    }
}
