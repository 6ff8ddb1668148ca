/*
 * Shows a flight records report for a chosen year, flight type and report type, after a role check
 * on first load. The year and type dropdowns are filled from their own procedures on first load,
 * and the grid is bound only when btnView is clicked. Every failure here is swallowed without a
 * message, so a failed load leaves the dropdown or grid as it was.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Collections.Generic;
using DataAccess;

namespace VMT
{
    public partial class FlightIssueHistory : System.Web.UI.Page
    {

        private string m_SP_FRH_SELECT_FLIGHT_TYPE = Properties.Settings.Default.SP_FRH_SELECT_FLIGHT_TYPE;
        private string m_SP_FRH_SELECT_FLIGHT_YEAR = Properties.Settings.Default.SP_FRC_SELECT_FLIGHT_YEAR;
        private string m_SP_FRH_FLIGHT_RECORDS_REP = Properties.Settings.Default.SP_FRH_FLIGHT_RECORDS_REP;

        private string userRole = string.Empty;
        /// <summary>
        /// sp name for User Role
        /// </summary>
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        /// <summary>
        /// Passed as is, trailing space included, as the page key for the access lookup.
        /// </summary>
        private string pageName = "Flight Status Summary ";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }

                bindFlightType();
                bindFlightYear();
            }
        }

        private void bindFlightType()
        {
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure
                        (m_SP_FRH_SELECT_FLIGHT_TYPE, ddlFlightType);

            }
            catch { }
        }

        private void bindFlightYear()
        {

            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure
                        (m_SP_FRH_SELECT_FLIGHT_YEAR, ddlFlightYear);

            }
            catch {
            }
        }

        private void BindGrid()
        {

            try
            {
                // All three selected values are converted to integers. An empty or non-numeric
                // value throws FormatException before anything is bound, and the empty catch
                // swallows it, leaving the grid showing its previous result.
                var parameters = new List<OleDbParameter>()
                   {   
                        new OleDbParameter("v_flight_year_id", Convert.ToInt32(ddlFlightYear.SelectedValue)),
                        new OleDbParameter("v_flight_type_id", Convert.ToInt32(ddlFlightType.SelectedValue)),
                        new OleDbParameter("v_Report_type", Convert.ToInt32(ddlReportType.SelectedValue))
                      };

                DataAccessUtility.BindGridViewViaProcedureWithParameter(m_SP_FRH_FLIGHT_RECORDS_REP, parameters, gdv_FlightReport);


                // Clears any row selection left from the previous report.
                gdv_FlightReport.SelectedIndex = -1;
            }
            catch { }
        }

        protected void btnView_Click(object sender, EventArgs e)
        {
            BindGrid();
        }
    }
}
