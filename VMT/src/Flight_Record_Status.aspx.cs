/*
 * Lists flight records for the selected type and year and saves each one's status in bulk from a
 * checkbox per row: checked rows get status 8 and unchecked rows status 6. On first load it checks
 * access, fills both filters, then binds gdvFlightRecord, and changing either filter rebinds. The
 * header checkbox copies its state to every enabled row checkbox. Save writes one update per row,
 * then shows a single combined result before rebinding.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;

namespace VMT
{
    public partial class Flight_Record_Status : System.Web.UI.Page
    {
        #region "private members"
        string m_SP_FRS_SELECT_FLIGHT_TYPE = VMT.Properties.Settings.Default.SP_FRS_SELECT_FLIGHT_TYPE;
        string m_SP_FRS_SELECT_FLIGHT_YEAR = VMT.Properties.Settings.Default.SP_FRS_SELECT_FLIGHT_YEAR;
        string m_SP_FRS_SELECT_FLIGHT_RECORDS = VMT.Properties.Settings.Default.SP_FRS_SELECT_FLIGHT_RECORDS;
        string m_SP_FRS_UPD_FLIGHT_REC_STATUS = VMT.Properties.Settings.Default.SP_FRS_UPD_FLIGHT_REC_STATUS;

        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Flight Inspection Close";

        #endregion

        #region "Protected events"
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The access check runs only on the first request; a role of "0" redirects before
                // any binding.
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }
                // The dropdowns must be filled before bindGrid, which reads their selected values.
                bindFlightType();
                bindFlightYear();
                bindGrid();
            }
        }

        #endregion

        #region "private methods"
        /// <summary>
        /// Both filter values are converted to int inside the try, so a value that does not convert
        /// leaves the grid as it was, with no message.
        /// </summary>
        private void bindGrid()
        {
            try
            {
                List<OleDbParameter> oleDbParameters = new List<OleDbParameter>();
                oleDbParameters.Add(new OleDbParameter("v_flight_type_id", Convert.ToInt32(ddlFlightType.SelectedValue)));
                oleDbParameters.Add(new OleDbParameter("v_flight_year_id", Convert.ToInt32(ddlFlightYear.SelectedValue)));
                DataAccess.DataAccessUtility.BindGridViewViaProcedureWithParameter(m_SP_FRS_SELECT_FLIGHT_RECORDS, oleDbParameters, gdvFlightRecord);
                gdvFlightRecord.SelectedIndex = -1;
            }
            catch
            {
            }
        }

        private void bindFlightType()
        {
            try
            {
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_FRS_SELECT_FLIGHT_TYPE, ddlFlightType);
            }
            catch
            {
            }
        }

        private void bindFlightYear()
        {
            try
            {
                DataAccess.DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_FRS_SELECT_FLIGHT_YEAR, ddlFlightYear);
            }
            catch
            {
            }
        }

        #endregion 

        protected void ddlFlightType_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindGrid();
        }

        protected void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Rows whose checkbox is disabled are skipped, so they keep their state when
            // select-all is toggled.
            CheckBox cbSelectAll = (CheckBox)gdvFlightRecord.HeaderRow.FindControl("cbSelectAll");
            foreach (GridViewRow row in gdvFlightRecord.Rows)
            {

                CheckBox cbSelect = (CheckBox)row.FindControl("cbSelect");
                if (cbSelect.Enabled == true)
                {
                    if (cbSelectAll.Checked == true)
                    {
                        cbSelect.Checked = true;
                    }
                    else
                    {
                        cbSelect.Checked = false;
                    }
                }

            }
        }

        /// <summary>
        /// Every row is written, not only changed ones: an unchecked row is saved as open even if
        /// it was closed before. A row whose call returns anything but 1, or throws, sets failed,
        /// and the loop still continues with the remaining rows.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            int result = 0;
            bool failed = false;
            foreach (GridViewRow row in gdvFlightRecord.Rows)
            {
                int _FlightRcdId;
                int _Status;
                if (((CheckBox)row.FindControl("cbSelect")).Checked)
                {
                    _FlightRcdId = Convert.ToInt32(((Label)row.FindControl("lbl_FLIGHT_RCD_ID")).Text);
                    _Status = 8; //Close and Approved status
                }
                else
                {
                    _FlightRcdId = Convert.ToInt32(((Label)row.FindControl("lbl_FLIGHT_RCD_ID")).Text);
                    _Status = 6; //Open status
                }

                try
                {
                    List<OleDbParameter> oleDbParameters = new List<OleDbParameter>();
                    oleDbParameters.Add(new OleDbParameter("V_FLIGHT_RECORD_ID", _FlightRcdId));
                    oleDbParameters.Add(new OleDbParameter("V_FLIGHT_STATUS_ID", _Status));
                    oleDbParameters.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));


                    result = DataAccess.DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_FRS_UPD_FLIGHT_REC_STATUS, oleDbParameters);
                    if (result != 1)
                        failed = true;
                }
                catch
                {
                    failed = true;
                }
            }

            // failed takes priority. Otherwise result holds only the last row's value, so an empty
            // grid (result 0) shows "No update done". The grid is rebound in every case.
            if (failed)
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update failed');", true);
            else if (result == 1)
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Update successful');", true);
            else
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('No update done');", true);
            bindGrid();

        }

        protected void ddlFlightYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindGrid();
        }
    }
}
