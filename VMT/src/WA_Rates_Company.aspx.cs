using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data;
using VMT;
using DataAccess;

namespace VMT
{
    public partial class WA_Rates_Company : System.Web.UI.Page
    {
        /// <summary>
        /// All stored procedure names come from application settings, so each one can be renamed in
        /// configuration without changing this page.
        /// </summary>
        private string m_SP_SELECT_BU_FOR_RATE_ASSGN = Properties.Settings.Default.SP_SELECT_BU_FOR_RATE_ASSGN;
        private string m_SP_SELECT_YEAR_FOR_RATE_ASSGN = Properties.Settings.Default.SP_SELECT_YEAR_FOR_RATE_ASSGN;
        private string m_SP_SELECT_CMPNY_FOR_RATE_ASSGN = Properties.Settings.Default.SP_SELECT_CMPNY_FOR_RATE_ASSGN;
        private string m_SP_SELECT_WA_FOR_RATE_ASSGN = Properties.Settings.Default.SP_SELECT_WA_FOR_RATE_ASSGN;
        private string m_SP_SELECT_RTYPE_FOR_RATE_ASSGN = Properties.Settings.Default.SP_SELECT_RTYPE_FOR_RATE_ASSGN;
        private string m_SP_VDM_SELECT_RATES_COMPANY_WA = Properties.Settings.Default.SP_VDM_SELECT_RATES_COMPANY_WA;
        private string m_SP_SELECT_RATE_TYPES_DETAIL = Properties.Settings.Default.SP_SELECT_RATE_TYPES_DETAIL;
        private string m_SP_VDM_RATES_WA_CMPNY_INS_DEL = Properties.Settings.Default.SP_VDM_RATES_WA_CMPNY_INS_DEL;
        private string m_SP_SELECT_EC_FOR_RATE_ASSGN = Properties.Settings.Default.SP_SELECT_EC_FOR_RATE_ASSGN;
        private string m_SP_SELECT_WA_GRID_RATE_ASSGN = Properties.Settings.Default.SP_SELECT_WA_GRID_RATE_ASSGN;
        private string m_SP_SEL_WA_RATEASSIGNMENT_CHECK = Properties.Settings.Default.SP_SEL_WA_RATEASSIGNMENT_CHECK;

        /// <summary>
        /// These filter values are filled from the query string on first load only. Each request
        /// gets a new page instance, so they are empty again on every postback.
        /// </summary>
        string BU=string.Empty;
        string EC = string.Empty, YR = string.Empty;
        /// <summary>
        /// This is set only on the first load. Postbacks read the role from hdn_role or call
        /// CanEditRates again.
        /// </summary>
        private string userRole = string.Empty;
        private string m_SP_UR_GET_USER_ACCESS = Properties.Settings.Default.SP_UR_GET_USER_ACCESS;
        private string pageName = "Section/WA Rate Assignment";

        #region Control Events
        protected void Page_Load(object sender, EventArgs e)
        {
            // The dropdown cascade is built only on first load. After that, ViewState keeps the
            // lists and the SelectedIndexChanged handlers rebuild the levels below.
            if (!Page.IsPostBack)
            {
                //Role based security
                userRole = GetUserRole();
                // The role is kept in a hidden field so gdv_Rate_Company_RowCreated can show or
                // hide the delete column on postbacks without calling the role service once per
                // row.
                hdn_role.Value = userRole;
                // Role "0" means no access. Only roles "2" and "3" get the add controls. Any other
                // non-zero role can view but not add.
                if (userRole == "0")
                {
                    //If user doesn't have right. Take him to Default.aspx page
                    Response.Redirect("default.aspx");
                }
                else if (userRole == "2" || userRole == "3")
                {
                    rowAdd.Visible = true;
                    rowAddBtn.Visible = true;
                }
                else
                {
                    rowAdd.Visible = false;
                    rowAddBtn.Visible = false;
                }

                // Binding the business units fires ddl_Bunit_DataBound, which binds the lower
                // dropdowns in a chain (year, event code, company, work area, grid). This first
                // pass uses each list's default selection.
                bindBusinessUnit();
                if (Request.QueryString["BU"] != null)
                    BU = Request.QueryString["BU"].Trim();
                if (Request.QueryString["EC"] != null)
                    EC = Request.QueryString["EC"].Trim();
                if (Request.QueryString["YR"] != null)
                    YR = Request.QueryString["YR"].Trim();
                if (BU == "")
                {
                    // The selection must be set before bindYear, because bindYear reads
                    // ddl_Bunit.SelectedValue. The chain then runs again with the chosen business
                    // unit.
                    ddl_Bunit.SelectedValue = Properties.Settings.Default.SELECTED_BUNIT;
                    bindYear();
                }
                else
                {
                    ddl_Bunit.SelectedValue = BU;
                    bindYear();
                }
                // bindEventCode runs in both branches. When YR is given, the year has to be
                // selected first so that the event codes, companies and work areas follow it.
                if (YR == "")
                    bindEventCode();
                else
                {
                    ddl_Year.SelectedValue = YR;
                    bindEventCode();
                }
                // With no EC in the query string, the event code list keeps the first item that
                // the DataBound chain already picked.
                if (EC != "")
                {
                    ddl_EventCode.SelectedValue = EC;
                    bindCompany();
                }
                // The add section always starts collapsed. btnshowhide_Click opens it.
                CreateNew.Visible = false;
            }
        }

