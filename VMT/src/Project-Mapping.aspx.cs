/*
 * Drives a chain of dependent drop-downs that shows how a project maps to its event code and work
 * area. The business unit picks the years, the year picks the project codes, and the project code
 * picks both the event fields and the section codes. The section code then picks the work area
 * fields. Each list is filled from a stored procedure named in settings. Every bind is followed,
 * through the list's DataBound or SelectedIndexChanged handler, by the bind of the next list, so a
 * change anywhere refreshes everything below it. Failures in each step are caught so that a later
 * step can still run.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using DataAccess;
using System.Data.OleDb;

namespace VMT
{
    public partial class Project_Mapping : System.Web.UI.Page
    {
        string m_SP_VDM_SELECT_BU_PM = Properties.Settings.Default.SP_VDM_SELECT_BU_PM;
        string m_SP_VDM_SELECT_YEAR_PM = Properties.Settings.Default.SP_VDM_SELECT_YEAR_PM;
        string m_SP_VDM_SELECT_PROJECT_CODE_PM = Properties.Settings.Default.SP_VDM_SELECT_PROJECT_CODE_PM;
        string m_SP_VDM_SELECT_EVENT_CODE_PM = Properties.Settings.Default.SP_VDM_SELECT_EVENT_CODE_PM;
        string m_SP_VDM_SELECT_SECTION_CODE_PM = Properties.Settings.Default.SP_VDM_SELECT_SECTION_CODE_PM;
        string m_SP_VDM_SELECT_WORK_AREAS_PM = Properties.Settings.Default.SP_VDM_SELECT_WORK_AREAS_PM;
        /// <summary>
        /// Only assigned on the first, non-postback load; field initializers run again on every
        /// request, so on postbacks this is empty again.
        /// </summary>
        string userRole = string.Empty;
        string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        string pageName = "View Project Mapping";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The access check runs once per visit, before any list is filled.
                userRole = UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());

                // A role of "0" ends the request with a redirect, which stops the response by
                // default, so the binding below never runs for it.
                if (userRole == "0")
                {
                    HttpContext.Current.Response.Redirect("Default.aspx");
                }

                BindBusinessUnit();
                // Set after binding so the configured unit replaces the list's first item; years
                // are then bound again for that unit, because the DataBound handler already bound
                // them for the first item.
                ddlBUnit.SelectedValue = Properties.Settings.Default.SELECTED_BUNIT;
                BindYear();
            }
        }

        private void BindBusinessUnit()
        {
            try
            {
                // Exceptions are swallowed, so a failed load leaves the list empty and the year
                // bind that follows fails on an empty selection.
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_VDM_SELECT_BU_PM, ddlBUnit);
            }
            catch { }
        }

        protected void ddlBUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindYear();
        }

        /// <summary>
        /// Fires when the unit list finishes binding, so years follow its first item before
        /// Page_Load applies the configured default.
        /// </summary>
        protected void ddlBUnit_DataBound(object sender, EventArgs e) {            
            BindYear();
        }

        /// <summary>
        /// A new year only reloads project codes; the project list's own DataBound handler carries
        /// the change further down.
        /// </summary>
        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindProjectCode();            
        }

        /// <summary>
        /// The event fields and section codes both depend only on the chosen project code, so they
        /// are refreshed together.
        /// </summary>
        protected void dddlProjectCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            GetEventCode();            
            BindSectionCode();
        }


        private void BindYear()
        {

            int v_BU_ID = 0;

            try
            {
                // An empty selection makes Convert.ToInt32 throw a FormatException, and the catch
                // below then leaves the year list as it was.
                v_BU_ID = Convert.ToInt32(ddlBUnit.SelectedValue);

                List<OleDbParameter> parameterList = new List<OleDbParameter>();
                parameterList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", v_BU_ID));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_VDM_SELECT_YEAR_PM, parameterList, ddlYear);
            }
            catch { }

        }

        private void BindProjectCode()
        {
            string v_Year = string.Empty;
            int v_BU_ID = 0;

            try
            {
                v_BU_ID = Convert.ToInt32(ddlBUnit.SelectedValue);
                v_Year = ddlYear.SelectedValue;

                List<OleDbParameter> parameterList = new List<OleDbParameter>();
                parameterList.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", v_BU_ID));
                // The year is passed as the raw selected string here, unlike BindSectionCode,
                // which converts it to an int.
                parameterList.Add(new OleDbParameter("V_YEAR_ID", v_Year));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_VDM_SELECT_PROJECT_CODE_PM, parameterList, ddlProjectCode);
                // With no project codes, GetEventCode and BindSectionCode fail on the empty
                // selection before changing the section list. Everything below is therefore
                // cleared here, and the section list is bound to an empty string so it shows no
                // items.
                if (!(ddlProjectCode.Items.Count > 0))
                {
                    txtEventCode.Text = "";
                    txtEventDescription.Text = "";
                    txtEventId.Text = "";
                    txtWorkArea.Text = "";
                    ddlSectionCode.DataSource = "";
                    txtWorkAreaDesc.Text = "";
                    ddlSectionCode.DataBind();
                }
            }
            catch { }
           
        }

        private void GetEventCode()
        {
            try
            {
                DataSet myDS = new DataSet();

                List<OleDbParameter> parameterList = new List<OleDbParameter>();
                // The project code id is sent under the V_EVENT_CODE parameter; an empty selection
                // throws here, and the catch clears the fields.
                parameterList.Add(new OleDbParameter("V_EVENT_CODE", Convert.ToInt32(ddlProjectCode.SelectedValue)));
                myDS = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_VDM_SELECT_EVENT_CODE_PM, parameterList);

                // Only the first row of the first table is read; when no row comes back, indexing
                // throws and the catch blanks all three fields.
                txtEventCode.Text = myDS.Tables[0].Rows[0]["event_code"].ToString();
                txtEventDescription.Text = myDS.Tables[0].Rows[0]["event_code_description"].ToString();
                txtEventId.Text = myDS.Tables[0].Rows[0]["event_code_id"].ToString();
            }
            catch
            {
                txtEventCode.Text = "";
                txtEventDescription.Text = "";
                txtEventId.Text = "";
            }

        }

        protected void ddlProjectCode_DataBound(object sender, EventArgs e)
        {            
            GetEventCode();
            BindSectionCode();
        }

        protected void ddlSectionCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            GetWorkArea();
        }
        /// <summary>
        /// After sections bind, the work area is looked up for whichever section the list now has
        /// selected.
        /// </summary>
        protected void ddlSectionCode_DataBound(object sender, EventArgs e)
        {
            GetWorkArea();
        }

        private void BindSectionCode()
        {
            int v_Year = 0;
            int v_projectCodeId = 0;

            try
            {
                v_Year = Convert.ToInt32(ddlYear.SelectedValue);
                v_projectCodeId = Convert.ToInt32(ddlProjectCode.SelectedValue);

                List<OleDbParameter> parameterList = new List<OleDbParameter>();
                parameterList.Add(new OleDbParameter("V_YEAR_ID", v_Year));
                parameterList.Add(new OleDbParameter("V_EVENT_CODE_ID", v_projectCodeId));
                // Cleared before binding so no stale work area stays shown. If the new list has a
                // selection, its DataBound handler fills the fields again through GetWorkArea.
                txtWorkArea.Text = "";
                txtWorkAreaDesc.Text = "";
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_VDM_SELECT_SECTION_CODE_PM, parameterList, ddlSectionCode);
            }
            catch { }

        }

        private void GetWorkArea()
        {


            try
            {
                DataSet myDS = new DataSet();

                List<OleDbParameter> parameterList = new List<OleDbParameter>();
                parameterList.Add(new OleDbParameter("V_EVENT_CODE", Convert.ToInt32(ddlProjectCode.SelectedValue)));
                // The section is passed as the selected string, while the project code is
                // converted to an int.
                parameterList.Add(new OleDbParameter("V_SECTION_CODE", ddlSectionCode.SelectedValue));
                myDS = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_VDM_SELECT_WORK_AREAS_PM, parameterList);

                // As in GetEventCode, an empty result throws on Rows[0] and the catch blanks both
                // fields.
                txtWorkArea.Text = myDS.Tables[0].Rows[0]["WORK_AREA_ID"].ToString();
                txtWorkAreaDesc.Text = myDS.Tables[0].Rows[0]["WORK_AREA_DESC"].ToString();
            }

            catch
            {
                txtWorkArea.Text = "";
                txtWorkAreaDesc.Text = "";
            }
        }

        protected void ddlYear_DataBound(object sender, EventArgs e)
        {
            BindProjectCode();
       
        }








    }
}