        /// <summary>
        /// Get the role of the current user for this page
        /// </summary>
        private string GetUserRole()
        {
            // In the LOCAL environment the Windows account running the process stands in for the
            // web identity. Both names are uppercased before the role lookup.
            if (Properties.Settings.Default.ENVMNT.ToString() == "LOCAL")
                return UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, System.Environment.UserName.ToUpper());
            return UserRole.CallNewUserRoleWebService(m_SP_UR_GET_USER_ACCESS, pageName, HttpContext.Current.User.Identity.Name.ToUpper());
        }

        /// <summary>
        /// Whether the current user may add or delete rate assignments
        /// </summary>
        private bool CanEditRates()
        {
            string role = GetUserRole();
            return role == "2" || role == "3";
        }

        /// <summary>
        /// binding the business units in ddl_Bunit
        /// </summary>
        private void bindBusinessUnit()
        {
            // Errors are swallowed here and in the other list bind methods. A failed lookup leaves the
            // dropdown as it was and the page still renders.
            try
            {
                DataAccessUtility.BindDropdownListWithoutConditionViaProcedure(m_SP_SELECT_BU_FOR_RATE_ASSGN, ddl_Bunit);
              
            }
            catch
            {
            }
        }

        /// <summary>
       /// binding the Year 
       /// </summary>
        private void bindYear()
        {
            try
            {
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_Bunit.SelectedValue));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_YEAR_FOR_RATE_ASSGN, listPara, ddl_Year);
                // An empty list raises no DataBound, so the lists below and the grid follow here.
                if (ddl_Year.Items.Count == 0)
                    bindEventCode();
            }
            catch
            {
            }
        }

        /// <summary>
        /// binding the Work Areas in ddl_WorkArea
        /// </summary>
        private void bindWorkAreas()
        {
            try
            {
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_Bunit.SelectedValue));
                listPara.Add(new OleDbParameter("V_YEAR_ID", ddl_Year.SelectedValue));
                listPara.Add(new OleDbParameter("V_COMPANY_ID", ddl_Company.SelectedValue));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", ddl_EventCode.SelectedValue));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_WA_FOR_RATE_ASSGN, listPara, ddl_WorkArea);
            }
            catch
            {
            }
        }
      
        /// <summary>
        /// binding the work  areas in ddl_gridWorkArea
        /// </summary>
        private void bindGridWorkAreas()
        {
            try
            {
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_Bunit.SelectedValue));
                listPara.Add(new OleDbParameter("V_YEAR_ID", ddl_Year.SelectedValue));
                listPara.Add(new OleDbParameter("V_COMPANY_ID", ddl_Company.SelectedValue));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", ddl_EventCode.SelectedValue));
                listPara.Add(new OleDbParameter("V_WORK_AREA_ID", ddl_WorkArea.SelectedValue));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_WA_GRID_RATE_ASSGN, listPara, ddl_gridWorkArea);
            }
            catch
            {
            }
        }

        /// <summary>
        /// binding the Companies in ddl_Company
        /// </summary>
        private void bindCompany()
        {
            try
            {
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_Bunit.SelectedValue));
                listPara.Add(new OleDbParameter("V_YEAR_ID", ddl_Year.SelectedValue));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", ddl_EventCode.SelectedValue));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_CMPNY_FOR_RATE_ASSGN, listPara, ddl_Company);
                // An empty list raises no DataBound, so the lists below and the grid follow here.
                if (ddl_Company.Items.Count == 0)
                    bindWorkAreas();
            }
            catch
            {
            }
        }

        /// <summary>
        /// binding the Event Codes in ddl_EventCode
        /// </summary>
        private void bindEventCode()
        {
            try
            {
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", ddl_Bunit.SelectedValue));
                listPara.Add(new OleDbParameter("V_YEAR_ID", ddl_Year.SelectedValue));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_EC_FOR_RATE_ASSGN, listPara, ddl_EventCode);
                // An empty list raises no DataBound, so the lists below and the grid follow here.
                if (ddl_EventCode.Items.Count == 0)
                    bindCompany();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Convert string to int
        /// </summary>
        public Int32 intnull(string inttext)
        {
            int result = 0;
            try
            {
                result = Convert.ToInt32(inttext);
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        ///  binding the Rate types in ddl_RateTypes
        /// </summary>
        private void bindrateType()
        {
            // Business unit, year and company must parse, or the whole bind is skipped. Work area
            // and event code fall back to 0 through intnull.
            int BU = 0, Y = 0, C = 0, WA = 0, EC = 0;
            try
            {
                BU = Convert.ToInt32(ddl_Bunit.SelectedValue);
                Y = Convert.ToInt32(ddl_Year.SelectedValue);
                C =Convert.ToInt32(ddl_Company.SelectedValue);
                WA =intnull(ddl_gridWorkArea.SelectedValue);
                EC =intnull(ddl_EventCode.SelectedValue);
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", BU));
                listPara.Add(new OleDbParameter("V_YEAR", Y));
                listPara.Add(new OleDbParameter("V_COMPANY_ID", C));
                listPara.Add(new OleDbParameter("V_WORK_AREA_ID", WA));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", EC));
                DataAccessUtility.BindDropdownListWithConditionViaProcedure(m_SP_SELECT_RTYPE_FOR_RATE_ASSGN, listPara, ddl_RateTypes);
            }
            catch
            {
            }
        }
      
        /// <summary>
        /// binding the Grid with data
        /// </summary>
        private void bindGrid()
        {
            int WA = 0, Y = 0, EC = 0, C = 0;
            try
            {
                WA = Convert.ToInt32(ddl_WorkArea.SelectedValue);
                Y = Convert.ToInt32(ddl_Year.SelectedValue);
                EC = Convert.ToInt32(ddl_EventCode.SelectedValue);
                C = Convert.ToInt32(ddl_Company.SelectedValue);
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_YEAR",Y));
                listPara.Add(new OleDbParameter("V_COMPANY_ID", C));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", EC));
                listPara.Add(new OleDbParameter("V_WORK_AREA_ID", WA));
                DataAccessUtility.BindGridViewWithConditionViaProcedure(m_SP_VDM_SELECT_RATES_COMPANY_WA, listPara, gdv_Rate_Company);
            }
            catch
            {
                // No company or work area to show: no rates of an earlier selection stay either.
                gdv_Rate_Company.DataSource = null;
                gdv_Rate_Company.DataBind();
            }
        }

        /// <summary>
        /// get UOM(Unit Of Measurement) for the selected  rate type
        /// </summary>
        private void getUOM()
        {
            try
            {
                if (ddl_RateTypes.SelectedIndex >= 0)
                {
                    DataSet ds_GetUnitOfMeasure = new DataSet();
                    List<OleDbParameter> listPara = new List<OleDbParameter>();
                    listPara.Add(new OleDbParameter("V_RATE_TYPE_ID", ddl_RateTypes.SelectedValue));
                    ds_GetUnitOfMeasure = DataAccessUtility.SelectDataSetViaStoreProcedureParam(m_SP_SELECT_RATE_TYPES_DETAIL, listPara);
                    lbl_UOM.Text = ds_GetUnitOfMeasure.Tables[0].Rows[0]["UOM"].ToString();
                }
                else lbl_UOM.Text = "";
            }
            catch
            {
            }
        }
        /// <summary>
        /// Add or Delete Rate  Assignments for Companies  or Work Area
        /// </summary>
        /// <param name="strOperation"></param>
        /// <param name="V_RATE_YEAR_ID"></param>
        /// <param name="V_RATE_TYPE_ID"></param>
        /// <param name="V_COMPANY_ID"></param>
        /// <param name="V_EVENT_CODE_ID"></param>
        /// <param name="V_WORK_AREA_ID"></param>
        /// <param name="V_RATE_TYPE_AMOUNT"></param>

        private int AddDelete(string strOperation, Int32 V_RATE_YEAR_ID, Int32 V_RATE_TYPE_ID, Int32 V_COMPANY_ID, Int32 V_EVENT_CODE_ID, Int32 V_WORK_AREA_ID,
                              Double V_RATE_TYPE_AMOUNT)
        {
            int iReturn = 0;
            try
            {
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                {
                    listPara.Add(new OleDbParameter("V_OPERATION", strOperation));
                    listPara.Add(new OleDbParameter("V_RATE_YEAR_ID", V_RATE_YEAR_ID));
                    listPara.Add(new OleDbParameter("V_RATE_TYPE_ID", V_RATE_TYPE_ID));
                    listPara.Add(new OleDbParameter("V_COMPANY_ID", V_COMPANY_ID));
                    listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", V_EVENT_CODE_ID));
                    listPara.Add(new OleDbParameter("V_WORK_AREA_ID", V_WORK_AREA_ID));
                    listPara.Add(new OleDbParameter("V_RATE_TYPE_AMOUNT", V_RATE_TYPE_AMOUNT));
                    // The last-updated user is stored without the domain prefix and in uppercase.
                    // For example, "PRINORIX\\abc" becomes "ABC".
                    listPara.Add(new OleDbParameter("V_LAST_UPDATED_USER_ID", HttpContext.Current.User.Identity.Name.Replace("PRINORIX\\", "").ToUpper()));
                    iReturn = DataAccessUtility.InsertUpdateDeleteViaStoreProcedureParam(m_SP_VDM_RATES_WA_CMPNY_INS_DEL, listPara);
                }
            }
            catch
            {
            }
            // 1 is done; 0 (the call threw) and -1 (the work area has a rate of that type
            // already) are failures, and the caller leaves the page as it was.
            if (iReturn != 1)
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('" + strOperation + " failed')", true);
            return iReturn;
        }

        /// <summary>
        /// Reset Rate Amount
        /// </summary>
        private void resetControl()
        {
            txt_Rateamount.Text = "";
        }

        /// <summary>
        /// binding Year when Business Unit is Data Bound
        /// </summary>
        protected void ddl_Bunit_DataBound(object sender, EventArgs e)
        {
            bindYear();
        }

        /// <summary>
        /// On clicking Add Button , Add Rate Assignment for Companies and Work Areas
        /// </summary>
        protected void btn_addRates_Click(object sender, EventArgs e)
        {
            if (!CanEditRates())
                return;
            // Checks run in this order: a blank amount, then a missing rate type, then a
            // non-numeric amount. Only the first failure is reported.
            if(txt_Rateamount.Text.Trim() == "")
            {
                // The same "alert" key is used for every message. At most one alert is registered
                // per request, because each branch stops after its own.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Rate Amount could not be blank!')", true);
                txt_Rateamount.Focus();
            }
            else if(ddl_RateTypes.SelectedIndex < 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Select Rate Type!')", true);
                ddl_RateTypes.Focus();
            }
            else
            {
                double Rate = 0.0;
                try
                {
                    Rate = Convert.ToDouble(txt_Rateamount.Text.Trim());
                }
                catch(Exception)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Rate Amount could not be non-Numeric!')", true);
                    txt_Rateamount.Focus();
                    return;
                }

                string strOperation = "";
                int Y = 0, RT = 0, C = 0, EC = 0, WA = 0;
              try{

                  // All keys come from the current dropdown selections. The work area is taken
                  // from ddl_gridWorkArea, not from the filter-level ddl_WorkArea.
                  strOperation = "INSERT";
                  Y = Convert.ToInt32(ddl_Year.SelectedValue);
                  RT = Convert.ToInt32(ddl_RateTypes.SelectedValue);
                  C = Convert.ToInt32(ddl_Company.SelectedValue);
                  EC = Convert.ToInt32(ddl_EventCode.SelectedValue);
                  WA = Convert.ToInt32(ddl_gridWorkArea.SelectedValue);
                  if (AddDelete(strOperation, Y, RT, C, EC, WA, Rate) != 1)
                      return;
                  // After an insert that succeeded, the grid, the grid work area list and the rate
                  // type list are rebound, because their procedures take the current assignment
                  // filters. The amount box is cleared last.
                  bindGrid();
                  bindGridWorkAreas();
                  bindrateType();
                  resetControl();
                  
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// binding Event Codes when Year is Selected Index Changed
        /// </summary>
        protected void ddl_Year_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindEventCode();
        }

        /// <summary>
        /// binding Event Codes when Year is Data Bound
        /// </summary>
        protected void ddl_Year_DataBound(object sender, EventArgs e)
        {
            bindEventCode();
        }

        /// <summary>
        /// binding Work Areas when Company is Data Bound
        /// </summary>
        protected void ddl_Company_DataBound(object sender, EventArgs e)
        {
            bindWorkAreas();
        }

        /// <summary>
        /// binding  Year when Business Unit is selected Index Changed
        /// </summary>
        protected void ddl_Bunit_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindYear();
        }

        /// <summary>
        /// binding work areas when Company is selected index changed
        /// </summary>
        protected void ddl_Company_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindWorkAreas();
        }

        /// <summary>
        /// Show / Hide  Add Section
        /// </summary>
        protected void btnshowhide_Click(object sender, ImageClickEventArgs e)
        {
            if (CreateNew.Visible == true)
            {
                CreateNew.Visible = false;
                btnshowhide.ImageUrl = "resource_gallery/graphics/plus.png";
            }
            else
            {
                btnshowhide.ImageUrl = "resource_gallery/graphics/minus.png";
                CreateNew.Visible = true;
            }
        }

        /// <summary>
        /// binding grid when Work Area is Data Bound
        /// </summary>
        protected void ddl_WorkArea_DataBound(object sender, EventArgs e)
        {
            bindGridWorkAreas();
            bindGrid();
        }

        /// <summary>
        /// Getting UOM when Rate Type Index Changed
        /// </summary>
        protected void ddl_RateTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            getUOM();
        }
        /// <summary>
        /// Getting UOM when Rate Type is Data Bound
        /// </summary>
        protected void ddl_RateTypes_DataBound(object sender, EventArgs e)
        {
            getUOM(); 
        }

        /// <summary>
        /// Hiding the id columns and showing the delete column by role
        /// </summary>
        protected void gdv_Rate_Company_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Columns 5 to 9 hold the key ID labels that the delete handler reads. They stay
            // hidden but still render. This depends on the column order in the markup.
            e.Row.Cells[5].Visible = false;
            e.Row.Cells[6].Visible = false;
            e.Row.Cells[7].Visible = false;
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[9].Visible = false;
            // hdn_role is used here instead of the role service because this runs once for every
            // row, including the header.
            if(hdn_role.Value == "2" || hdn_role.Value == "3")
            {
                e.Row.Cells[4].Visible = true;
                
            }
            else
            {
                e.Row.Cells[4].Visible = false;
            }
        }
        /// <summary>
        /// binding Rates when Work Area Selectes Index is Changed
        /// </summary>
        protected void ddl_WorkArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The grid work area list is bound before the rate types because bindrateType reads
            // ddl_gridWorkArea.SelectedValue.
            bindGridWorkAreas();
            bindrateType();
            bindGrid();
            //To check if the Rate assignment is already done for any work areas of selected business unit, year,company and event code
            int rateAssignmentCount = CheckRateAssignment();
            // The delete column and the add controls are shown only when some rate assignment
            // already exists for this selection and the user holds role "2" or "3". A count of 0
            // also results when the check fails.
            if (rateAssignmentCount == 0 || !CanEditRates())
            {
                //Rates not assigned for any work areas
                gdv_Rate_Company.Columns[4].Visible = false;
                rowAddBtn.Visible = false;
                rowAdd.Visible = false;
            }
            else
            {
                //Rates assigned for selected work areas
                gdv_Rate_Company.Columns[4].Visible = true;
                rowAddBtn.Visible = true; 
                rowAdd.Visible = true;
            }
        }

        /// <summary>
        /// Row Deletion
        /// </summary>
        protected void gdv_Rate_Company_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!CanEditRates())
                return;
            try
            {
                GridViewRow row = gdv_Rate_Company.Rows[e.RowIndex];
                // The keys are read back from the row's hidden labels. If any label is not
                // numeric, the conversion throws and the delete is silently skipped.
                Int32 RY = Convert.ToInt32(((Label)row.FindControl("lbl_RATE_YEAR_ID")).Text);
                Int32 RT = Convert.ToInt32(((Label)row.FindControl("lbl_RATE_TYPE_ID")).Text);
                Int32 C = Convert.ToInt32(((Label)row.FindControl("lbl_COMPANY_ID")).Text);
                Int32 EC = Convert.ToInt32(((Label)row.FindControl("lbl_EVENT_CODE_ID")).Text);
                Int32 WA = Convert.ToInt32(((Label)row.FindControl("lbl_WORK_AREA_ID")).Text);
                // A delete still passes an amount, because the insert/delete procedure takes the
                // same parameter list for both operations.
                Double RA = 0.0;
                if (AddDelete("DELETE", RY,RT, C, EC, WA, RA) != 1)
                    return;
                bindGrid();
                bindrateType();
                resetControl();
            }
            catch
            {
            }
        
        }
        /// <summary>
        /// binding Companies when Event Code is Data Bound
        /// </summary>
        protected void ddl_EventCode_DataBound(object sender, EventArgs e)
        {
            bindCompany();
        }
        protected void ddl_EventCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindCompany();
        }

        /// <summary>
        /// Rate Types Binding 
        /// </summary>
        protected void ddl_gridWorkArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            bindrateType();
        }
        protected void ddl_gridWorkArea_DataBound(object sender, EventArgs e)
        {
            bindrateType();
        }
        /// <summary>
        /// Delete Option Enable/Disable
        /// </summary>
        
        protected void gdv_Rate_Company_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton linkbtn = (LinkButton)e.Row.FindControl("LinkButton1");
                Label workStatus = (Label)e.Row.FindControl("lbl_WS_ID");
                Int32 workStatusId = Convert.ToInt32(workStatus.Text.ToString());
                // Rows whose lbl_WS_ID is 3 or less never get a delete link, whatever the user's
                // role.
                if (workStatusId <= 3)
                {
                    linkbtn.Visible = false;
                }
            }
        }
        /// <summary>
        /// To check if the Rate assignment is already done for any work areas of same business unit, year,company and event code
        /// </summary>
        ///
        private Int32 CheckRateAssignment()
        {
            Int32 result = 0;
            int BU, Y,EC,C,WA_ID;
            try
            {
                BU = Convert.ToInt32(ddl_Bunit.SelectedValue);
                Y = Convert.ToInt32(ddl_Year.SelectedValue);
                C = intnull(ddl_Company.SelectedValue);
                EC = intnull(ddl_EventCode.SelectedValue);
                WA_ID = intnull(ddl_WorkArea.SelectedValue);
                List<OleDbParameter> listPara = new List<OleDbParameter>();
                listPara.Add(new OleDbParameter("V_BUSINESS_UNIT_ID", BU));
                listPara.Add(new OleDbParameter("V_YEAR_ID", Y));
                listPara.Add(new OleDbParameter("V_EVENT_CODE_ID", EC));
                listPara.Add(new OleDbParameter("V_COMPANY_ID", C));
                listPara.Add(new OleDbParameter("V_WORK_AREA_ID", WA_ID));
                result = DataAccessUtility.SelectSingleValueViaStoreProcedureParamWithOutPutParam(m_SP_SEL_WA_RATEASSIGNMENT_CHECK, listPara);
            }
            catch
            {
            }
            return result;
        }
        #endregion

    }

}
